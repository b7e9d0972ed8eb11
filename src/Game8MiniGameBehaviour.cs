/*
 * Runs the play phase for Game8Behaviour. It ends the game once no BugBehaviour children remain,
 * plays the animal's curious sound every 10 seconds and makes some of the bugs laugh every 6
 * seconds. The parent sets both timers when play begins. The bugs array and the field i are shared
 * between BugsMakeSound and the delayed MakePresentSound calls.
 */
using UnityEngine;

public class Game8MiniGameBehaviour : MonoBehaviour
{
    private int count;
    private GameObject stars;
    private Game8Behaviour game8Script;
    private float curiousIntervalTime = 10;
    private float bugLaughIntervalTime = 6;
    public float preCuriousTime;
    public float preBugLaughTime;
    private AnimalSounds animalSounds;
    
    private BugBehaviour[] bugs = new BugBehaviour[20];
    private bool startingBugsSoundDone;
    private int i;
    
    private void Start()
    {
        game8Script = transform.root.GetComponent<Game8Behaviour>();
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
    }
    
    private void Update()
    {
        if (game8Script.state == Game8Behaviour.Game8State.miniGame)
        {
            // The flower smiles and the state becomes done; Game8Behaviour runs the ending on its
            // next Update.
            if (GetComponentsInChildren<BugBehaviour>().Length == 0)
            {
                ((FlowerBehaviour)FindObjectOfType(typeof(FlowerBehaviour))).smile();
                game8Script.state = Game8Behaviour.Game8State.done;
            }
            if (Time.time - preCuriousTime > curiousIntervalTime) //curious
            {
                animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.curious);
                preCuriousTime = Time.time;
            }

            if (Time.time - preBugLaughTime > bugLaughIntervalTime) //bug laugh
            {
                i = 0;
                BugsMakeSound();
                preBugLaughTime = Time.time;
            }
            // Every bug makes its sound once, on the first frame of play.
            if(!startingBugsSoundDone)
            {
                startingBugsSoundDone = true;
                BugsMakeStartingSound();
            }
        }
    }

    private void BugsMakeStartingSound()
    {
        BugBehaviour[] bugs = GetComponentsInChildren<BugBehaviour>();
        foreach (BugBehaviour bug in bugs)
        {
            bug.MakePresentSound();
        }
    }
    
    private void BugsMakeSound()
    {
        float bugSoundInvokeTime = 0;
        bugs = GetComponentsInChildren<BugBehaviour>();
        int bugCount = GetComponentsInChildren<BugBehaviour>().Length;
        // This is bugCount / 3 rounded up: the fractional part is 0, 1/3 or 2/3, and adding 0.9
        // lifts only a non-zero part to 1, so 7 bugs give 2 + 1 = 3 and 6 bugs give 2.
        int bugBeep = (bugCount / 3) + (int)(bugCount / 3f - (bugCount / 3) + 0.9f);
        // The loop's own i shadows the field. Calls are spaced 0.3 s apart, and each delayed
        // MakePresentSound advances the field i through the refreshed bugs array, starting from 0.
        for (int i=0; i<bugBeep; )
        {
            Invoke("MakePresentSound", bugSoundInvokeTime);
            i++;
            bugSoundInvokeTime += 0.3f;
        }
    }

    private void MakePresentSound()
    {
        bugs[i++].MakePresentSound();
        Debug.Log("bug make laugh sound");
    }
}
