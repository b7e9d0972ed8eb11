/*
 * Moves a physics-driven bug around the mini game. While the game script's state is miniGame, each
 * frame picks a random push along one axis, gives the bug a small spin, and adds force from that
 * push plus a bounce term. Touching the object that has the flower's name plays a death animation
 * and sound once. When that animation ends, the bug is destroyed and the mini game's curious timer
 * restarts. Any other collision sets the bounce term from the contact normal.
 */
using UnityEngine;

public class BugBehaviour : MonoBehaviour {
	void Start() {
		fleeTarget = (FindObjectOfType (typeof (FlowerBehaviour)) as FlowerBehaviour).gameObject;
		currentVelocity = new Vector3 (2, 0, 0);
		reactVelocity = Vector3.zero;
		gameScript = FindObjectOfType(typeof(Game8Behaviour)) as Game8Behaviour;
		collider.enabled = false; // because the enter collision is working all the time, and end the game prematurely
		animalSounds = (FindObjectOfType (typeof(AnimalSounds)) as AnimalSounds);
	}
	
	void OnCollisionEnter(Collision c) {
		if (c.gameObject.name == fleeTarget.name) {
			// died
			if (!isDead) {
				gameObject.GetComponentInChildren<PackedSprite>().PlayAnim("chrysanthemum");
				gameObject.GetComponentInChildren<PackedSprite>().SetAnimCompleteDelegate(new SpriteBase.AnimCompleteDelegate(DestoryBateria));
				isDead = true;
				audio.PlayOneShot(dieClip);
			}
		} else {
			// The bounce term persists until the next non-flower collision; a contact normal of
			// (1, 0, 0) gives a push of (2, 0, 0).
			reactVelocity = new Vector3(c.contacts[0].normal.x * 2, c.contacts[0].normal.y * 2, 0);
		}
	}
	
	void Update() {
		// The collider disabled in Start is switched on only once the state reaches miniGame.
		if (gameScript.state != Game8Behaviour.Game8State.miniGame) {
			return;
		}
		collider.enabled = true;
		
		Wander ();
		// The force is scaled by frame time, so the push per second does not depend on frame rate.
		rigidbody.AddForce (Time.deltaTime * (currentVelocity + reactVelocity));
	}
	
	void DestoryBateria(SpriteBase spiteBase) {
		Destroy(gameObject);
		(FindObjectOfType (typeof(Game8MiniGameBehaviour)) as Game8MiniGameBehaviour).preCuriousTime = Time.time;
	}
	
	void Wander() {
		// flap the wings
		float zValue = Random.Range (1, 10) > 5? Random.Range(1f, 2f) : 0;
		
		// change direction
		// the bug only wanders left/right or up/down
		Vector3 v = Vector3.zero;
		
		// Integer Random.Range(1, 10) yields 1 to 9, so values 6 to 9 choose the x axis (4 in 9)
		// and the rest choose y.
		int dirIndex = Random.Range (1, 10) > 5? 0: 1;
		
		if (dirIndex == 0) {
			v.x = Random.Range (1, 10) > 5? 2.5f: -2.5f;
		} else {
			v.y = Random.Range (1, 10) > 5? 2.5f: -2.5f;
		}
		
		currentVelocity = v;
		
		transform.Rotate(new Vector3(0, 0, zValue) * 1f);
	}

	private const float fleeDistance = 2;
	private const float maxSpeed = 3;
	
	private Vector3 currentVelocity;
	private Vector3 reactVelocity;
	
	private GameObject fleeTarget;
	public bool isDead;
	
	private Game8Behaviour gameScript;
	private AnimalSounds animalSounds;
	public AudioClip dieClip;
	public AudioClip presentClip;

	public void MakePresentSound() {
		audio.PlayOneShot(presentClip);
	}

}
