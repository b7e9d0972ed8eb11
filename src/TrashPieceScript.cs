using UnityEngine;

public class TrashPieceScript : MonoBehaviour {

	bool dragging;

	/// <summary>
	/// Static, so one flag covers all pieces; the building scroll reads it.
	/// </summary>
	static bool draggingPiece = false;

	public GameObject particlePrefab;
	// Use this for initialization
	
	public AudioClip trashPickClip;

	public float maxPower = 1.0f;
	void Start () {
		PackedSprite curSprite = GetComponent<PackedSprite>();

    curSprite.PlayAnim(0);
    curSprite.StopAnim();
    // Shows a random frame of clip 0 as a still image.
    int rFrame = Mathf2.BetterRandomInt(0, curSprite.GetCurAnim().GetFrameCount()-1);
    curSprite.SetCurFrame(rFrame);
	}
	
	// Update is called once per frame
	void Update () {
		if(dragging) {
			Vector3 dir = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

			// Dragging the trash in the building should not move it with perspective, so z is set to zero
			dir.z = 0;
			Vector3 pos = transform.position;
			pos.z = 0;

			dir = dir - pos; // Not pos-dir
			
			// Normalize and apply speed + max speed
			dir *= 1.0f / Time.deltaTime;
			float mag = dir.magnitude;
			dir.Normalize();
			dir *= Mathf.Min(mag, maxPower);
			
			
			rigidbody.velocity = dir;
		}
	}

	public static bool isPieceIsBeingDragged()
	{
		return draggingPiece;
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		// Start dragging
		draggingPiece = true;
		dragging = true;
		audio.PlayOneShot(trashPickClip);
	}

	void OnTouchReleaseAnywhere()
	{
		dragging = false;
		draggingPiece = false;
	}

	void OnDestroy()
	{
		// Clears the shared flag only if this piece held it.
		if(dragging) 
		{
			draggingPiece = false;
		}
		
		GameObject newPartical = Instantiate(particlePrefab) as GameObject;
		newPartical.transform.position = transform.position;
	}
}
