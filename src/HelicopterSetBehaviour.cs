/*
 * Drives a clickable helicopter set. It stays idle until the building scroller is enabled. A click
 * on this object's collider then starts the fly-away animation. After that clip has stopped and
 * more than timeToFlyBack seconds have passed since setTimeOfFly, the fly-back animation plays.
 * isFlying blocks another fly-away until setNotFlying clears it, so something outside this class
 * must call setTimeOfFly and setNotFlying. The other public and sound methods only forward to
 * child rotor, pilot and shadow components or drive the AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(BoxCollider))]

public class HelicopterSetBehaviour : MonoBehaviour {

	private BuildingScrollBehaviour buildingScroll;
	private bool gameStarted;
	private float timeOfFly;
	private float timeToFlyBack = 8;
	private bool isFlying;
	private float volume;
	
	public AudioClip airscrewClip;
	public AudioClip airscrewClip1;

	// Use this for initialization
	void Start () 
	{
		if(!gameStarted)
		{
			buildingScroll = FindObjectOfType(typeof(BuildingScrollBehaviour)) as BuildingScrollBehaviour;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameStarted)
		{
			playFlyAwayAnimation();
			playFlyBackAnimation();
		}
		else
		{
			// The flag latches true once the scroller is enabled and is never reset here.
			gameStarted = buildingScroll.enabled;
		}
	}

	private void playFlyAwayAnimation()
	{
		// GetMouseButtonDown is true only on the press frame, so holding the button starts at most
		// one flight.
		if(Input.GetMouseButtonDown(0) && checkHelicopterSetTouched() && !isFlying)
		{
			animation.Play("helicopterFlyAwayAnimation");
			isFlying = true;
		}
	}

	private void playFlyBackAnimation()
	{
		if(isFlying)
		{
			if(!animation.isPlaying)
			{
				
				// timeOfFly is 0 until setTimeOfFly runs, so before that the wait counts from the
				// start of play.
				float timePassed = Time.time-timeOfFly;
				if(timePassed > timeToFlyBack)
				{
					// While isFlying stays true and the delay has passed, this replays every time
					// the fly-back clip stops, until setNotFlying clears the flag.
					animation.Play("helicopterFlyBackAnimation");
				}
			}
		}
	}

	public void playFlyInAnimation()
	{
		animation.Play("helicopterFlyInAnimation");
	}
	
	void playTakeOffSound()
	{
		audio.loop = true;
		audio.clip = airscrewClip;
		audio.Play();
	}
	void playFlyAwaySound()
	{
		audio.loop = false;
		audio.clip = airscrewClip1;
		audio.Play();
	}
	
	void stopSounds() {
		// Fades the volume to 0 over 0.8 s before stopping; OnSoundFaded restores it.
		volume = audio.volume;
		iTween.AudioTo(gameObject, iTween.Hash(
		"volume", 0,
		"time", 0.8f,
		"oncomplete", "OnSoundFaded",
		"oncompletetarget", gameObject
		));
	}
	
	/// <summary>
	/// Restores the volume saved in stopSounds so the next Play is not silent.
	/// </summary>
	void OnSoundFaded() {
		audio.Stop();
		audio.volume = volume;
	}

	public void setTimeOfFly()
	{
		timeOfFly = Time.time;
	}

	public void setNotFlying()
	{
		isFlying = false;
	}

	public void helicopterStartEngine()
	{
		GetComponentInChildren<HelicopterRotorBehaviour>().startRotor();
	}
		
	public void helicopterStartFullEngine()
	{
		GetComponentInChildren<HelicopterRotorBehaviour>().startFullRotor();
	}

	public void helicopterStopEngine()
	{
		GetComponentInChildren<HelicopterRotorBehaviour>().stopRotor();
	}

	public void pilotCowWave()
	{
		GetComponentInChildren<PilotCowBehaviour>().waveHand();
	}

	public void showHelicopterShadow()
	{
		GetComponentInChildren<HelicopterShadowBehaviour>().setVisibility(true);
	}

	public void hideHelicopterShadow()
	{
		GetComponentInChildren<HelicopterShadowBehaviour>().setVisibility(false);
	}
	
	private bool checkHelicopterSetTouched()
	{
		bool objectTouched = false;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hitInfo = Physics.RaycastAll(ray);
		// RaycastAll finds this collider even when other colliders lie in front of it; the loop
		// stops at the first hit on this object.
		for(int i=0; i<hitInfo.Length && !objectTouched; i++)
		{
			if(hitInfo[i].transform.gameObject == gameObject)
			{
				objectTouched = true;
			}
		}
		
		return objectTouched;
	}

}
