/*
 * Destroys each obstruction that enters this trigger, with a particle burst and a sound, and
 * finishes the game once none remain. The finish removes the wheel and the back button, bursts the
 * effect and records the result for the last patient. 2.5 seconds later, showBook stops emission
 * and shows the recovery screen.
 */
using UnityEngine;

public class MagnetGameScript : MonoBehaviour
{
    public GameObject obstructionDestructionParticles;
    public AudioClip obstructionDestructionSound;
    
    
    private ParticleEmitter effect;
    private bool ended;
    private AnimalSounds animalSounds;
    
    private void Start()
    {
        effect = transform.FindChild("effect").particleEmitter;
        effect.emit = false;
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
    }
    
    private void Update()
    {
    }
    
    private void OnTriggerEnter(Collider c)
    {
        // ended stops any further obstruction from being counted once the game has finished.
        if (ended)
            return;
        ObstructionScript pr = c.GetComponent<ObstructionScript>();
        if (pr != null)
        {
            Debug.Log("destroying");
            showObstructionDestruction(pr);
            pr.gameObject.active = false;
            Destroy(pr.gameObject);

            // Destroy is deferred to the end of the frame, but an inactive object is not found, so
            // one touched earlier in the same step is not counted; a count of 0 means it was the last.
            ObstructionScript[] prs = (ObstructionScript[])FindObjectsOfType(typeof(ObstructionScript));
            if (prs.Length == 0)
            {
                endGame();
                animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.happy);
            }
        }
    }
    
    private void showObstructionDestruction(ObstructionScript obstruction)
    {
        Instantiate(obstructionDestructionParticles, obstruction.transform.position, obstruction.transform.rotation);
        audio.PlayOneShot(obstructionDestructionSound);
    }
    
    private void endGame()
    {
        Destroy(transform.FindChild("wheel").gameObject);
        Debug.Log("end game");
        Destroy(((BackButton)FindObjectOfType(typeof(BackButton))).gameObject);
        ended = true;
        // Emit sends a single burst even though continuous emission stays off from Start.
        effect.Emit();
        effect.audio.Play();
        Invoke("showBook", 2.5f);
        // The completion is recorded at once, while the recovery screen waits for the Invoke
        // above.
        DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
    }

    private void showBook()
    {
        Debug.Log("show book");
        effect.emit = false;
        RecoveryAnimationScript.show();
    }
}
