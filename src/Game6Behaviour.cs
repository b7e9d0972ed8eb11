/*
 * Runs the X-ray bone-setting game. Awake marks one random bone to start already fixed. The X-ray
 * animation plays first, and play begins only once it stops. During play a curious sound repeats
 * every 6 seconds unless a bone touch resets the timer. When GamePanelBehaviour sets Done, the
 * effect and sound start, the result is saved, and the book is shown 2 seconds later.
 */
using UnityEngine;

public class Game6Behaviour : MonoBehaviour {
	public enum MiniGame6State {
		Start = 0,
		animation,
		Playing,
		Done,
			Book
	}
	
	public MiniGame6State gameState;
	
	private XRayScript xray;
	
	ParticleEmitter emitter;
	
	public int fixedBoneID;
	
	void Awake() {
		GameBoneBehaviour[] bones = FindObjectsOfType(typeof(GameBoneBehaviour)) as GameBoneBehaviour[];
		// This is done in Awake so the flag is set before each bone's Start reads fixOnStart.
		bones[Mathf2.BetterRandomInt(0, bones.Length - 1)].fixOnStart = true;
	}
	
	AnimalSounds animalSound;
	
	public float preCuriousTime;
	float curiousIntervalTime = 6.0f;
	
	void Start () {
		gameState = MiniGame6State.Start;
		
		xray = FindObjectOfType(typeof(XRayScript)) as XRayScript;
		xray.play();
		
		animalSound = (FindObjectOfType (typeof(AnimalSounds)) as AnimalSounds);
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (gameState) {
		case MiniGame6State.Start:
			if (!xray.isPlaying()) {
				gameState = MiniGame6State.Playing;
				preCuriousTime = Time.time;
			}
			break;
		case MiniGame6State.Playing:
			PlayingUpdate ();
			break;
		case MiniGame6State.Done:
			DoneUpdate();
			break;
		}
	}
	
	void PlayingUpdate () {
		if (Time.time - preCuriousTime > curiousIntervalTime) {
			animalSound.playSound (DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.curious);
			preCuriousTime = Time.time;
		}
	}
	
	/// <summary>
	/// Runs once, because the state moves straight to Book.
	/// </summary>
	void DoneUpdate() {
		gameState = MiniGame6State.Book;
		Invoke ("showBook", 2);
		DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
		emitter = GameObject.Find ("effect").GetComponent<ParticleEmitter>();
		Destroy ((FindObjectOfType(typeof(BackButton)) as BackButton).gameObject);
		emitter.gameObject.GetComponent<AudioSource>().Play();
		emitter.emit = true;
		
		animalSound.playSound (DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.happy);
	}
	
	void showBook() {
		emitter.emit = false;
		DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
        RecoveryAnimationScript.show();
	}
}
