/*
 * Runs one persistent loading overlay that carries the game to LoadingScreenScript.nextScene,
 * which callers set before loading the scene that holds it. Update advances a state each frame.
 * After the intro animation it loads an "empty" scene, then the target scene. It then adds extra
 * scenes for non-main targets, plays the outro and destroys itself. Other scripts call
 * isInstanceNull to ignore input while it runs.
 */
using UnityEngine;



public class LoadingScreenScript : MonoBehaviour
{
    private enum State
    {
        IN, LOADING, LOADING_END_ANIMATION, OUT, CLEARING, DONE
    }

    public static string nextScene;
    public AudioClip closeLoadingClip;
    public AudioClip loadingClip;
    private State state;

    private static LoadingScreenScript instance;

    public static bool isInstanceNull()
    {
        bool b = true;
        if (instance != null)
        {
            b = false;
        }
        return b;
    }

    // Use this for initialization
    void Start()
    {
        // A second copy, e.g. from loading this scene again, destroys itself, so only the first
        // one drives the sequence.
        if (instance == null)
        {
            instance = this;
        }
        else {
            Destroy(gameObject);
            return;
        }

        state = State.IN;

        DontDestroyOnLoad(gameObject);

        audio.PlayOneShot(loadingClip);
        animation.Play("loadinganimation");
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case State.IN:
                // Each state waits for either its animation or Application.isLoadingLevel to
                // finish before moving on, so one step happens per completed load.
                if (!animation.isPlaying)
                {
                    state = State.CLEARING;
                    // Mini-game music starts before any loading when the target name contains
                    // miniGame.
                    if (nextScene.IndexOf("miniGame") > -1)
                    {
                        MusicScript ms = FindObjectOfType(typeof(MusicScript)) as MusicScript;
                        ms.playMiniMusic();
                    }
                    Application.LoadLevel("empty");
                }
                break;
            case State.CLEARING:
                if (!Application.isLoadingLevel)
                {
                    state = State.LOADING;
                    Application.LoadLevel(nextScene);
                }
                break;
            case State.LOADING_END_ANIMATION:
                if (!Application.isLoadingLevel)
                {
                    state = State.LOADING;
                    if (nextScene != "main")
                    {
                        Application.LoadLevelAdditive("backbutton");
                    }
                }
                break;
            case State.LOADING:
                if (!Application.isLoadingLevel)
                {
                    state = State.OUT;
                    // Scenes other than main get the recoveredanimation and backbutton scenes
                    // added on top before the outro plays.
                    if (nextScene != "main")
                    {
                        Application.LoadLevelAdditive("recoveredanimation");
                        Application.LoadLevelAdditive("backbutton");
                    }
                    animation.Play("loadinganimationout");
                }
                break;
            case State.OUT:
                if (!animation.isPlaying)
                {
                    state = State.DONE;
                    Destroy(gameObject);
                    audio.PlayOneShot(closeLoadingClip);
                }
                break;
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static, so a destroyed duplicate does not make
        // isInstanceNull report true while the real one is running.
        if (instance == this)
        {
            instance = null;
        }
    }

}
