/*
 * Handles a tap on a ward bed. Unless the building is being scrolled, it plays the ward sound and
 * steps the bed sprite to its next frame. It also plays the child smoke and has the ward button
 * mark this ward's patients satisfied.
 */
using UnityEngine;
[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(BoxCollider))]
public class wardScript : MonoBehaviour 
{
	public int wardId;
	public bool hasAnimal;
	public int floor;

	public int wardImageId;

	private PackedSprite bedSprite;
	private wardSmokeBehaviour wardSmoke;
	// Use this for initialization
	void Start () 
	{
		bedSprite = GetComponent<PackedSprite>();
		wardSmoke = GetComponentInChildren<wardSmokeBehaviour>();
		setBedImage(wardImageId);
	}
	// Update is called once per frame
	void Update () 
	{
	}
	void OnTouchRelease(UnityInputDetectorTouch t) 
	{
		var scroll = FindObjectOfType(typeof(BuildingScrollBehaviour)) as BuildingScrollBehaviour;
		// A release that ends a scroll drag must not also count as a tap on the bed.
		if ( scroll.isDragging() ) {
			return;
		}
		audio.Play();
		changeBedImage();
		showSmoke();
		animateWardButton();
	}
	private void animateWardButton()
	{
		GetComponentInChildren<wardButtonBehaviour>().animateButton();
	}
	private void setBedImage(int imageId)
	{
		bedSprite.SetCurFrame(imageId);
	}
	private void changeBedImage()
	{
		int spriteLength = bedSprite.GetCurAnim().GetFrameCount();
		int pos = bedSprite.GetCurAnim().GetCurPosition();
		pos = pos+1;
		// Wraps past the last frame, e.g. with 3 frames, frame 2 goes to 0.
		if(pos>=spriteLength)
		{
			pos = 0;
		}
		bedSprite.SetCurFrame(pos);
        // wardImageId keeps the chosen frame, which Start reapplies through setBedImage.
        wardImageId = pos;
	}
	private void showSmoke()
	{
		wardSmoke.playSmokeAnimation();
	}

}
