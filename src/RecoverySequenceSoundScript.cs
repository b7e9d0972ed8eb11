/*
 * Plays the start, stamp and cheer clips as one-shots on this object's AudioSource;
 * RecoveryAnimationScript calls playCheerSound when its sequence is shown.
 */
using UnityEngine;

public class RecoverySequenceSoundScript : MonoBehaviour
{
    public AudioClip soundStart;
    public AudioClip soundStamp;
    public AudioClip soundCheer;
    public AudioClip soundFirstCheer;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void playStartSound()
    {
        // PlayOneShot lets clips overlap without replacing the source's assigned clip.
        audio.PlayOneShot( soundStart );
        Debug.Log( "startSound" );
    }

    public void playStampSound()
    {
        audio.PlayOneShot( soundStamp );
    }

    public void playCheerSound()
    {
        audio.PlayOneShot( soundCheer );
    }
}
