/*
 * Drives the item-placing game. Once Game5Behaviour reports its items ready, Reset picks a random
 * remaining key and the hand animation shows that item. Tapping the item hides the hand and
 * detaches the item, which then follows the pointer while it is held. Releasing it within 3 units
 * of its stored position snaps it there, removes its key and picks the next item. After the last
 * one, every item is destroyed, the effects play, and ShowBook runs 3 seconds later.
 */
using UnityEngine;

public class HandBehaviour : MonoBehaviour {

	private Game5Behaviour gameScript;

	private ItemBehaviour currentItem;
	private Vector3 currentCorrectPosition;
	
	private bool gameStart;
	
	private const float range = 3f;
	
	private int key;
	
	private bool mouseDown;
	
	private HandAnimationBehaviour hand;
	
	private bool itemInHand;
	private bool gameEnded;
	
	// Use this for initialization
	void Start () {
		gameScript = FindObjectOfType (typeof(Game5Behaviour)) as Game5Behaviour;
		hand = FindObjectOfType (typeof(HandAnimationBehaviour)) as HandAnimationBehaviour;
	}
	
	void TryToReset() {
		Reset ();
	}
	
	void Reset() {
		// An empty dictionary means nothing is left to pick.
		if (gameScript.allCorrectPosition.Count == 0) {
			return;
		}
		
              // AI step 1
              if (!hand.ReadyForShow()) // is the animation over?
              {
                 // animation is still going, come back later
                  Invoke("TryToReset", 1.0f);
                  // While the hand animation is busy, a retry is scheduled through TryToReset
                  // every second.
                  return;
              }

		int[] keys = new int[gameScript.allCorrectPosition.Keys.Count];
		gameScript.allCorrectPosition.Keys.CopyTo (keys, 0);
		// The keys are copied to an array because the dictionary cannot be indexed; integer
		// Random.Range excludes the upper bound, so any key can be picked.
		key = keys[Random.Range(0, keys.Length)];
		currentItem = gameScript.allItemInstance[key];
		currentCorrectPosition = gameScript.allCorrectPosition[key];
		// This object is registered so taps and releases on the item arrive in OnTouch and
		// OnTouchRelease.
		currentItem.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		hand.ShowAnItem (currentItem.gameObject);
		itemInHand = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameEnded) {
			return ;
		}
		
		// itemReady is set in Game5Behaviour's Awake, so the first Update starts the game.
		if (gameScript.itemReady && !gameStart) {
			Reset();
			gameStart = true;
		}
		if (!gameStart) {
			return;
		}
		
		// mouseDown is set only by touching the current item; only x and y follow the pointer, and
		// z is kept.
		if (Input.GetMouseButton (0) && mouseDown) {
			Vector3 v = currentItem.transform.position;
			
			Vector3 v2 = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			
			v.x = v2.x;
			v.y = v2.y;
			currentItem.transform.position = v;
		}
	}
	
	void OnTouch(UnityInputDetectorTouch t) {
		if (gameEnded) {
			return;
		}
		
		if (t.source.name == currentItem.name) {
			// Only the first touch after the item is shown takes it from the hand.
			if (itemInHand == true) {
				itemInHand = false;
				// AI step 2 
				// hide the hand
				hand.HideHand ();

				currentItem.transform.parent = null;
				Vector3 v = currentItem.transform.position;
				v.z -= 15;
				
				currentItem.transform.position = v;
			}
			
			mouseDown = true;
		}
	}
	
	void OnTouchRelease(UnityInputDetectorTouch t) {
		if (gameEnded) {
			return;
		}
		
		mouseDown = false;
		// The test is a square with half-width range: with a correct x of 2, a drop at 4.5
		// (difference 2.5) fits, but 5.5 (difference 3.5) leaves the item where it was dropped,
		// still draggable.
		if (currentItem.transform.position.x - currentCorrectPosition.x < range &&
		    currentItem.transform.position.x - currentCorrectPosition.x > -range &&
		    currentItem.transform.position.y - currentCorrectPosition.y < range &&
		    currentItem.transform.position.y - currentCorrectPosition.y > -range) {
			currentItem.transform.position = currentCorrectPosition;
			gameScript.RemoveItem (key);
			
			// The listener is removed before Reset registers on the next item, so the old item no
			// longer sends taps.
			currentItem.GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(gameObject);
			
			if (gameScript.allItemInstance.Count != 0) {
				Reset ();
			} else {
				gameEnded = true;
				
				foreach(var item4Destory in gameScript.allObjects)
				{
					Destroy(item4Destory.gameObject);
				}
				GetComponent<AudioSource>().Play();
				transform.Find("background").GetComponent<PackedSprite>().PlayAnim(0);
				
				// effect
				transform.root.Find("effect").gameObject.GetComponent<ParticleEmitter>().emit = true;

				Destroy ((FindObjectOfType(typeof(BackButton)) as BackButton).gameObject);
				transform.root.Find("effect").gameObject.GetComponent<AudioSource>().Play();
				Invoke("ShowBook", 3.0f);
				
				
			}
			// The place sound plays on every successful drop, the last one included.
			GameObject.Find("placeSound").GetComponent<AudioSource>().Play();
		}
	}
	
	void ShowBook() {
		transform.root.Find("effect").gameObject.GetComponent<ParticleEmitter>().emit = false;
		// A static counter shared across scenes: after the first and second games the loading
		// screen leads back to main, and the third resets it to 0 and shows the book.
		RecoveryAnimationScript.playedGames ++;
		if (RecoveryAnimationScript.playedGames < 3) {
			LoadingScreenScript.nextScene = "main";
			Application.LoadLevelAdditive ("loading");
			return;
		}
		RecoveryAnimationScript.playedGames = 0;
		
		BookScript.showBook (true);
	}
}
