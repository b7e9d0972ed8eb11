/*
 * Runs the face stage. The first touch on the scope plays its animation, hides the hand and shows
 * the ear-marker glow, which starts the timing; Update makes the scope follow the pointer while
 * dragging and times how long its checkPoint stays near the head's earMarker. After more than 1.5
 * seconds in range, endFaceGame clears the input camera, turns off this camera, destroys this
 * object, starts Game2Behaviour and has each BacteriaScript play its present sound.
 */
using UnityEngine;

public class FaceGameScript : MonoBehaviour {

	Camera camera;
	HandAnimationBehaviour hand;
	GameObject scope;
	bool dragging = false;
	GameObject marker;

	float targetTime = 0;

	bool ended = false;

	bool alreadyGetFlashLight = false;

	// Use this for initialization
	void Start () {
		alreadyGetFlashLight = false;
		scope = GameObject.Find ("faceScope");
		scope.GetComponent<UnityInputDetectorBehaviour> ().addExternalListener (gameObject);

		camera = transform.FindChild ("camera").camera;
		camera.enabled = true;
		UnityInputDetectorBehaviour.setCamera (camera);

		hand = (HandAnimationBehaviour)FindObjectOfType (typeof(HandAnimationBehaviour));
		hand.ShowAnItem (scope);
	}
	
	// Update is called once per frame
	void Update () {
		if (ended) {
			return;
		}
		if (dragging) {
			Vector3 v = camera.ScreenToWorldPoint (Input.mousePosition);
			Vector3 curValue = scope.transform.position;
			v.z = curValue.z;
			scope.transform.position = v;
		}
		
		GameObject animal = GetComponentInChildren<FaceImageScript> ().animal;
		// The head exists only after FaceImageScript's first Update, so early frames skip the
		// check.
		if (animal == null) {
			return;
		}

		marker = animal.transform.FindChild ("earMarker").gameObject;
		Vector3 markerPoint = marker.transform.position;
		Vector3 checkPoint = scope.transform.FindChild ("checkPoint").position;

		// Depth is zeroed so that only x and y count toward the 0.5 distance.
		markerPoint.z = checkPoint.z = 0;

		if(alreadyGetFlashLight){
			//gets the light
			if ((markerPoint - checkPoint).magnitude < 0.5f) {
				targetTime += Time.deltaTime;
				if (targetTime > 1.5f) {
					endFaceGame ();
				}
			} else {
				// Leaving the range resets the timer, so the 1.5 seconds must be continuous.
				targetTime = 0;
			}
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch){
		if (touch.source.name == scope.name)
		{
			PackedSprite ps = scope.GetComponentInChildren<PackedSprite>();
			dragging = true;
			// Detaches the scope so the world position set in Update is not affected by a parent.
			scope.transform.parent = null;

			if(!alreadyGetFlashLight){
				ps.PlayAnim(0);
				hand.HideHand();
				GetComponentInChildren<FaceImageScript>().showMarker();
				alreadyGetFlashLight = true;
			}
		}
	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch){
		dragging = false;
	}

	void endFaceGame(){
		UnityInputDetectorBehaviour.setCamera (null);
		// ended stops Update at once, because Destroy takes effect only at the end of the frame.
		ended = true;
		dragging = false;
		camera.enabled = false;
		Destroy(gameObject);

		Game2Behaviour game2 = (Game2Behaviour)FindObjectOfType (typeof(Game2Behaviour));
		game2.start ();

		BacteriaScript[] bacterias = new BacteriaScript[15];
		bacterias = FindObjectsOfType (typeof(BacteriaScript)) as BacteriaScript[];
		foreach (BacteriaScript b in bacterias) {
			b.MakePresentSound();
		}
	}
}
