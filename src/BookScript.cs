/*
 * Shows the sticker book over the current scene. showBook sets the mode and instantiates the
 * prefab, and Start swaps the input camera and deals out four rewards with random pictures. Touch
 * callbacks then drag either a reward or a sticker that is already placed. An accepted drop
 * becomes a StickerData entry in the static stickers list, which DataPersistence reads and writes,
 * and toggleStickers rebuilds sticker objects from that list. Pressing back clears
 * placedParticles, which Update takes as the signal to save and play the closing animation, and
 * OnDestroy restores the camera.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One saved sticker: its world position plus the animation frame that selects its picture.
/// </summary>
public class StickerData {
	public float x;
	public float y;
	public float z;
	public int frame;
}

public class BookScript : MonoBehaviour {

	private Transform[] rewards;
	private Transform trashBin;

	/// <summary>
	/// True when the book opens to place one new reward, and false when it opens to move or trash
	/// placed stickers. It is static so that showBook can set it before Start reads it.
	/// </summary>
	static bool addMode = true;

	/// <summary>
	/// The transform being dragged, or null when no drag is in progress.
	/// </summary>
	private Transform draggingReward;
	private Vector3 dragOrigPosition;
	/// <summary>
	/// Screen-space offset from the pointer to the dragged object's center, so the object doesn't
	/// jump under the pointer.
	/// </summary>
	private Vector3 dragOffset;

	private BoxCollider area1;
	private BoxCollider area2;

	private Camera prevCam;
	private Camera camera;

	private ParticleEmitter placedParticles;

	/// <summary>
	/// Stays below zero until the closing sequence starts, so Update saves and plays the out
	/// animation only once.
	/// </summary>
	private float countdownStart;
	
	private Transform book;

	UnityInputDetectorBehaviour backButton;

	private float outDelay;

	public AudioClip pickup;
	public AudioClip drop;
	public AudioClip remove;

	private bool rewardIsDragged;

	public static void showBook(bool forAdding) {
		addMode = forAdding;
		Debug.Log("showBook");
		MonoBehaviour.Instantiate(Resources.Load("main/BookPrefab"));
	}

	/// <summary>
	/// Shared with DataPersistence. LoadData creates it, and saveSticker needs it to exist before
	/// it adds to it.
	/// </summary>
	public static List<StickerData> stickers;
	private Transform console;
	
	/// <summary>
	/// True from a book's Start until its OnDestroy.
	/// </summary>
	static bool present = false;
	public static bool isPresent() {
		return present;
	}

	void Start() {
		present = true;

		data2sticker = new Dictionary<StickerData, Transform>();

		this.outDelay = 2f;
		this.countdownStart = -1f;

		this.book = transform.FindChild("GameObject");

		// The previous input camera is kept so that OnDestroy can give input back to it.
		this.prevCam = UnityInputDetectorBehaviour.getCamera();
		this.camera = GetComponentInChildren<Camera>();
		UnityInputDetectorBehaviour.setCamera(this.camera);

		this.placedParticles = transform.FindChild("placedParticles").GetComponent<ParticleEmitter>();
		this.console = transform.FindChild("console");
		this.area1 = transform.FindChild("area1").GetComponent<BoxCollider>();
		this.area2 = transform.FindChild("area2").GetComponent<BoxCollider>();
	
		this.rewards = new Transform[4];
		this.rewards[0] = console.FindChild("reward1");
		this.rewards[1] = console.FindChild("reward2");
		this.rewards[2] = console.FindChild("reward3");
		this.rewards[3] = console.FindChild("reward4");

		PackedSprite sprite;

		// Filled with 0 to n-1 for the n frames of reward1's first animation. Each reward then
		// takes one random remaining index and removes it, so the four rewards show different
		// frames. For example, with n = 6, two indices are left after the four picks.
		List<int> randomIndex = new List<int>();
		
		sprite = this.rewards[0].GetComponent<PackedSprite>();
		sprite.PlayAnim(0);
		sprite.StopAnim();
		while(randomIndex.Count != sprite.GetCurAnim().GetFrameCount()) {
			randomIndex.Add(randomIndex.Count);
		}

		foreach(Transform reward in this.rewards) {
			reward.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
			sprite = reward.GetComponent<PackedSprite>();
			sprite.PlayAnim(0);
			sprite.StopAnim();
			int i = Mathf2.BetterRandomInt(0, randomIndex.Count - 1);
			sprite.SetCurFrame(randomIndex[i]);
			randomIndex.RemoveAt(i);
		}

		backButton = book.FindChild("backButton").GetComponent<UnityInputDetectorBehaviour>();

		// In add mode the console with its rewards stays. In browse mode the console is destroyed
		// and only placed stickers and the back button respond.
		if (addMode) {
			this.animation.Play("BookAnimation");
			backButton.addExternalListener(this.gameObject);
		}
		else {
			this.animation.Play("BookNormalAnimation");
			Destroy(console.gameObject);
			backButton.addExternalListener(this.gameObject);
		}

		this.trashBin = transform.FindChild("trashbin");
		// In add mode the bin is hidden. In browse mode, OnTouch turns it on when a sticker is
		// picked up.
		if (addMode) {
			toggleTrashbin(false);
		}

		ParticleEmitter bookTouchParticles = GetComponentInChildren<ParticleEmitter>();
		bookTouchParticles.emit = false;
		bookTouchParticles.ClearParticles();

		// hide layer 8 from all other cameras.
		Camera[] cameras = (Camera[]) FindObjectsOfType(typeof(Camera));
		// Clears bit 8 from every other camera's culling mask. For example, an all-ones mask loses
		// only the value 256, so layer 8 is drawn by the book camera alone.
		foreach(Camera cam in cameras) {
			if (cam != this.camera) {
				cam.cullingMask &= ~(1 << 8);
			}
		}

		// The scene's BackButton object is removed while the book is up.
		BackButton book2BuildingButton = FindObjectOfType(typeof(BackButton)) as BackButton;
		if (book2BuildingButton != null) {
			Destroy(book2BuildingButton.gameObject);
		}
	}

	/// <summary>
	/// Jumps animation 0 to frame 1 when open is true and to frame 0 otherwise.
	/// </summary>
	private void setOpenTrashBin(bool open) {
		PackedSprite sprite = trashBin.gameObject.GetComponent<PackedSprite>();
		if (open) {
			sprite.PlayAnim(0, 1);
		}
		else {
			sprite.PlayAnim(0, 0);
		}
	}

	/// <summary>
	/// Switches the bin's renderer and collider together.
	/// </summary>
	private void toggleTrashbin(bool on) {
		trashBin.renderer.enabled = on;
		trashBin.collider.enabled = on;
	}

	private void onStarHit() {
		ParticleEmitter emitter = transform.FindChild("hitParticles").GetComponent<ParticleEmitter>();
		emitter.emit = true;
		emitter.Emit();
	}

	private void onStarsDone() {
		toggleStickers(true);
	}
	
	void Update() {
		// Only x and y follow the pointer plus dragOffset. z is kept, so the stacking set in
		// OnTouch holds during the drag.
		if (draggingReward != null) {
			Vector3 worldMouse = this.camera.ScreenToWorldPoint(Input.mousePosition + this.dragOffset);
			Vector3 pos = this.draggingReward.position;
			pos.x = worldMouse.x;
			pos.y = worldMouse.y;
			this.draggingReward.position = pos;
		}

		// placedParticles becomes null when the back button is touched. countdownStart then
		// records the time, so this block runs once.
		if (placedParticles == null && countdownStart < 0f)
		{
			this.countdownStart = Time.time;
			DataPersistence.saveStickers();
			this.animation.Play("BookOutAnimation");
		}
	}

	private void closeBook() {
			Destroy(gameObject);
	}
	
	/// <summary>
	/// Comparer that orders larger z first and returns 0 for equal z.
	/// </summary>
	private int sort(Transform a, Transform b) {
		if (a.position.z > b.position.z) {
			return -1;
		}
		else if (a.position.z == b.position.z) {
			return 0;
		}

		return 1;
	}

	private void OnTouch(UnityInputDetectorTouch touch) {
		// New touches are ignored while a drag is running.
		if (draggingReward == null) {
			if (touch.source == this.backButton) { // back button
				placedParticles = null;
				return;
			}

			// The touched object is detached from its parent so it moves on its own.
			touch.source.transform.parent = null;


			// Each placed sticker is parented to the book and restacked at z = -2, -2.001, -2.002
			// and so on. The picked object then gets -2 - count*0.001, one step past all of them;
			// for example, it gets -2.003 when three stickers are placed.
			List<Transform> rewards = new List<Transform>();
			rewards = new List<Transform>(data2sticker.Values);

			Transform t;
			Vector3 pos;
			for(int i = 0; i < rewards.Count; i++) {
				t = rewards[i];
				t.parent = this.book;

				pos = t.position;
				pos.z = -2f - i*0.001f;
				Debug.Log("moving to " + pos.z);
				t.position = pos;
			}

			pos = touch.source.transform.position;
			pos.z = -2f - rewards.Count*0.001f;
			touch.source.transform.position = pos;

			draggingReward = touch.source.transform;
			// In browse mode the sticker's data is removed at pickup. Any drop that doesn't trash
			// it saves it again.
			if (!addMode) {
				toggleTrashbin(true);
				removeSticker(draggingReward);
			}

			setOpenTrashBin(true);

			dragOrigPosition = draggingReward.position;
			Vector3 rewardPosOnScreen = this.camera.WorldToScreenPoint(draggingReward.position);
			dragOffset = rewardPosOnScreen - Input.mousePosition;

			audio.PlayOneShot(pickup);
		}
	}

	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		Debug.Log("draggingReward " + draggingReward);
		if (draggingReward == null) {
			return;
		}

		// The ray goes through the pointer plus dragOffset, the same point the drag follows, which
		// is the object's center.
		Ray ray = camera.ScreenPointToRay(Input.mousePosition + dragOffset); 
		Debug.DrawRay(ray.origin, ray.direction, Color.green, 10f);
		RaycastHit hit = new RaycastHit(); 
		// A hit on either area accepts the drop, and the code falls through to saving it.
		if (area1.Raycast(ray, out hit, float.MaxValue)) {
		}
		else if (area2.Raycast(ray, out hit, float.MaxValue)) { 
		}
		else {
			// A drop outside both areas returns the object to where the drag began.
			draggingReward.position = dragOrigPosition;

			if (addMode) {
				this.audio.PlayOneShot(drop);
				Debug.Log("addmode restore");
				// A reward put back on the console is not saved.
				draggingReward.parent = console;
				draggingReward = null;
				return;
			}
			else {
				// In browse mode, a drop on the bin destroys the sticker, whose data is already
				// gone. Otherwise the code falls through and the sticker is saved at its original
				// position.
				if (trashBin.GetComponent<BoxCollider>().Raycast(ray, out hit, float.MaxValue)) {
					audio.PlayOneShot(remove);

					Debug.Log("trash");
					Destroy(this.draggingReward.gameObject);
					draggingReward = null;
					setOpenTrashBin(false);
					return;
				}
			}
		} // end place not OK

		audio.PlayOneShot(drop);

		setOpenTrashBin(false);

		if (addMode) {
			toggleTrashbin(false);
		}

		// In add mode, one accepted drop ends placing. Particles and sound play, and all four
		// rewards stop sending touches to the book, so at most one reward is added per opening.
		if (addMode) {
			Vector3 pos = this.draggingReward.position;
			// The burst goes 0.01 below the book's z, just off the book plane.
			pos.z = this.book.transform.position.z - 0.01f;
			this.placedParticles.transform.position = pos;
			this.placedParticles.emit = true;
			this.placedParticles.Emit();

			this.draggingReward.audio.Play();
			
			// remove listeners.
			foreach(Transform reward in this.rewards) {
				(reward.GetComponent(typeof(UnityInputDetectorBehaviour)) as UnityInputDetectorBehaviour).removeExternalListener(this.gameObject);
			}
		}

		saveSticker(draggingReward);
			
		draggingReward = null;

		Debug.Log("save sticker");
	}

	Dictionary<StickerData, Transform> data2sticker = null;

	/// <summary>
	/// Records the world position and current frame, parents the object to the book, and maps the
	/// data to the object so that removeSticker can find it later.
	/// </summary>
	void saveSticker(Transform sticker) {
		StickerData data = new StickerData();
		data.x = sticker.position.x;
		data.y = sticker.position.y;
		data.z = sticker.position.z;
		data.frame = sticker.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition();

		sticker.parent = book;

		data2sticker[data] =  sticker;

		stickers.Add(data);
	}

	/// <summary>
	/// Finds the data for a sticker object by a linear scan of the map, then removes it from both
	/// the map and the saved list.
	/// </summary>
	void removeSticker(Transform sticker) {
		StickerData key = null;
		foreach(KeyValuePair<StickerData, Transform> pair in data2sticker) {
			if (pair.Value == sticker) {
				key = pair.Key;
				break;
			}
		}

		data2sticker.Remove(key);
		stickers.Remove(key);
	}

	/// <summary>
	/// With false, destroys every sticker object and clears the map but keeps the stickers list.
	/// With true, builds one BookRewardPrefab per entry, places each 0.01 below the book's z rather
	/// than at its saved z, and makes them draggable only in browse mode.
	/// </summary>
	void toggleStickers(bool on) {
		if (!on) {
			foreach(KeyValuePair<StickerData, Transform> pair in data2sticker) {
				Transform sticker = pair.Value;
				sticker.GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(this.gameObject);
				Destroy(sticker.gameObject);
			}
			data2sticker.Clear();
		}
		else {
			GameObject sticker;
			Vector3 pos;
			PackedSprite sprite;
			foreach(StickerData data in stickers) {
				sticker = (GameObject) Instantiate(Resources.Load("main/BookRewardPrefab"));
				pos = new Vector3(data.x, data.y, data.z);

				sprite = sticker.GetComponent<PackedSprite>();
				sprite.PlayAnim(0);
				sprite.StopAnim();
				sprite.SetCurFrame(data.frame);

				pos.z = this.book.transform.position.z - 0.01f;
				sticker.transform.position = pos;

				this.data2sticker[data] = sticker.transform;

				if (!addMode) {
					sticker.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
				}

				sticker.transform.parent = book;
			}
		}
	}
	
	void OnDestroy() {
		present = false;

		// Gives input back to the camera saved in Start.
		UnityInputDetectorBehaviour.setCamera(this.prevCam);

		// Closing after add mode reloads main through the loading scene.
		if (addMode) {
			LoadingScreenScript.nextScene = "main";
			Application.LoadLevelAdditive("loading");
		}
	}
}
