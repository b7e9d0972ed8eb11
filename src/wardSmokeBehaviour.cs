/*
 * Shows and plays the smoke sprite, spawns a star particle object at the same spot, and destroys
 * it once the smoke animation's duration has passed.
 */
using UnityEngine;

public class wardSmokeBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		smokeSprite = GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void playSmokeAnimation()
	{
		smokeSprite.Hide(false);
		smokeSprite.PlayAnim(0);

		GameObject wardParticle = Instantiate(wardStarParticlesPrefab, transform.position, transform.rotation) as GameObject;

		float duration = smokeSprite.GetCurAnim().GetDuration();

		Destroy(wardParticle, duration);
	}
	
	private PackedSprite smokeSprite;

	public GameObject wardStarParticlesPrefab;
}
