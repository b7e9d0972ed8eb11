/*
 * Runs the cream-smearing phase on the head that BumpCreatorScript creates. The state moves from
 * getCream, where a hand points at the ointment until it is touched, to play, where holding the
 * mouse over the face's child colliders spawns cream sprites. Cream landing near a bump counts
 * toward curing it, and a bump is removed from the shared bumpList once cured. When bumpList is
 * empty the state moves to cured, which plays recovery effects, saves the result and schedules the
 * book, and then to over. While in play, timers reset reaction animations after a second, check
 * every 6.3 s for cream placed away from bumps, and play an idle curious sound after 5 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class FaceScript : MonoBehaviour
{
	/// <summary>
	/// The pointer must move more than this in world units before another cream is spawned during a
	/// drag.
	/// </summary>
	private const float maxDistance = 0.05f;
	private const float mousePosZ = -0.24f;
	/// <summary>
	/// Cream within this range of a bump counts as a hit; HavingInvalidCream allows 1.5× (0.225).
	/// </summary>
	private const float distance = 0.15f;
	/// <summary>
	/// Cream hits on one bump: it shows frame 1 at the 2nd, frame 2 at the 5th, and is cured past the 7th.
	/// </summary>
	private const int bumpDisappearCount = 7;
	private const int bumpSetCurFrameOneCount = 2;
	private const int bumpSetCurFrameTwoCount = 5;	
	public enum GameFaceState
	{
		init,
		getCream,
		play,
		cured,
		over,
	}

	private GameFaceState state;
	private BumpCreatorScript bumpCreator;
	private GameObject creamSet;
	private GameObject bumpCream;
	private bool bfirstClick = true;	
	private Transform[] transformsOfChildren = new Transform[100];
	private List<GameObject> bumpCreamPrefabs = new List<GameObject> ();	
	private BoxCollider[] boxColliders = new BoxCollider[20];
	private bool bmouseDown;
	private GameObject hand;
	private GameObject ointment;
	private AnimalSounds animalSounds;
	private BumpCreatorScript bumpCreatorScript;
	private float preTimeOfAnimWrong;
	private float preTimeOfAnimDefault;
	private Vector3 mousePos;
	private bool bonClickOnSmallCollider;		//distinguish if it has clicked 
	private float smearingSoundIntervalTime = 1.0f;
	private float preSmearingSound;	
	private GameObject destroyedBump;
	private bool banimationRight;
	private bool banimationWrong;
	private float animationRightTime;
	private float animationWrongTime;

	void Start ()
	{
		hand = null;
		state = GameFaceState.init;
		bumpCreator = (BumpCreatorScript)FindObjectOfType (typeof(BumpCreatorScript));
		bumpCreamPrefabs.Add (bumpCreator.bumpCreamPrefab1);
		bumpCreamPrefabs.Add (bumpCreator.bumpCreamPrefab2);	
		bumpCreamPrefabs.Add (bumpCreator.bumpCreamPrefab3);		
		creamSet = GameObject.Find ("CreamSet");	
		bumpCreatorScript = GameObject.Find ("BumpCreator").GetComponent<BumpCreatorScript> ();
		animalSounds = GameObject.Find("BumpCreator").GetComponent<AnimalSounds>();
		state = GameFaceState.getCream;
	}
	
	void Update ()
	{

		// Builds press, drag and release from the held-button state and bmouseDown: the first held
		// frame presses, later held frames drag, and the first free frame releases.
		if (state == GameFaceState.play) {
			if (Input.GetMouseButton (0) && bmouseDown) {
				MyMouseDrag ();
			} else if (Input.GetMouseButton (0) && !bmouseDown) {					
				MyMouseDown ();
			} else if (!Input.GetMouseButton (0) && bmouseDown) {
				MyMouseUp ();
			}
			// With every bump cured, CreamSet is destroyed after 1.5 s and the state moves to
			// cured.
			if (bumpCreator.bumpList.Count == 0) {
				Destroy (GameObject.Find ("CreamSet"),1.5f);
				state = GameFaceState.cured;
				animalSounds.playSound(bumpCreatorScript.miniGameAnimal, AnimalSounds.AnimalSound.happy);
			}
			
			// Right and wrong reactions revert to the default animation after 1 s.
			if(banimationRight && Time.time - animationRightTime > 1)
			{
				GetComponent<AnimationScript>().AnimationDefault();
				banimationRight = false;
			}
			if(banimationWrong && Time.time - animationWrongTime >1)
			{
				GetComponent<AnimationScript>().AnimationDefault();
				banimationWrong = false;
			}	
																
			// Checked every 6.3 s whether or not stray cream is found; curing a bump also resets
			// this timer.
			if (Time.time - preTimeOfAnimWrong > 6.3f){
				if(HavingInvalidCream())
				{
					GetComponent<AnimationScript>().AnimationWrong();
					animalSounds.playSound(bumpCreatorScript.miniGameAnimal, AnimalSounds.AnimalSound.curious);
					
					banimationWrong = true;	
					animationWrongTime = Time.time;
					
					preTimeOfAnimDefault = Time.time;
				}
				preTimeOfAnimWrong = Time.time;
			}
			
			// Idle prompt after 5 s without a wrong reaction or a cured bump.
			if(Time.time - preTimeOfAnimDefault > 5f)
			{
				GetComponent<AnimationScript>().AnimationDefault();
				animalSounds.playSound(bumpCreatorScript.miniGameAnimal, AnimalSounds.AnimalSound.curious);
				
				preTimeOfAnimDefault = Time.time;
			}					
		} else if (state == GameFaceState.cured) {			
			// Runs for one frame only, because the state becomes over below.
			GetComponent<AnimationScript>().AnimationRecovery();
			ParticleEmitter emitter = FindObjectOfType(typeof(ParticleEmitter)) as ParticleEmitter;
			Destroy (((BackButton)FindObjectOfType (typeof(BackButton))).gameObject);			
			emitter.emit = true;
			emitter.audio.Play();
			DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);			
			
			Invoke("ShowBook",3.0f);
			state = GameFaceState.over;

		}else if(state != GameFaceState.over){
			// hand == null limits this setup to one run: it registers this object for the
			// ointment's touches and has the hand point at it.
			if (state == GameFaceState.getCream
				&& hand == null) {
				hand = ((HandAnimationBehaviour)FindObjectOfType(typeof(HandAnimationBehaviour))).gameObject;
				
				UnityInputDetectorBehaviour[] detectors = (UnityInputDetectorBehaviour[])FindObjectsOfType (typeof(UnityInputDetectorBehaviour));
				foreach (UnityInputDetectorBehaviour detector in detectors) {
					if(detector.name == "ointment"){
						ointment = detector.gameObject;
						detector.addExternalListener(gameObject);
						break;
					}
				}
				
				Debug.Log("showing " + ointment);
				hand.GetComponent<HandAnimationBehaviour>().ShowAnItem(ointment);
			}
		}
		
	}
	void ShowBook(){
		ParticleEmitter emitter = FindObjectOfType(typeof(ParticleEmitter)) as ParticleEmitter;	
		emitter.emit = false;
		RecoveryAnimationScript.show();		
	}
	//touch
	public void OnTouch(UnityInputDetectorTouch t)
	{
		if(state == GameFaceState.getCream)
		{
			if(t.source.name == "ointment")
			{
				hand.GetComponent<HandAnimationBehaviour>().HideHand();
				gameObject.GetComponent<AnimationScript>().AnimationDefault();
				// Moves the ointment away to (100,100,100) once it has been picked up.
				ointment.transform.position = new Vector3(100, 100, 100);
				state = GameFaceState.play;
			}
		}
	}

	/// <summary>
	/// Returns true as soon as any cream child lies 1.5×distance or more from every bump.
	/// Transforms at CreamSet's own position are skipped.
	/// </summary>
	private bool HavingInvalidCream ()
	{
		bool bresult = true;
		transformsOfChildren = creamSet.GetComponentsInChildren<Transform> ();
		foreach (Transform t in transformsOfChildren) {
			if (t.position == creamSet.transform.position) {//the transform with the tag specified		
				continue;	
			}	
			foreach (GameObject boom in bumpCreator.bumpList) {
				if (Vector3.Distance (t.position, boom.transform.position) < distance * 1.5f) {
					bresult = false;
				}
			}
			if (bresult) {	
				return true;
			}  
			bresult = true;
		}
		return false;
	}	

	private void MyMouseDown ()
	{
		bmouseDown = true;
		if (state != GameFaceState.play) {
			return;	
		}
		bonClickOnSmallCollider = false;	
		// Colliders are gathered at each press and reused by the drags that follow.
		boxColliders = gameObject.GetComponentsInChildren<BoxCollider> ();
		BumpCreamCreate ();
	}

	private void MyMouseDrag ()
	{
		if (state != GameFaceState.play) {
			return;	
		}
		if (Vector3.Distance (mousePos, Camera.main.ScreenToWorldPoint (Input.mousePosition)) > maxDistance) {
			BumpCreamCreate ();
		}
	}
	
	private void BumpCreamCreate ()
	{
		// mousePos is the reference point for the next drag spacing check.
		mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Each child collider the ray hits spawns one cream, so overlapping colliders can spawn
		// several at one point.
		foreach (BoxCollider c in boxColliders) {
			if( c == GetComponent<BoxCollider>()){continue;}
			 						
			RaycastHit hit;
			hit = new RaycastHit ();
			float dist = 100;
			if (c.Raycast (ray, out hit, dist)) {
				int index = Random.Range (0, bumpCreamPrefabs.Count);
				bumpCream = (GameObject)Instantiate (bumpCreamPrefabs [index], new Vector3 (mousePos.x, mousePos.y, mousePosZ), Quaternion.identity);//创造oily
				bumpCream.transform.parent = GameObject.Find ("CreamSet").transform;
				bumpCream.GetComponent<PackedSprite> ().PlayAnim (0);
				
				//play smearing sound
				if(Time.time - preSmearingSound > smearingSoundIntervalTime)
				{
					creamSet.GetComponent<SmearingScript>().PlaySmearingSound();
					preSmearingSound = Time.time;
				}

				TraverseBumps ();//考察是否有满足要求的Bumps 	
			}	
		}	
	}

	private void MyMouseUp ()
	{
		bmouseDown = false;	
	}

	private void TraverseBumps ()
	{
			// Each bump within distance of the new cream gets a hit. Its sprite frame changes at
			// hits 2 and 5, and at hit 8 the bump is cured, the reaction timers reset, and the
			// loop stops.
			foreach (GameObject boom in bumpCreator.bumpList) {

			if (Vector3.Distance (bumpCream.transform.position, boom.transform.position) < distance) {
				boom.GetComponent<BumpScript> ().creamCount++;
				if (boom.GetComponent<BumpScript> ().creamCount == bumpSetCurFrameOneCount) {
					boom.GetComponent<PackedSprite> ().PlayAnim (0);
					boom.GetComponent<PackedSprite> ().SetCurFrame (1);
				} else if (boom.GetComponent<BumpScript> ().creamCount == bumpSetCurFrameTwoCount) {
					boom.GetComponent<PackedSprite> ().SetCurFrame (2);
				} else if (boom.GetComponent<BumpScript> ().creamCount > bumpDisappearCount) {
					
					GetComponent<AnimationScript>().AnimationRight();
					animalSounds.playSound(bumpCreatorScript.miniGameAnimal, AnimalSounds.AnimalSound.satisfied);
					
					banimationRight = true;	
					animationRightTime = Time.time;
					
					preTimeOfAnimDefault = Time.time;
					preTimeOfAnimWrong = Time.time;
					
					destroyedBump = boom;
					break;		
				}
			}
		}
		
		// Removing after the loop keeps bumpList unchanged while the foreach runs over it.
		bumpCreator.bumpList.Remove (destroyedBump);
		Destroy (destroyedBump);
	}
	
	
}
