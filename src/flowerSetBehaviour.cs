/*
 * Groups a spray child and a flower child and forwards calls to them; spraying also shows the
 * satisfied state on the two wards tied to this area.
 */
using UnityEngine;

public class flowerSetBehaviour : MonoBehaviour {

	private sprayBehaviour spray;
	private flowerBehaviour flower;
	private bool switchFlag;

	// Use this for initialization
	void Start () {
		spray = GetComponentInChildren<sprayBehaviour>();
		flower = GetComponentInChildren<flowerBehaviour>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void sprayWater() {
		spray.sprayWater();

		int idx = transform.parent.GetComponentInChildren<TrashAreaScript>().id;
		// Each area id maps to two wards, e.g. id 2 gives wards 2 and 3.
		FindAnimalOnBedScript.showSatisfiedOnWard((idx-1) * 2); 
		FindAnimalOnBedScript.showSatisfiedOnWard((idx-1) * 2 + 1); 
	}
	
	public void sprayMove() {
		spray.sprayMove();
	}
	
	public void sprayPutDown() {
		spray.sprayPutDown();
	}
	
	public void flowerBloom() {
		flower.flowerBloom();
	}

	
	public void play() {
		GetComponent<Animation>().Play();
	}



}
