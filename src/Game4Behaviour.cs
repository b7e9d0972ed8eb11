/*
 * Runs a stethoscope check-up mini game as a state machine driven from Update. Start spawns the
 * animal prefab. StartUpdate waits for the stethoscope's outOfHand flag and then reveals the
 * heart, stomach and lung sprites. CheckUpdate drags the stethoscope over a plane through those
 * organs, hides each organ once touched, and starts its sound through PlayLoopSound. When all
 * three have been touched, the heart shows an irregular beat and takes taps, and OnTouch then
 * swaps in the heart machine and the animal on a chair. A separate timer plays a curious sound
 * whenever no interaction has reset it for curiousIntervalTime seconds.
 */
using UnityEngine;

public class Game4Behaviour : MonoBehaviour {
	
	public enum Game4State {
		starting = 0,
		checking,
		haertIssue,
		curing,
		gameDone,
		showBook
	}
	
	[HideInInspector]
	public Game4State state;
	
	private Transform heart;
	private Transform stomach;
	private Transform lung;
	
	private bool heartTouched;
	private bool stomachTouched;
	private bool lungTouched;
	
	private GameObject stethoscope;
	private GameObject heartMachine;
	
	private SteBehaviourScript ste;
	
	public MiniGameAnimal animal;
	
	private Plane plane;
	
	public AudioClip heartClip;
	public AudioClip lungClip;
	public AudioClip stomachClip;
	public AudioClip irregularHeartClip;
	
	private bool heartTouchedLeaved;
	private bool lungTouchedLeaved;
	private bool stomachTouchedLeaved;
	/// <summary>
	/// The organ whose sound loop ran last; -1 means none.
	/// </summary>
	int lastOrganIndex = -1;
	/// <summary>
	/// The organ under the stethoscope: 0 heart, 1 lung, 2 stomach, -1 none.
	/// </summary>
	int currentOrgan;
	
	private AnimalSounds animalSounds;
	public float preCuriousTime;
	public float curiousIntervalTime = 5.0f;
	
	void Start() {
		currentOrgan = -1;
		state = Game4State.starting;
		heartTouched = stomachTouched =lungTouched = false;
		heartTouchedLeaved = stomachTouchedLeaved = lungTouchedLeaved = false;
		
		stethoscope = null;
		heartMachine = null;
		
		DataStore dataStore = DataStore.GetInstance ();
		animal = dataStore.AnimalType;
		
		GameObject a = (GameObject)Instantiate (Resources.Load("miniGame4/InGameAnimal/" + System.Enum.GetName(typeof(MiniGameAnimal), animal)));
		a.name = "animal";
		a.transform.parent = transform;
		a.transform.position = new Vector3 (0, 0, -2);
		
		ste = null;
		animalSounds = FindObjectOfType (typeof(AnimalSounds)) as AnimalSounds;
		preCuriousTime = Time.time;
	}
	
	void Update () {
		switch (state) {
		case Game4State.starting:
			StartUpdate ();
			break;
		case Game4State.checking:
			CheckUpdate ();
			break;
		case Game4State.haertIssue:
			HeartIssueUpdate ();
			break;
		case Game4State.curing:
			CuringUpdate ();
			break;
		case Game4State.gameDone:
			GameDoneUpdate ();
			break;
		default:
			break;
		}
		
		// The curious timer runs in every state; each interaction below resets preCuriousTime to
		// delay it.
		if (Time.time - preCuriousTime > curiousIntervalTime) {
			animalSounds.playSound (animal, AnimalSounds.AnimalSound.curious);
			preCuriousTime = Time.time;
		}
	}
	
	void StartUpdate() {
		// ste is null only on the first call, so the lookups, sprite setup and plane are done
		// once.
		if (ste == null) {
			ste = transform.Find("steContainer/stethoscope").GetComponent<SteBehaviourScript>();
			heart = transform.root.Find("animal/heart");
			stomach = transform.root.Find("animal/stomach");
			lung = transform.root.Find("animal/lung");

			heart.GetComponent<PackedSprite>().SetFramerate(15);
			stomach.GetComponent<PackedSprite>().SetFramerate(15);
			lung.GetComponent<PackedSprite>().SetFramerate(15);
			
			heart.GetComponent<PackedSprite>().Hide(true);
			stomach.GetComponent<PackedSprite>().Hide(true);
			lung.GetComponent<PackedSprite>().Hide(true);

			// Pointer rays are cast onto this plane through the three organ positions in
			// CheckUpdate.
			plane = new Plane (heart.position, stomach.position, lung.position);
		}
		if (ste.outOfHand == true) {
			stethoscope = (transform.root.Find("steContainer/stethoscope")).gameObject;
			
			// Detaching the stethoscope lets it move freely in world space while it is dragged.
			stethoscope.transform.parent = null;
			Vector3 v = stethoscope.transform.position;
			stethoscope.transform.position = new Vector3(v.x, v.y, v.z);
			
			heart.GetComponent<PackedSprite>().Hide(false);
			stomach.GetComponent<PackedSprite>().Hide(false);
			lung.GetComponent<PackedSprite>().Hide(false);
			
			preCuriousTime = Time.time;
			
			state = Game4State.checking;
		}
		
	}
	
	/// <summary>
	/// Repeats the current organ's clip by calling itself with Invoke after the clip's length, and
	/// stops once the state leaves checking.
	/// </summary>
	private void PlayLoopSound()
	{
		if (state != Game4State.checking)
			return;
		// Moving to another organ marks the previous one as left, so its clip is never played
		// again.
		if (lastOrganIndex != currentOrgan) {
			switch (lastOrganIndex) {
			case 0:
				heartTouchedLeaved = true;
				break;
			case 1:
				lungTouchedLeaved = true;
				break;
			case 2:
				stomachTouchedLeaved = true;
				break;
			}
			lastOrganIndex = currentOrgan;
		}
		else if (audio.isPlaying == true)
		{
			// Same organ and a clip still sounding: returns without scheduling another call.
			return;
		}
		
		float waitingTime = 0;
		switch (currentOrgan) {
		case 0:
			if (!heartTouchedLeaved)
			{
				audio.PlayOneShot(heartClip);
				waitingTime = heartClip.length;
			}
			break;
		case 1:
			if (!lungTouchedLeaved)
			{
				audio.PlayOneShot(lungClip);
				waitingTime = lungClip.length;
			}
			break;
		case 2:
			if (!stomachTouchedLeaved)
			{
				audio.PlayOneShot(stomachClip);
				waitingTime = stomachClip.length;
			}
			break;
		case -1:
			break;
		}
		// If nothing was played, waitingTime stays 0, so the loop checks again on the next frame.
		Invoke("PlayLoopSound", waitingTime);
	}
	
	void CheckUpdate () {
		if (Input.GetMouseButton (0)) {
			Vector3 v = stethoscope.transform.position;
			Ray ray = Camera.mainCamera.ScreenPointToRay (Input.mousePosition);
			float dist = 0;
			// The ray is cast onto the organ plane so the pointer maps to a point at the organs'
			// depth.
			plane.Raycast(ray, out dist);
			
			// Scaling the distance by 0.99 keeps the point just in front of the plane, on the
			// camera side.
			Vector3 p = ray.GetPoint (dist * 0.99f);
			v.x = p.x;
			v.y = p.y;
			
			// The sprite is drawn offset by (-0.5, +0.5) from the pointer, and that offset is
			// undone below for hit testing; a pointer at (1, 1) draws the stethoscope at (0.5,
			// 1.5) but tests (1, 1).
			v.x -= 0.5f;
			v.y += 0.5f;
			
			stethoscope.transform.position = v;
			
			v.x += 0.5f;
			v.y -= 0.5f;
			
			v.z = heart.position.z;
			
			// Organs are tested in the order heart, lung, stomach with a radius of 0.3, so the
			// first one in range wins.
			if (Vector3.Distance(v, heart.position) < 0.3f) {
				currentOrgan = 0;
				// Only the first touch of an organ starts its sound loop and resets the curious
				// timer.
				if (!heartTouched) {
					PlayLoopSound();
					preCuriousTime = Time.time;
				}
				heartTouched = true;
				heart.GetComponent<PackedSprite>().Hide(true);
			}
			else if (Vector3.Distance(v, lung.position) < 0.3f) {
				currentOrgan = 1;
				if (!lungTouched) {
					PlayLoopSound();
					preCuriousTime = Time.time;
				}
				lungTouched = true;
				lung.GetComponent<PackedSprite>().Hide(true);
			}
			else if (Vector3.Distance(v, stomach.position) < 0.3f) {
				currentOrgan = 2;
				if (!stomachTouched) {
					PlayLoopSound();
					preCuriousTime = Time.time;
				}
				stomachTouched = true;
				stomach.GetComponent<PackedSprite>().Hide(true);
			} else {
				currentOrgan = -1;
			}
			
			// all done

			if (stomachTouched && heartTouched && lungTouched) {
				state = Game4State.haertIssue;
				
				Destroy ((transform.root.Find("animal/stomach")).gameObject);
				Destroy ((transform.root.Find("animal/lung")).gameObject);
				Destroy (stethoscope);
				heart.GetComponent<PackedSprite>().Hide(false);
				heart.GetComponent<PackedSprite>().PlayAnim(1);
				heart.GetComponent<PackedSprite>().SetFramerate(15);
				
				
				// A collider and an input detector that reports to this object make the heart send
				// OnTouch here.
				heart.gameObject.AddComponent<BoxCollider>();
				heart.gameObject.AddComponent<UnityInputDetectorBehaviour>();
				heart.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
				
				audio.PlayOneShot (irregularHeartClip);
				preCuriousTime = Time.time;
			}
		}
	}
	
	void OnTouch(UnityInputDetectorTouch t) {
		// Only a tap on the object named "heart" during the haertIssue state advances the game.
		if (state == Game4State.haertIssue && t.source.name == "heart") {
			state = Game4State.curing;
			
			heartMachine = (GameObject) Instantiate (Resources.Load("miniGame4/HeartMachinePrefab"));
			heartMachine.transform.position = new Vector3 (0.77855f, 0.8912f, 1.56f);
			heartMachine.transform.parent = transform;
			heartMachine.name = "heartMachine";
			// Destroys the whole in-game animal, heart included, which the chair prefab below
			// replaces.
			Destroy (transform.root.Find("animal").gameObject);
			
			GameObject b = (GameObject) Instantiate(Resources.Load("miniGame4/animalOnChair/Chair" + System.Enum.GetName(typeof(MiniGameAnimal), animal)));
			b.transform.parent = transform;
			b.name = "animalChair";
			GameObject bg = transform.root.Find("bk").gameObject;
			
			// Aligns the chair's lower-left corner with the background's. With a background
			// centred at x 0 and 10 wide, and a chair 2 wide, x = 0 - (5 - 1) = -4, which the next
			// line shifts to -2.75.
			b.transform.position = new Vector3(bg.renderer.bounds.center.x - (bg.renderer.bounds.size.x / 2 - b.renderer.bounds.size.x / 2),
			                                   bg.renderer.bounds.center.y - (bg.renderer.bounds.size.y / 2 - b.renderer.bounds.size.y / 2), 4);
			
			b.transform.position = new Vector3(b.transform.position.x + 1.25f, b.transform.position.y, b.transform.position.z);
			if (animal == MiniGameAnimal.Elephant)
				b.transform.position = new Vector3(b.transform.position.x - 0.3f, b.transform.position.y + 0.08f, b.transform.position.z);
			
			preCuriousTime = Time.time;
		}
	}
	
	void HeartIssueUpdate () {

	}
	
	void CuringUpdate() {
	}
	
	/// <summary>
	/// Runs for a single frame, because it switches the state to showBook; ShowBook follows 3
	/// seconds later.
	/// </summary>
	void GameDoneUpdate() {
		Transform effect = transform.root.Find("effect");
		effect.particleEmitter.emit = true;
		effect.audio.Play();
		Destroy ((FindObjectOfType(typeof(BackButton)) as BackButton).gameObject);
		state = Game4State.showBook;
		
		DataPersistence.MiniGameUpdate (DataStore.GetInstance().lastPatientId, true);
		
		Invoke ("ShowBook", 3);
	}
	
	void ShowBook() {
		Transform effect = transform.root.Find("effect");
		effect.particleEmitter.emit = false;
		RecoveryAnimationScript.show ();
	}
}
