using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class PilotCowBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Plays clip 0, the wave.
	/// </summary>
	public void waveHand()
	{
		GetComponent<PackedSprite>().PlayAnim(0);
	}
}
