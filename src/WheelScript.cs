/*
 * Turns a wheel and its two gears as the pointer is dragged around the wheel's screen position,
 * keeping currentAngle between -720 and 0, and lets it spring back toward 0 when released.
 * getPercentage exposes how far it is turned for MagnetScript. While it rests at 0, the animal's
 * curious sound plays every 6 seconds.
 */
using UnityEngine;

public class WheelScript : MonoBehaviour
{
    public GameObject gearSmall;
    public GameObject gearBig;
    
    private float minAngle = -720;
    private Vector3 dragStartVector;
    private float currentAngle;
    private bool dragging;

    private AnimalSounds animalSounds;
    private float preCuriousTime;
    private float curiousIntervalTime = 6;
    
    private void Start()
    {
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
    }
    
    private void Update()
    {
        float velocity = 0;
        if (dragging)
        {
            Vector3 selfPos = Camera.mainCamera.WorldToScreenPoint(transform.position);
            Vector3 mousePos = Input.mousePosition;
            Vector3 dragVector = mousePos - selfPos;
            // The angle between the last and current drag vectors is this frame's turn; a
            // non-positive cross product z makes it negative. dragStartVector then moves on, so
            // the next frame measures only new motion.
            velocity = Vector3.Angle(dragVector, dragStartVector);
            bool clockwise = Vector3.Cross(dragStartVector, dragVector).z > 0;
            dragStartVector = dragVector;
            if (clockwise)
            {
                
            }
            else
            {
                velocity = -velocity;
            }
            
        }
        else
        {
            // Once released, the wheel returns at 45 degrees per second until the clamp below
            // stops it at 0.
            velocity = Time.deltaTime * 45;
        }
        // The ratchet sound needs a turn of more than 5 degrees this frame and a wheel that is not
        // resting at 0.
        if (Mathf.Abs(velocity) > 5 && !audio.isPlaying && currentAngle != 0)
        {
            audio.Play();
        }
        currentAngle += velocity;
        currentAngle = Mathf.Min(currentAngle, 0);
        currentAngle = Mathf.Max(currentAngle, minAngle);
        
        Quaternion rotation;
        rotation = new Quaternion();
        rotation.eulerAngles = new Vector3(0, 0, currentAngle);
        transform.rotation = rotation;
        
        rotateGears(currentAngle);

        if (currentAngle == 0)
        {
            if (Time.time - preCuriousTime > curiousIntervalTime) //curious
            {
                animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.curious);
                preCuriousTime = Time.time;
            }
        }
        else
        {
            // Any turn restarts the curious timer, so the sound waits a full 6 seconds after the
            // wheel comes back to 0.
            preCuriousTime = Time.time;
        }
    }
    
    private void rotateGears(float angle)
    {
        Quaternion rotation;
        rotation = new Quaternion();
        rotation.eulerAngles = new Vector3(0, 0, angle);
        gearSmall.transform.rotation = rotation;
        gearBig.transform.rotation = rotation;
    }
    
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        Vector3 selfPos = Camera.mainCamera.WorldToScreenPoint(transform.position);
        Vector3 mousePos = Input.mousePosition;
        dragStartVector = mousePos - selfPos;
        dragging = true;
    }
    
    private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        
        dragging = false;
    }
    
    public float getPercentage()
    {
        //the lower the number(negative), the *higher* things are.
        //dividing by the minAngle because it's negative we are dividing, and the results are
        //always 0 <= n <= 1, because the mins and max are negatives...
        return currentAngle / minAngle;//because theyre both neg
    }
}
