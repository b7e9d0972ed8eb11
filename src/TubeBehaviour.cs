/*
 * Lets the player drag an eyedrop tube over two eyes while the Game10Behaviour on this object is
 * in Curing. Update turns held-button frames into down, drag and up steps, tracked by bmouseDown.
 * The first press on the tube takes it from the hand. A press that lands in its collider starts a
 * drag and puts one drop on any eye under the tube. While dragging, drops fall every 1.5 s on the
 * eye below. Each EyeBehaviour1 counts its drops, reacting at 1 and 3. When both eyes reach 3,
 * recovery plays, progress is saved and the recovery screen is shown after 2 s.
 */
using UnityEngine;

public class TubeBehaviour : MonoBehaviour
{
    private bool bmouseDown = false; 
    public GameObject eyedropPrefab;  
    
    GameObject eyeLeft;
    GameObject eyeRight;
    
    BoxCollider eyeLeftBoxCollider;
    BoxCollider eyeRightBoxCollider;
    
    GameObject eyedrop; 

    /// <summary>
    /// True while the tube is not over that eye, so entering the eye can restart the drop timer.
    /// </summary>
    private bool eyeLeftFlag = true;
    private bool eyeRightFlag = true;
    /// <summary>
    /// Stays true until the first press on the tube takes it out of the hand.
    /// </summary>
    private bool hideOnClick = true;
    /// <summary>
    /// The eyes are looked up on the first Update; that frame ignores input.
    /// </summary>
    private bool inited = false;

    AnimalSounds animalSounds;
    Game10Behaviour game10Behaviour;
    AudioSource audioSource;

    RaycastHit rh = new RaycastHit();

    private Vector3 screenPoint;
    private Vector3 offset;
    bool eyeLeftResetFlag;
    bool eyeRightResetFlag;
    private float eyedropPreTime;

    GameObject tube;

    void Start()
    {
        ((HandAnimationBehaviour)FindObjectOfType(typeof(HandAnimationBehaviour))).ShowAnItem(this.gameObject);
        animalSounds = (AnimalSounds) FindObjectOfType(typeof(AnimalSounds));
        game10Behaviour = (Game10Behaviour)FindObjectOfType(typeof(Game10Behaviour));
        audioSource = this.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!inited)
        {
            eyeLeft = GameObject.Find("EyeLeft");
            eyeLeftBoxCollider = eyeLeft.GetComponent<BoxCollider>();
            eyeRight = GameObject.Find("EyeRight");
            eyeRightBoxCollider = eyeRight.GetComponent<BoxCollider>();
            inited = true;
            return;
        }

        // Input is handled only while this object's Game10Behaviour is in Curing;
        // AnimationRecovery switches it to Shine, which stops all further handling.
        if (this.GetComponent<Game10Behaviour>().state == Game10Behaviour.Game10State.Curing)
        {
            if (Input.GetMouseButton(0) && !bmouseDown)
            {
                MyMouseDown();
            }
            else if (Input.GetMouseButton(0) && bmouseDown)
            {
                MyMouseDrag();
            }
            else if (!Input.GetMouseButton(0) && bmouseDown)
            {
                MyMouseUp();
            }
        }
    }

    private void MyMouseDown()
    {
        #region check and pick collider

        if (hideOnClick)
        {
            Bounds spBounds = this.renderer.bounds;
            Vector3 wpoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Treats the transform position as the lower left corner of the sprite's rendered box.
            // A press outside it returns with bmouseDown still false, so the check repeats each
            // frame while the button is held.
            if (this.transform.position.x < wpoint.x && this.transform.position.x + spBounds.size.x > wpoint.x)
            {
                if (this.transform.position.y < wpoint.y && this.transform.position.y + spBounds.size.y > wpoint.y)
                {
                    Debug.Log("clickhide");
                    hideOnClick = false;
                    ((HandAnimationBehaviour)FindObjectOfType(typeof(HandAnimationBehaviour))).HideHand();
                    this.transform.parent = null;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        // The tube's screen depth is kept so that pointer positions convert to world points at the
        // tube's own depth.
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);

        Bounds gobBounds = gameObject.GetComponent<BoxCollider>().bounds;
        bool bClickIntoTube = gobBounds.Contains(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)));

        if (bClickIntoTube)
        {
            // Keeps the grab point under the pointer, so dragging does not snap the tube's origin
            // to the pointer.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            bmouseDown = true;
            ClickTube(eyeLeft, eyeLeftBoxCollider);
            ClickTube(eyeRight, eyeRightBoxCollider);
            if (eyeLeft.GetComponent<EyeBehaviour1>().eyedropsCount >= 3 && eyeRight.GetComponent<EyeBehaviour1>().eyedropsCount >= 3)
            {
                AnimationRecovery();
            }
        }

        #endregion
    }

    private void ClickTube(GameObject eye, BoxCollider eyeBoxCollider)
    {
        // The ray goes through the tube's own screen position, not the pointer, so a drop lands on
        // the eye under the tube.
        Ray r = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));

        RaycastHit rh;
        rh = new RaycastHit();
        float rayDistance = 100.0f;
        if (eyeBoxCollider.Raycast(r, out rh, rayDistance))
        {
            // The drop is created 0.15 units below the tube.
            GameObject eyedrop = (GameObject)Instantiate(eyedropPrefab, new Vector3(transform.position.x, transform.position.y - 0.15f, transform.position.z), Quaternion.identity);

            eyedrop.GetComponent<PackedSprite>().PlayAnim(0);
            this.GetComponent<PackedSprite>().PlayAnim(0);
            eye.GetComponent<EyeBehaviour1>().eyedropsCount++;
            eyedropPreTime = Time.time;

            if (eye.GetComponent<EyeBehaviour1>().eyedropsCount == 0)
            {
                eye.GetComponent<PackedSprite>().RevertToStatic();
            }
            else if (eye.GetComponent<EyeBehaviour1>().eyedropsCount == 1)
            {
                eye.GetComponent<PackedSprite>().PlayAnim(0);
                animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.satisfied);
                game10Behaviour.precuriousTime = Time.time;
            }
            else if (eye.GetComponent<EyeBehaviour1>().eyedropsCount == 3)
            {
                // At three drops the eye plays its healed animation and the matching tear object
                // is removed; counts of 2 or more than 3 only play the drop sound.
                eye.GetComponent<PackedSprite>().PlayAnim(1);
                animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.satisfied);
                game10Behaviour.precuriousTime = Time.time;
                Destroy(eye.name == "EyeLeft" ? GameObject.Find("tearleft") : GameObject.Find("tearright"));
            }
            audioSource.Play();
        }
    }

    private void HoldTube(GameObject eye, BoxCollider eyeBoxCollider, ref bool eyeFlag, ref bool eyeResetFlag, Ray r, RaycastHit rh)
    {
        float rayDistance = 100.0f;
        if (eyeBoxCollider.Raycast(r, out rh, rayDistance))
        {
            // On entering an eye, the timer restarts, so the first held drop comes 1.5 s later;
            // ClickTube already gave the immediate drop on press. eyedropPreTime is shared by both
            // eyes.
            if (eyeFlag)
            {
                eyeFlag = false;
                eyeResetFlag = true;
                eyedropPreTime = Time.time;
            }
            if (Time.time - eyedropPreTime > 1.5f)
            {
                eyedropPreTime = Time.time;
                GameObject eyedrop = (GameObject)Instantiate(eyedropPrefab, new Vector3(transform.position.x, transform.position.y - 0.15f, transform.position.z), Quaternion.identity);

                eyedrop.GetComponent<PackedSprite>().PlayAnim(0);
                this.GetComponent<PackedSprite>().PlayAnim(0);
                eye.GetComponent<EyeBehaviour1>().eyedropsCount++;
                if (eye.GetComponent<EyeBehaviour1>().eyedropsCount == 1)
                {
                    eye.GetComponent<PackedSprite>().PlayAnim(0);
                    animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.satisfied);
                    game10Behaviour.precuriousTime = Time.time;
                }
                else if (eye.GetComponent<EyeBehaviour1>().eyedropsCount == 3)
                {
                    if (eye == eyeRight)
                    {
                        Destroy(GameObject.Find("tearright"));
                    }
                    else
                    {
                        Destroy(GameObject.Find("tearleft"));
                    }

                    eye.GetComponent<PackedSprite>().PlayAnim(1);
                    animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.satisfied);
                    game10Behaviour.precuriousTime = Time.time;
                }

                audioSource.Play();
            }
        }
        else if (eyeResetFlag)
        {
            // Leaving the eye rearms eyeFlag so the next entry restarts the timer.
            eyeResetFlag = false;
            eyeFlag = true;
        }
    }

    private void MyMouseDrag()
    {
        Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Vector3 curPosition = curScreenPoint + offset;
        transform.position = curPosition;

        // Both eyes are tested with the same ray through the tube's new position.
        Ray r = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));

        HoldTube(eyeLeft, eyeLeftBoxCollider, ref eyeLeftFlag, ref eyeLeftResetFlag, r, rh);
        HoldTube(eyeRight, eyeRightBoxCollider, ref eyeRightFlag, ref eyeRightResetFlag, r, rh);
        if (eyeLeft.GetComponent<EyeBehaviour1>().eyedropsCount >= 3 && eyeRight.GetComponent<EyeBehaviour1>().eyedropsCount >= 3)
        {
            AnimationRecovery();
        }
    }
    private void MyMouseUp()
    {
        // Only ends the drag; drop counts and eye flags are kept for the next press.
        bmouseDown = false;
    }

    private void AnimationRecovery()
    {
        Game10Behaviour game10 = (Game10Behaviour)FindObjectOfType(typeof(Game10Behaviour));
        game10.playRecoveredAnimation();
        // Leaving Curing here keeps Update from calling the drag code, which would otherwise start
        // recovery again each frame.
        this.GetComponent<Game10Behaviour>().state = Game10Behaviour.Game10State.Shine;
        GameObject effectGo = GameObject.Find("effect");
        effectGo.particleEmitter.emit = true;
        Destroy(((BackButton)FindObjectOfType(typeof(BackButton))).gameObject);
        effectGo.audio.Play();

        // Invoke names the method; showBook stops the particle effect two seconds later and then
        // shows the recovery screen.
        Invoke("showBook", 2);
        DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
        animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.happy);
    }

    private void showBook()
    {
        GameObject effectGo = GameObject.Find("effect");
        effectGo.particleEmitter.emit = false;
        RecoveryAnimationScript.show();
    }
}
