/*
 * Runs a mouth-cleaning mini game as a state machine: Update dispatches on state to one handler
 * per phase. Start builds the animal's face, puts a random bug on every BoxCollider under it, then
 * moves to getTheFloss. The hand offers a toothpick, and OnTouch on it switches to cleaning.
 * Dragging its detectPoint onto a collider centre flies that bug out. With no bugs left, a
 * toothbrush is offered; once touched, brushing lays foam until a count or coverage limit is
 * reached. When the foam animations finish, sparks play, progress is saved and the recovery screen
 * follows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game11Behaviour : MonoBehaviour {
    private const string flossName = "floss";
    private const string brushName = "toothBrush";
    private const string toothPickName = "toothPick";
    public MiniGameAnimal animal;
    public GameObject mouth;

    private GameObject hand;

    /// <summary>
    /// Handlers only move forward through these values; start is left at the end of Start unless
    /// StartClean is called first.
    /// </summary>
    private enum Game11State
    {
        start,
        getTheFloss,
        cleaning,
        getToothBrush,
        brushing,
        end,
    };

    private Game11State state;

    /// <summary>
    /// allPos and bugs are filled in the same loop and are always removed at the same index, so
    /// bugs[i] sits on allPos[i].
    /// </summary>
    private List<BoxCollider> allPos;
    private List<GameObject> bugs;
    private List<GameObject> foams;
    private List<GameObject> allSparks;

    private bool brushEnough;
    private Vector3 lastMousePos;

    private bool flossShown;

    private GameObject floss;

    private bool brushShown;
    private bool stickerBookShown;

    private GameObject brush;
    private GameObject toothPick;

    private Quaternion toothpickOriginal;

    private Bounds bubbleBounds;

    private GameObject brushDetector;

    private AnimalSounds animalSounds;

    //sound
    private float preBugsPresentSoundTime;
    public AudioClip bacteriaBurstClip1;
    public AudioClip bacteriaBurstClip2;
    public AudioClip bacteriaBurstClip3;
    public AudioClip bacteriaPresentClip;
    Transform detectPoint;
    private float bugsPresentSountIntervalTime = 6.0f;
    AudioClip[] burstClips = new AudioClip[3];
    bool isCallStartPresentSound = false;

    /// <summary>
    /// Brushing coverage written by IsValidPosForNewBubble; it is static, so Start resets it for
    /// each new run.
    /// </summary>
    static float percentage = 0;

    // Use this for initialization
    void Start()
    {
        percentage = 0.0F;

        brushEnough = false;
        stickerBookShown = false;

        lastMousePos = Vector3.zero;

        brushShown = false;

        animal = DataStore.GetInstance().AnimalType;
        state = Game11State.start;
        // The face prefab path is built from the enum name of the animal, for example a value
        // named Cat loads miniGame11/facePrefab/CatFacePrefab.
        mouth = (GameObject)Resources.Load("miniGame11/facePrefab/" + System.Enum.GetName(typeof(MiniGameAnimal), animal) + "FacePrefab");
        mouth = (GameObject)Instantiate(mouth);
        mouth.transform.parent = this.transform;
        mouth.transform.position = new Vector3(0f, 0f, -1f);

        bubbleBounds = mouth.transform.Find("bound").GetComponent<BoxCollider>().bounds;

        allPos = new List<BoxCollider>();
        allPos.AddRange(mouth.GetComponentsInChildren<BoxCollider>());

        bugs = new List<GameObject>();
        for (int i = 0; i < allPos.Count; ++i)
        {
            // The integer overload of Random.Range excludes the upper bound, so one of Bug1Prefab
            // to Bug10Prefab is picked.
            int id = Random.Range(1, 11);
            GameObject instance = (GameObject)Resources.Load("miniGame11/bugPrefab/Bug" + id + "Prefab");
            instance = (GameObject)Instantiate(instance);
            instance.transform.parent = mouth.transform;
            Vector3 pos = allPos[i].transform.position + allPos[i].center;
            // Lowering z places the bug just in front of its tooth on the camera side.
            pos.z = pos.z - 0.01f;
            instance.transform.position = pos;

            bugs.Add(instance);
        }

        state = Game11State.getTheFloss;
        flossShown = false;

        hand = base.transform.Find("hand").gameObject;
        
        animalSounds = GetComponent<AnimalSounds>();
        
        burstClips[0] = bacteriaBurstClip1;
        burstClips[1] = bacteriaBurstClip2;
        burstClips[2] = bacteriaBurstClip3;
        
        preBugsPresentSoundTime = Time.time;
    }


    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case Game11State.start:
                break;
            case Game11State.getTheFloss:
                GetFlossUpdate();
                break;
            case Game11State.cleaning:
                CleanUpdate();
                break;
            case Game11State.getToothBrush:
                GetToothBrushUpdate();
                break;
            case Game11State.brushing:
                BrushUpdate();
                break;
            case Game11State.end:
                EndUpdate();
                break;
        }
    }

    void EndUpdate()
    {
        // The end phase waits until no foam sprite is still animating, which gives the foam
        // animations started in BrushUpdate time to finish.
        bool endCondition = true;
        foreach (GameObject foam in foams)
        {
            if (foam.GetComponent<PackedSprite>().IsAnimating())
            {
                endCondition = false;
                break;
            }
        }

        // stickerBookShown makes this block run once, even though EndUpdate keeps being called
        // every frame.
        if (endCondition && !stickerBookShown)
        {
            Destroy(((BackButton)FindObjectOfType(typeof(BackButton))).gameObject);
            GenerateSparks();
            foreach (GameObject foam in foams)
            {
                Destroy(foam);
            }
            foams.Clear();

            DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);    			 	

            stickerBookShown = true;

            Invoke("ShowBook", 3f);
        }
    }

    private void ShowBook()
    {
        RecoveryAnimationScript.show();
    }

    private Vector3 GetARandomPositionWithinMouth()
    {
        // Random point inside the mouth's bound box in x and y, drawn 0.1 nearer the camera so
        // sparks show over the face.
        return new Vector3(bubbleBounds.center.x + Random.Range(-bubbleBounds.size.x / 2, bubbleBounds.size.x / 2)
        , bubbleBounds.center.y + Random.Range(-bubbleBounds.size.y / 2, bubbleBounds.size.y / 2)
        , bubbleBounds.center.z - 0.1f);
    }

    private void GenerateSparks()
    {
        // Ten sparks at random delays of up to 0.75 s make a staggered burst rather than one frame
        // of sparks.
        for (int i = 0; i < 10; i++)
        {
            Invoke("StartStarNow", Random.Range(0f, 0.75f));
        }
    }

    private void StartStarNow()
    {
        GameObject instance = (GameObject)Instantiate(Resources.Load("Spark"));
        instance.transform.position = GetARandomPositionWithinMouth();
    }

    private void OnTouch(UnityInputDetectorTouch t)
    {
        if (t.source.name == flossName && state == Game11State.getTheFloss)
        {
            floss = t.source.gameObject;
            // The world position is captured before the toothpick is taken from the hand and
            // written back after, so it stays where it was touched.
            Vector3 currentPosition = new Vector3(floss.transform.position.x, floss.transform.position.y, floss.transform.position.z);
     
            hand.GetComponent<HandAnimationBehaviour>().HideHand();
           
            floss.transform.parent = null;
            floss.GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(this.gameObject);
            floss.transform.position = currentPosition;
            // Restores the rotation recorded when the toothpick was created, undoing any turn the
            // hand gave it.
            floss.transform.rotation = toothpickOriginal;

            state = Game11State.cleaning;
            detectPoint = floss.transform.Find("detectPoint");
            
            // Restarts the 6 s bug-sound timer so the first repeat comes a full interval after
            // pickup.
            preBugsPresentSoundTime = Time.time;
        }
        else if (t.source.name == brushName && state == Game11State.getToothBrush)
        {
            brush = t.source.gameObject;
            hand.GetComponent<HandAnimationBehaviour>().HideHand();
           
            brush.transform.parent = null;
            brush.GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(this.gameObject);

            state = Game11State.brushing;
        }
    }

    private void GetToothBrushUpdate()
    {
        // Waits for the hand to be ready, then builds and offers the brush once; brushShown stops
        // later frames from doing it again.
        if (!brushShown && hand.GetComponent<HandAnimationBehaviour>().ReadyForShow())
        {
            brush = (GameObject)Resources.Load("miniGame11/ToothBrushPrefab");
            brush = (GameObject)Instantiate(brush);
            brush.name = brushName;
            brushDetector = brush.transform.Find("detector").gameObject;

            hand.GetComponent<HandAnimationBehaviour>().ShowAnItem(brush);

            brushShown = true;

            brush.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
        }
    }

    private void GetFlossUpdate()
    {
        if (!flossShown)
        {
            floss = (GameObject)Resources.Load("miniGame11/ToothPickPrefab");
            floss = (GameObject)Instantiate(floss);
            floss.name = flossName;

            // Kept for OnTouch, which resets the toothpick to this rotation after it leaves the
            // hand.
            toothpickOriginal = floss.transform.rotation;

            hand.GetComponent<HandAnimationBehaviour>().ShowAnItem(floss);

            flossShown = true;

            floss.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);

            Vector3 scale = mouth.transform.localScale;

            Camera mainCamera = null;
            foreach (Camera c in Camera.allCameras)
            {
                if (c.name == "Main Camera")
                {
                    mainCamera = c;
                    break;
                }
            }
            if (mainCamera != null)
            {
                // orthographicSize times aspect times 2 is the camera's visible world width, so
                // this stretches the mouth horizontally to fill the screen. For example, size 5
                // and aspect 1.5 give 15 units; a 10 unit wide mouth at scale 1 becomes 1.5.
                scale.x = scale.x * mainCamera.orthographicSize * mainCamera.aspect * 2f / mouth.renderer.bounds.size.x;
                mouth.transform.localScale = scale;
                // The bound is read again because the scale change moved it; the bugs and
                // colliders are children and scale with the mouth.
                bubbleBounds = mouth.transform.Find("bound").GetComponent<BoxCollider>().bounds;
            }
        }
        if (Time.time - preBugsPresentSoundTime > bugsPresentSountIntervalTime)
        {
            BugsMakeSound();
            preBugsPresentSoundTime = Time.time;
        }

        // Queued once: a burst of bug sounds starts 0.8 s after the first frame of this phase, and
        // the interval timer restarts with it.
        if (!isCallStartPresentSound)
        {
            Invoke("StartPresentSound", 0.8f);
            isCallStartPresentSound = true;

            preBugsPresentSoundTime = Time.time;
        }
    }

    private bool IsValidPosForNewBubble(Vector3 pos, ref float per)
    {
        // Outside the bound returns false at once. Inside with no foam yet returns true without
        // touching per, so the first foam leaves coverage unchanged.
        if (Mathf.Abs(bubbleBounds.center.x - pos.x) < bubbleBounds.size.x / 2
            && Mathf.Abs(bubbleBounds.center.y - pos.y) < bubbleBounds.size.y / 2)
        {
            if (foams.Count == 0)
            {
                return true;
            }
        }
        else
        {
            return false;
        }

        bool distanceEnough = true;
        int index = 0;
        foreach (GameObject foam in foams)
        {
            // A new foam must be more than 0.12 units from every existing foam in x and y; one
            // closer foam rejects the point.
            if (Vector2.Distance(new Vector2(foam.transform.position.x, foam.transform.position.y), new Vector2(pos.x, pos.y)) > 0.12f)
            {
                index++;
                continue;
            }
            distanceEnough = false;
            break;
        }
        if (distanceEnough == false)
        {
            return distanceEnough;
        }

        // Coverage counts the foam about to be added at 0.09 area each. For example, a 1 by 1
        // bound with 27 foams gives 28 times 0.09 = 2.52, which passes the 2.5 limit.
        per = (foams.Count + 1) * 0.09f / (bubbleBounds.size.x * bubbleBounds.size.y);
        return distanceEnough;
    }
    private void BrushUpdate()
    {
        // Checked before drawing, so the limit reached by the last foam ends the phase on the next
        // frame.
        if(foams.Count > 30 || percentage > 2.5f)
        {
            state = Game11State.end;             
        	animalSounds.playSound(animal, AnimalSounds.AnimalSound.happy);
            mouth.GetComponent<PackedSprite>().PlayAnim(0);
            foreach (GameObject foam in foams)
            {
                foam.GetComponent<PackedSprite>().PlayAnim(1);
            }
            GameObject.Find("sparkSound").audio.Play();
            Destroy(brush);
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // Vector3.zero marks that no drag sample exists yet; it is set on the first
                // pressed frame and cleared on release.
                if (lastMousePos == Vector3.zero)
                {
                    lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                }
                Vector3 currentMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                brush.transform.position = new Vector3(currentMousePos.x, currentMousePos.y, -1.6f);

                // Foam is only tried after the pointer moves more than 0.1 units from the last
                // sample, so a held still brush adds nothing.
                if (Vector3.Distance(lastMousePos, currentMousePos) > 0.1f)
                {
                    lastMousePos = currentMousePos;
                    
                    if (IsValidPosForNewBubble(brushDetector.transform.position, ref percentage))
                    {
                        GameObject foam = (GameObject)Resources.Load("miniGame11/Foam");
                        foam = (GameObject)Instantiate(foam);
                        Vector3 pos = brushDetector.transform.position;
                        pos.z = -1.5f;
                        foam.transform.position = pos;
                        foams.Add(foam);
                        if (!audio.isPlaying)
                        {
                            audio.Play();
                        }
                    }
                }
            }
            else
            {
                lastMousePos = Vector3.zero;
            }
        }
    }

    private Vector3[] GetOutPath(Vector3 original)
    {
        Vector3[] path = new Vector3[4];
        Vector3 size = mouth.renderer.bounds.size;

        // Bugs left of centre fly left. ySmaller is true for y of 0 or more, which sends those
        // bugs upward and the rest downward.
        bool xSmaller = original.x < 0 ? true : false;

        bool ySmaller = original.y < 0 ? false : true;

        path[0] = original;
        for (int i = 1; i < path.Length - 1; ++i)
        {
            // The two middle points use absolute coordinates scaled by the mouth size, which
            // assumes the mouth is centred near the origin. For x with size 4, point 1 lies
            // between 0.25 and 2 and point 2 between 0.5 and 3, mirrored for the other side.
            path[i].x = xSmaller ? Random.Range(-i * 0.25f * size.x / path.Length, -(i + 1) * size.x / path.Length) : Random.Range(i * 0.25f * size.x / path.Length, (i + 1) * size.x / path.Length);
            path[i].y = ySmaller ? Random.Range(i * 0.25f * size.y / path.Length, (i + 1) * size.y / path.Length) : Random.Range(-i * 0.25f * size.y / path.Length, -(i + 1) * size.y / path.Length);
            path[i].z = original.z;
        }

        // The last point lies 10 percent beyond the mouth's half size in the chosen corner
        // direction, so the bug leaves the face.
        path[path.Length - 1] = new Vector3((xSmaller ? -1 : 1) * size.x / 2 * 1.1f, (ySmaller ? 1 : -1) * size.y / 2 * 1.1f, original.z);
        return path;
    }

    private void CleanUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = -2f;
            floss.transform.position = mousePos;

            // Hits are tested at the toothpick's detectPoint child, not at the pointer itself.
            mousePos = detectPoint.position;
            for (int i = 0; i < allPos.Count; ++i)
            {
                // A hit needs the tip within 0.05 units of a collider centre on both x and y.
                if (Mathf.Abs(mousePos.x - (allPos[i].transform.position.x + allPos[i].center.x)) < 0.05f
                    && Mathf.Abs(mousePos.y - (allPos[i].transform.position.y + allPos[i].center.y)) < 0.05f)
                {
                    iTween.MoveTo(bugs[i], iTween.Hash("path", GetOutPath(bugs[i].transform.position), "time", 1,"easetype", iTween.EaseType.linear));
                    
                    bugs[i].GetComponent<PackedSprite>().StopAnim();
                    // Removing both lists at i keeps them aligned; the break ends the loop because
                    // indices shift after removal, so at most one bug goes per frame.
                    bugs.RemoveAt(i);
                    allPos.RemoveAt(i);

                    audio.PlayOneShot(burstClips[Random.Range(0, 3)]);
                    break;
                }
            }
        }

        // Runs even without input; the brush phase starts with an empty foam list.
        if (allPos.Count == 0)
        {
            Destroy(floss);
            state = Game11State.getToothBrush;
            foams = new List<GameObject>();
        }
        
        if (Time.time - preBugsPresentSoundTime > bugsPresentSountIntervalTime)
        {
            BugsMakeSound();
            preBugsPresentSoundTime = Time.time;
        }
    }
    public void StartClean()
    {
        // Only acts in the start state; it does nothing in any other state.
        if (state == Game11State.start)
        {
            state = Game11State.cleaning;
        }
    }
    private void BugsMakeSound()
    {
        float time = 0;
        int count = bugs.Count;
        // This is count divided by 4, rounded up: the added term is 0 for a multiple of 4 and 1
        // otherwise. For example, 5 bugs give 1 + (int)(0.25 + 0.9) = 2 sounds, and 0 bugs give
        // none.
        int soundNum = count / 4 + (int)((float)count / 4 - count / 4 + 0.9f);

        for (int i = 0; i < soundNum; i++)
        {
            Invoke("MakePresentSound", time);
            time += 0.3f;
        }
    }
    private void MakePresentSound()
    {
        audio.PlayOneShot(bacteriaPresentClip);
    }
    private void StartPresentSound()
    {
        // Five sounds, 0.05 s apart, starting 0.5 s after this call.
        float callTime = 0.5f;
        for (int i = 0; i < 5; i++)
        {
            Invoke("MakePresentSound", callTime);
            callTime = callTime + 0.05f;
        }
    }
}
