/*
 * Sets up and sequences the bandage-and-pump scene. Awake spawns the chosen animal's head, lines
 * it up with scene markers, hides the pump and enters showHand. Update then dispatches on
 * Game9State: showHand offers the onHandPump item through the hand animation, moving lets the
 * player drag it to the wrist, and press brings the pump back and tracks Game9Behaviour's angle to
 * choose the bandage frame. OnTouch and OnTouchReleaseAnywhere come from the
 * UnityInputDetectorBehaviour added to onHandPump and toggle bandageTouched, which gates the drag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game9Initialization : MonoBehaviour
{
    public GameObject pumpPrefab;
    public MiniGameAnimal miniGameAnimal;
    
    public enum Game9State
    {
        start,
        showHand,
        moving, 
        press,
        done
    };
    
    public Game9State state;
    
    private GameObject animal ;
    private Game9Behaviour game9;
    private Vector3 pumpPos;
    private Vector3 bandagePos;
    private bool bandageTouched;
    private GameObject bandageOnWrist;
    private GameObject bandage;
    private Dictionary<MiniGameAnimal,GameObject> animalFaces = new Dictionary<MiniGameAnimal, GameObject>();
    
    // Use this for initialization
    void Awake()
    {
        game9 = null;
        bandageOnWrist = null;
        bandage = null;
        state = Game9State.start;
        bandageTouched = false;

        miniGameAnimal = DataStore.GetInstance().AnimalType;
        string animalName = miniGameAnimal.ToString();
        // The resource path is built from the enum name, so each MiniGameAnimal value needs a
        // matching head prefab under heads.
        GameObject animalPrefab = (GameObject)Resources.Load("heads/Head-" + animalName + " Prefab");

        Vector3 objPosition = GameObject.Find("animalPoint").transform.position;
        animal = Instantiate(animalPrefab, objPosition, Quaternion.identity) as GameObject;
        
        // Scales the head so its rendered width becomes 7.8 world units; a head 3.9 wide is
        // doubled.
        animal.transform.localScale *= 7.8f / animal.transform.renderer.bounds.size.x;
        
        Transform markerT = GameObject.Find("animalMarker").transform;
        animal.transform.position = markerT.position;
        
        Vector3 v = GameObject.Find("bottomMarker").transform.position - markerT.position;
        if (DataStore.GetInstance().AnimalType == MiniGameAnimal.Sheep)
        {
            v.y -= 0.7f;
        }
        // Subtracting the marker-to-bottom offset places the head at 2 × animalMarker −
        // bottomMarker; the Sheep adjustment leaves it 0.7 higher.
        animal.transform.position -= v;
        
        AnimationScript anim = animal.GetComponent<AnimationScript>();
        anim.showNormalEyes();
        anim.showArms();
        anim.AnimationDefault();
        anim.showArmPatch();

        objPosition = GameObject.Find("WristInterface").transform.position;
        bandagePos = objPosition;

        GameObject obj = GameObject.Find("pump");
        objPosition.z = obj.transform.position.z;
        obj.transform.position = objPosition;
        objPosition.x -= 0.2f;
        pumpPos = objPosition;
        // The pump is parked far off-screen at (100, 100, 100) until the press state; pumpPos, 0.2
        // left of the wrist, is where it returns.
        obj.transform.position = new Vector3(100, 100, 100);

        anim.setArmsDepth(GameObject.Find("blanket").transform.position.z - 0.1f);
        
        state = Game9State.showHand;
    }
    
    public void OnTouch(UnityInputDetectorTouch t)
    {
        if (t.source.name == "onHandPump" && state == Game9State.showHand)
        {
            state = Game9State.moving;
            t.source.transform.parent = null;
            // The point marker goes at z 0.5, then bandagePos switches to z 0.4, the depth at
            // which the dragged item is held.
            bandagePos.z = 0.5f;
            GameObject.Find("point").transform.position = bandagePos;
            bandagePos.z = 0.4f;
            bandageTouched = true;
            transform.root.Find("hand").GetComponent<HandAnimationBehaviour>().HideHand();
        }
        else if (state == Game9State.moving && t.source.name == "onHandPump")
        {
            bandageTouched = true;
        }
    }

    public void OnTouchReleaseAnywhere(UnityInputDetectorTouch t)
    {
        if (state == Game9State.moving)
        {
            bandageTouched = false;
        }
    }

    public GameObject getAnimal()
    {
        return animal;
    }

    void Start  ()
    {
        
    }

    void BandageMoveUpdate()
    {
        if(bandageTouched)
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            v.z = bandagePos.z;
            GameObject.Find("onHandPump").transform.position = v;
            // Within 1 world unit of the wrist, the drag snaps into the press state; the state
            // change keeps this block from running again.
            if(Vector3.Distance(bandagePos,v) < 1f)
            {
                Destroy(GameObject.Find("point"));
                state = Game9State.press;
                GameObject.Find("pump").transform.position = pumpPos;
                GameObject.Find("bandage").renderer.enabled = true;
                // Here bandage still refers to the dragged onHandPump object; after that object is
                // destroyed, the field is pointed at the wrist bandage sprite.
                Destroy(bandage);
                bandage = GameObject.Find("bandage");
            }

        }
    }
    
    void ShowHandUpdate()
    {
        // Both fields start null, so this setup runs once, on the first showHand frame, and
        // registers this object as the listener for OnTouch.
        if(bandageOnWrist == null && bandage == null)
        {
            GameObject.Find("bandage").renderer.enabled = false;
            bandageOnWrist = GameObject.Find("WristInterface");
            bandage = GameObject.Find("onHandPump");
            bandage.name = "onHandPump";
            bandage.AddComponent<UnityInputDetectorBehaviour>();
            bandage.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
            transform.root.Find("hand").GetComponent<HandAnimationBehaviour>().ShowAnItem(bandage);
        }
    }
    
    void PressUpdate()
    {
        // The first press frame only prepares the bandage sprite, paused on its first animation,
        // and finds Game9Behaviour; frame tracking starts on the next frame.
        if(game9 == null)
        {
            bandage = GameObject.Find("bandage");
            bandage.GetComponent<PackedSprite>().PlayAnim(0);
            bandage.GetComponent<PackedSprite>().PauseAnim();
            game9 = FindObjectOfType(typeof(Game9Behaviour)) as Game9Behaviour;
        }
        else
        {
            // The dial's -360 to 0 range is split into three 120-degree bands for frames 0, 1 and
            // 2; an angle of -150 shows frame 1, while exactly 0, -120, -240 or -360 leaves the
            // frame unchanged.
            if (-game9.angle > 0 && -game9.angle < 120)
            {
                bandage.GetComponent<PackedSprite>().SetCurFrame(0);
            }
            else if (-game9.angle > 120 && -game9.angle < 240)
            {
                bandage.GetComponent<PackedSprite>().SetCurFrame(1);
            }
            else if (-game9.angle > 240 && -game9.angle < 360)
            {
                bandage.GetComponent<PackedSprite>().SetCurFrame(2);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch(state)
        {
        case Game9State.moving:
            BandageMoveUpdate();
            break;
        case Game9State.showHand:
            ShowHandUpdate();
            break;
        case Game9State.press:
            PressUpdate();
            break;
        default:
            break;
        }
    }
}
