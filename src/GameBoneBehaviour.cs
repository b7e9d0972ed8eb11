/*
 * Each bone is either fixed from the start or tilted so the player must rotate it back. Non-fixed
 * bones are reparented under their detached rotationPoint child, rotated by a random 4 to 22
 * degrees either way, and tinted pink. While a bone is selected, dragging around the pivot in
 * screen space adds up the angle. Within 2 degrees of zero the bone snaps straight, turns white,
 * is marked placed and loses its collider, which GamePanelBehaviour then detects.
 */
using UnityEngine;

public class GameBoneBehaviour : MonoBehaviour {
	bool selected;
	public bool placed;
	Vector3 dragStartVector;
	float currentAngle;
	
	Transform tp;
	
	public bool fixOnStart;
	
	Game6Behaviour game6Behaviour;
	
	// Use this for initialization
	void Start () {
		float angle = Random.Range (4f, 22f);
		if (Mathf2.BetterRandomInt(0, 1) == 1)
			angle = -angle;
		
		if (fixOnStart) {
			placed = true;
			Destroy(collider);
		} else {
			tp = transform.FindChild("rotationPoint");
			// The pivot becomes the parent, so rotating tp swings the bone around the pivot point.
			tp.parent = null;
			transform.parent = tp;
			tp.Rotate(0, 0, angle);
			
			GetComponentInChildren<PackedSprite>().Color = new Color (0.96862745f, 0.7607843f, 0.7607843f, 1);
		}
		
		game6Behaviour = FindObjectOfType (typeof(Game6Behaviour)) as Game6Behaviour;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (selected) {
			Vector3 v = Camera.mainCamera.WorldToScreenPoint(tp.position);
			
			Vector3 currentVector = Input.mousePosition - v;
			
			float angle = Vector3.Angle(dragStartVector, currentVector);
			// The sign of the cross product's z picks the direction: from (1, 0) to (0, 1) the
			// angle is 90 and z is 1, so currentAngle rises by 90.
			bool clockWiseRotation = Vector3.Cross(dragStartVector, currentVector).z > 0;
			
			// The current vector becomes the reference for the next frame, so only the change
			// since the last frame is added.
			dragStartVector = currentVector;
			
			if (clockWiseRotation) {
				currentAngle += angle;
			} else {
				currentAngle -= angle;
			}
			
			// DeltaAngle wraps the value, so 359 counts as 1 degree off zero.
			if (Mathf.Abs(Mathf.DeltaAngle(currentAngle, 0)) < 2) {
				// turn white, done
				GetComponentInChildren<PackedSprite>().Color = Color.white;
				currentAngle = 0;
				placed = true;
				selected = false;
				Destroy(collider);
			}
			
			Quaternion quat = tp.rotation;
			
			quat.eulerAngles = new Vector3(0, 0, currentAngle);
			tp.rotation = quat;
		}
	}
	
	void OnTouch(UnityInputDetectorTouch t) {
		if (!placed) {
			selected = true;
			Vector3 v = Camera.mainCamera.WorldToScreenPoint(tp.position);
			
			dragStartVector = Input.mousePosition - v;
			
			// Starts from the pivot's current angle (0 to 360), so the drag continues from the
			// bone's present tilt.
			currentAngle = tp.rotation.eulerAngles.z;
			game6Behaviour.preCuriousTime = Time.time;
		}
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		Debug.Log("release");
		selected = false;
	}
}
