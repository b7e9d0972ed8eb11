/*
 * Drives one bacterium that waits until the Game2Behaviour found at start reports
 * faceGameFinished, then plays presentClip at random intervals. While it is active, each frame
 * spent within 0.5 units of the gameScope object adds to a counter. On the fifth such frame it
 * plays the caught animation and scareClip. Half a second later it bursts, decrements the count on
 * the Background's CreateBacteriaScript and goes silent.
 */
using UnityEngine;

public class BacteriaScript : MonoBehaviour
{ 
    public AudioClip dieClip;
    public AudioClip scareClip;
    public AudioClip presentClip;

    private const float distance = 0.5f;

    private GameObject scope;
    private GameObject background;
    private int bacteriaCount;    
    private GameObject soundSet;

    private bool active;

    private Game2Behaviour game;

    // Use this for initialization
	void Start () {
        gameObject.GetComponent<PackedSprite>().PlayAnim(0);
        soundSet = GameObject.Find("bacteriaSoundSet");

        scope = GameObject.Find("gameScope");
        background = GameObject.Find("Background");

        game = FindObjectOfType(typeof(Game2Behaviour)) as Game2Behaviour;
	}

    private void setNextSoundTime()
    {
        // The next sound falls 3 to 8 seconds ahead; for example, Time.time 10 and a roll of 2
        // gives 15.
        nextSoundTime = Time.time + 3.0f + Random.Range(0.0f, 5.0f);
    }
	
	// Update is called once per frame
	void Update () 
    {         
        if (active)
        {
            if (bexpose && Time.time - preExposeTime > 0.5f)
            {
                Debug.Log("destroyed");
                GetComponent<PackedSprite>().PlayAnim("blast");
                background.GetComponent<CreateBacteriaScript>().count--;
                audio.PlayOneShot(dieClip);
                bexpose = false;
                bexplode = true;
                // MaxValue puts the timed sound out of reach, so a burst bacterium never plays
                // presentClip again.
                nextSoundTime = float.MaxValue;
            }
            if (Vector3.Distance(transform.position, scope.transform.position) < distance && !bexpose && !bexplode)
            {
                // The counter is not reset when the scope moves away, so any five frames in range
                // trigger capture, not only five in a row.
                if (++count >= 5)
                {  
                    GetComponent<PackedSprite>().PlayAnim("caught");     

                    audio.PlayOneShot(scareClip);
                    bexpose = true;
                    preExposeTime = Time.time;
                    count = 0;
                }
            }
        }
        if (!active)
        {
            if (game.faceGameFinished())
            {
                setNextSoundTime();
                active = true;
            }
        }
        else if (Time.time >= nextSoundTime)
        {
            setNextSoundTime();
            audio.PlayOneShot(presentClip);
        }
	}
    private bool bexpose;
    private bool bexplode;
    private float preExposeTime;
    private int count = 0;
    private float nextSoundTime;
    public void MakePresentSound()
    {
        audio.PlayOneShot(presentClip);
    }
}
