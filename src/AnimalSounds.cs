/*
 * Plays an animal voice clip loaded from Resources at "sounds/voice/<animal> <type>", stopping the
 * attached AudioSource before starting the new clip as a one-shot.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AnimalSounds : MonoBehaviour {

	public enum AnimalSound {happy, moaning, curious, satisfied, hurt};


	// Use this for initialization
	void Start () {
		audio.playOnAwake = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playSound(MiniGameAnimal animal, AnimalSound type) {
		Debug.Log("playing sounds/voice/" + animal.ToString() + " " + type.ToString());

		AudioClip sound = Resources.Load("sounds/voice/" + animal.ToString() + " " + type.ToString()) as AudioClip;

		audio.Stop();
		audio.PlayOneShot(sound);
	}
}
