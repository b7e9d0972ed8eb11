/*
 * Moves the main camera with iTween between heights measured in floor units. One unit is the
 * rendered height of the building's floor1. A touch plays the AudioSource and goes up to four
 * units, and GoDownStairs returns to three. Building scrolling is turned off on the way up. If
 * scrolling was on before that, it is turned back on only when the downward tween completes,
 * through the oncomplete callback enableScrollAtEnd.
 */
using UnityEngine;

[RequireComponent (typeof(UnityInputDetectorBehaviour))]
[RequireComponent (typeof(AudioSource))]
public class HomeButtonBehaviour : MonoBehaviour
{
	private BuildingScrollBehaviour buildingScroll;
	private float oneUnit;
	private bool scrollingWasDisabled = false;
	
	void Start()
	{
		buildingScroll = (BuildingScrollBehaviour)FindObjectOfType(typeof(BuildingScrollBehaviour));
		oneUnit  = buildingScroll.transform.root.Find("floor1").renderer.bounds.size.y;
	}
	
	void Update ()
	{
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
		audio.Play();
		GoUpStairs();
	}
	
	public void GoUpStairs()
	{
		if(buildingScroll.enabled)
		{
			scrollingWasDisabled = true;
		}
		buildingScroll.enabled = false;
		
		MoveCameraTo(4, 1.0f, false);
	}
	
	public void GoDownStairs()
	{
		bool scrollEnabledAtEnd = scrollingWasDisabled;
		if(scrollingWasDisabled)
		{
			scrollingWasDisabled = false;
		}
		
		MoveCameraTo(3, 1.0f, scrollEnabledAtEnd);
	}
		
	private void MoveCameraTo(int position, float time, bool scrollEnabledAtEnd)
	{
		Vector3 end = Camera.mainCamera.transform.position;
		// Only y changes, so x and z stay put; with a floor height of 2, up targets y = 8 and down
		// targets y = 6.
		end.y = position * oneUnit;
		
		if(scrollEnabledAtEnd)
		{
			iTween.MoveTo(Camera.mainCamera.gameObject, iTween.Hash("position", end, "time", time, 
				"oncomplete", "enableScrollAtEnd", "oncompletetarget", gameObject));
		}
		else
		{
			iTween.MoveTo(Camera.mainCamera.gameObject, end, time);
		}
	}
	
	private void enableScrollAtEnd()
	{
		buildingScroll.enabled = true;
	}
}
