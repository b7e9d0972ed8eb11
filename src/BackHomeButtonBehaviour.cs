/*
 * Forwards any touch to the scene's HomeButtonBehaviour, found once in Start, which tweens the
 * camera back down.
 */
using UnityEngine;

[RequireComponent (typeof(UnityInputDetectorBehaviour))]
public class BackHomeButtonBehaviour : MonoBehaviour
{
	private HomeButtonBehaviour homeButton;
	
	void Start()
	{
		homeButton = (HomeButtonBehaviour)FindObjectOfType(typeof(HomeButtonBehaviour));
	}
	
	void Update ()
	{
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
		homeButton.GoDownStairs();
	}
}
