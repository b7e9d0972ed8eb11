/*
 * Keeps the bacteria stage idle, with scope and camera disabled, until FaceGameScript calls start.
 * Update then polls the count on Background's CreateBacteriaScript, and the first time it reaches
 * zero, endGame hides the scope model, removes the back button, starts the particle emission and
 * its sound, and records the mini game as done. Two seconds later showBook stops the emission and
 * shows the recovery animation.
 */
using UnityEngine;

public class Game2Behaviour : MonoBehaviour {

	Camera camera;

	bool bexecuted;

	GameObject stars;

	GameObject background;

	ScopeScript scope;

	PackedSprite[] starsPS = new PackedSprite[50];

	// Use this for initialization
	void Start () {
		scope = (ScopeScript)FindObjectOfType (typeof(ScopeScript));
		scope.enabled = false;
	
	
		camera = transform.FindChild ("camera").camera;
		camera.enabled = false;
	
		stars = GameObject.Find ("Stars");
		background = GameObject.Find ("Background");
	}

	public void start(){
		scope.enabled = true;
		camera.enabled = true;
	}

	public Camera getCamera(){
		return camera;
	}

	/// <summary>
	/// True only after start has been called, since Start disables the camera.
	/// </summary>
	public bool faceGameFinished(){
		return camera.enabled;
	}

	// Update is called once per frame
	void Update () {
		if (background.GetComponent<CreateBacteriaScript>().count == 0 && !bexecuted) {
			endGame();
			// The flag makes endGame run only once while the count stays at zero.
			bexecuted = true;
		}
	}
	
	void endGame(){
		GameObject.Find("scopemodel").renderer.enabled = false;
		Destroy (((BackButton)FindObjectOfType (typeof(BackButton))).gameObject);
		ParticleEmitter particle = ((ParticleEmitter)FindObjectOfType (typeof(ParticleEmitter)));
		particle.audio.Play();
		particle.emit = true;
		Invoke ("showBook", 2); 
		DataPersistence.MiniGameUpdate (DataStore.GetInstance ().lastPatientId, true);
	}
	
	void showBook(){
		DataPersistence.MiniGameUpdate (DataStore.GetInstance ().lastPatientId, true);
		ParticleEmitter particle = ((ParticleEmitter)FindObjectOfType (typeof(ParticleEmitter)));
		particle.emit = false;
		RecoveryAnimationScript.show ();
	}


}
