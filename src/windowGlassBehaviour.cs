/*
 * Toggles a window open or shut. The animation plays forward or reversed with a matching sound,
 * and then both wards of the corridor are marked satisfied.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PackedSprite))]
public class windowGlassBehaviour : MonoBehaviour {

	public AudioClip openWindowSound;
	public AudioClip closeWindowSound;
	
	private bool switchFlag;
	private bool isClosed = true;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void animateGlass()
	{
		PackedSprite sprite = gameObject.GetComponent<PackedSprite>();
		// Taps during an animation are ignored, so isClosed stays in step with what the sprite
		// shows.
		if(!sprite.IsAnimating())
		{
			if(isClosed)
			{
				sprite.PlayAnim(0);
				audio.PlayOneShot(openWindowSound);
			}
			else
			{
				sprite.PlayAnimInReverse(0);
				audio.PlayOneShot(closeWindowSound);
			}
			isClosed = !isClosed;

			// The TrashAreaScript is found under the grandparent, e.g. id 2 gives wards 2 and 3.
			int corridor = transform.parent.parent.GetComponentInChildren<TrashAreaScript>().id;
			FindAnimalOnBedScript.showSatisfiedOnWard((corridor - 1) * 2);
			FindAnimalOnBedScript.showSatisfiedOnWard((corridor - 1) * 2 + 1);
		}
	}
}
