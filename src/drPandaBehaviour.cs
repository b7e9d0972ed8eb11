/*
 * Plays one of the first three sprite animations at random each time more than five seconds pass
 * since the last one; nod plays the Nod animation and restarts that five-second wait.
 */
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class drPandaBehaviour : MonoBehaviour {

    private PackedSprite drPandaSprite;
    private float animationTime = 0;
	private float animationDelay = 5;

	// Use this for initialization
	void Start () 
	{	
		drPandaSprite = GetComponent<PackedSprite>();
	}

	// Update is called once per frame
	void Update () 
	{
		animateDrPanda();
	}
	
	void animateDrPanda()
	{
		float time = Time.time - animationTime;
		if(time > animationDelay)
		{
			// Integer Range excludes the upper bound, giving 0, 1 or 2.
			int randomIndex = Random.Range(0, 3);
			animationTime = Time.time;
			drPandaSprite.DoAnim(randomIndex);			
		}
	}
	
	public void nod()
	{
		animationTime = Time.time;
		doNod();
	}
	
	private void doTalk()
	{
		drPandaSprite.DoAnim("Talk");
	}
	
	private void doNod()
	{
		drPandaSprite.DoAnim("Nod");
	}
	
	private void doBlink()
	{
		drPandaSprite.DoAnim("blink");
	}
}
