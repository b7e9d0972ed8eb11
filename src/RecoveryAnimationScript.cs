/*
 * Runs the recovered-animal celebration. Start instantiates the current animal's prefab under a
 * marker, turns off the sequence camera and particle emitters, and stores itself in a static
 * instance. The static show() turns off every camera in the scene, then has that instance turn on
 * its own camera and start the sequence, the cheer sound and the emitters. Touches abort to the
 * loading scene only once the object is clickable. end() runs when the sequence animation stops.
 */
using UnityEngine;

public class RecoveryAnimationScript : MonoBehaviour
{
    Transform shine;
    Transform sequence;
    bool ended = false;
    bool active = false;
    bool aborted = false;
    bool clickable = false;

	// Use this for initialization
	void Start ()
    {
        shine = transform.FindChild( "sequence/shine" );

        this.GetComponentInChildren<Camera>().enabled = false;
        sequence = transform.FindChild( "sequence" );

        // add the animal
        MiniGameAnimal animType = DataStore.GetInstance().AnimalType;
        string animTypeString = animType.ToString();
        // The resource path comes from the enum name; for example, Cat loads
        // recoveredanimation/Cat-recovered.
        GameObject animObj = (GameObject)Resources.Load( "recoveredanimation/" + animTypeString + "-recovered" );

        Transform animalParent = transform.FindChild("sequence/animalMarker");

        animObj = (GameObject) GameObject.Instantiate( animObj );
        animObj.transform.parent = animalParent;
        animObj.transform.localScale = Vector3.one;
        animObj.transform.localPosition = Vector3.zero;

        toggleEmitters( false );
        // show() reaches this object only through this static field, so Start must have run before
        // show() is called.
        instance = this;

        Debug.Log( "Recovery Start" );
	}

    void toggleEmitters( bool on )
    {
        ParticleEmitter[] parts = GetComponentsInChildren<ParticleEmitter>();
        foreach ( ParticleEmitter part in parts )
        {
            part.emit = on;
        }
    }

    public static void show()
    {
        Camera[] cams = (Camera[])GameObject.FindObjectsOfType( typeof( Camera ) );
        foreach ( Camera c in cams )
        {
            c.enabled = false;
        }

        instance.showInstance();
    }

    void OnTouch( UnityInputDetectorTouch t )
    {
        if ( clickable )
        {
            Debug.Log( "abort" );
            aborted = true;

            LoadingScreenScript.nextScene = "main";
            Application.LoadLevelAdditive( "loading" );
        }
    }

    static RecoveryAnimationScript instance = null;
    void showInstance()
    {
        active = true;
        toggleEmitters( true );

        GetComponentInChildren<Camera>().enabled = true;
        sequence.animation.Play( "recoveredanimation" );

        Debug.Log( "show " + this.GetComponentInChildren<Camera>().enabled + " " + sequence.animation.isPlaying );

        GetComponentInChildren<RecoverySequenceSoundScript>().playCheerSound();

        UnityInputDetectorBehaviour.setCamera( GetComponentInChildren<Camera>() );

        playedGames++;

        Invoke( "TurnClickableOn", 1.8f );
    }

    public static int playedGames = 0;
    void TurnClickableOn()
    {
        clickable = true;

        // On the third play, end() runs here 1.8 s after showing, before the animation finishes;
        // setting ended keeps Update from calling it again.
        if ( playedGames >= 3 )
        {
            end();
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if ( !active )
        {
            return;
        }

        if ( aborted )
        {
            return;
        }

        // Negative z rotation at 120 degrees per second, so half a second of frames turns the
        // shine by 60 degrees.
        shine.Rotate( 0, 0, -Time.deltaTime * 120 );

        if ( !sequence.animation.isPlaying && !ended )
        {
            end();
        }

	}

    void end()
    {
        toggleEmitters( false );

        // The first and second plays go back to main through the loading scene; the third resets
        // the static counter to 0 and opens the book, so the cycle repeats every three plays.
        if ( playedGames < 3 )
        {
            LoadingScreenScript.nextScene = "main";
            Application.LoadLevelAdditive( "loading" );
            ended = true;
            return;
        }

        playedGames = 0;

        BookScript.showBook(true);

        ended = true;
    }

}
