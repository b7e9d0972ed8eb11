/*
 * Switches a fan's animation and sound on and off with each touch release, and asks the animals on
 * the two wards of its floor to show a satisfied mood.
 */
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UnityInputDetectorBehaviour))]

public class FanBehaviour : MonoBehaviour {
	/// <summary>
	/// Cached in Start, so it is ready before any touch arrives.
	/// </summary>
	private PackedSprite fanSprite;
	private bool isWorking = false;

	public AudioClip fanStop;
	
	// Use this for initialization
	void Start () {
		fanSprite = this.GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void startFan() {
		fanSprite.PlayAnim(0);
		isWorking = true;

		this.audio.Play();

		// The floor number comes from the sibling TrashAreaScript. Floor n maps to wards 2(n-1)
		// and 2(n-1)+1, so floor 3 gives wards 4 and 5, the same mapping findPatientsOnFloor uses.
		int floorIndex = transform.parent.GetComponentInChildren<TrashAreaScript>().id;
		FindAnimalOnBedScript.showSatisfiedOnWard((floorIndex - 1) * 2);
		FindAnimalOnBedScript.showSatisfiedOnWard((floorIndex - 1) * 2 + 1);
	}

	void stopFan() {
		fanSprite.PlayAnim(2);
		isWorking = false;

		this.audio.PlayOneShot(fanStop);
	}

	void OnTouchRelease(UnityInputDetectorTouch t) {
		if (!isWorking) {
			startFan();
		}
		else {
			stopFan();
		}
		int floorIndex = transform.parent.GetComponentInChildren<TrashAreaScript>().id;
		FindAnimalOnBedScript.showSatisfiedOnWard((floorIndex - 1) * 2);
		FindAnimalOnBedScript.showSatisfiedOnWard((floorIndex - 1) * 2 + 1);
	}
}
