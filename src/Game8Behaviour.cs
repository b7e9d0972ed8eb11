/*
 * Runs one minigame through an x-ray intro, the play phase and a finishing sequence, using the
 * Game8State field, which other scripts read and write. Update waits for the x-ray to finish, then
 * hands over to play. The child script sets done, and the next Update runs EndMiniGame8 once,
 * because that method moves the state on to booksequence.
 */
using UnityEngine;

public class Game8Behaviour : MonoBehaviour 
{
	private XRayScript xray;
	
	public enum Game8State
	{
		xray,
		miniGame,
		done,
        booksequence
	}
	
	public Game8State state;
    private GameObject animal;
    private AnimalSounds animalSounds;
    
	// Use this for initialization
	void Start () 
	{
		state = Game8State.xray;
		xray = transform.Find("xrayanimation").GetComponent<XRayScript>();
		xray.play();
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(state) 
		{
		case Game8State.xray:
			if(!xray.isPlaying())
			{
				state = Game8State.miniGame;
                // Resetting both timers here makes the child's first curious sound and bug laugh
                // wait a full interval from the start of play.
                GetComponentInChildren<Game8MiniGameBehaviour>().preCuriousTime = Time.time;
                GetComponentInChildren<Game8MiniGameBehaviour>().preBugLaughTime = Time.time;
			}
			break;
		case Game8State.miniGame:
			break;
		case Game8State.done:
			EndMiniGame8();
			break;
		default:
			break;
		}
	}

    private void EndMiniGame8()
    {
        state = Game8State.booksequence;
        Debug.Log("game done");
        GameObject effect = GameObject.Find("effect");
        effect.particleEmitter.emit = true;
        Destroy(((BackButton)FindObjectOfType(typeof(BackButton))).gameObject);
        effect.audio.Play();
        DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
        // After two seconds, showBook stops the particles and shows the recovery screen.
        Invoke("showBook", 2);
        animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.happy);
    }

    private void showBook()
    {
        GameObject effect = GameObject.Find("effect");
        effect.particleEmitter.emit = false;
        RecoveryAnimationScript.show();
    }
}
