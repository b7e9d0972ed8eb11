/*
 * Sets up the eye mini-game scene and holds its shared state, which EyeBehaviour reads and
 * advances. Awake copies the animal type from DataStore before Start uses it to load, show and
 * place the matching head prefab. Update acts only in Curing, where it plays a curious sound at
 * most every 7 seconds. playRecoveredAnimation lets other code trigger the head's recovery
 * animation.
 */
using UnityEngine;
using System.Collections;

public class Game10Behaviour : MonoBehaviour {
	public enum Game10State{
		EyeClose,
		ReadyToGetMedicine,
		Curing,
		Shine
	}
    public Game10State state;
    public MiniGameAnimal miniGameAnimal;
    private GameObject eyeAxisLeft, eyeAxisRight, eyeballLeft, eyeballRight;
    private System.Collections.ArrayList animalFaces = new System.Collections.ArrayList();
    private GameObject animal;
    private AnimalSounds animalSounds;
    private float curiousIntervalTime = 7;              // 游戏中动物进入curious情景时间间隔（单位：秒）
    public float precuriousTime;

    private float angle;
    private bool isRotate = false;
    private int count = 0;
    float eyeballLeftRotation, eyeballRightRotation;                                // 眼球旋转角度
    // Use this for initialization
    void Awake()
    {
        // Awake runs before any Start, so miniGameAnimal is ready when Start builds the resource
        // path from it.
        miniGameAnimal = DataStore.GetInstance().AnimalType;
    }

    void Start()
    {
        string animalName = miniGameAnimal.ToString();

        // The enum name forms the path, so Bear loads "heads/Head-Bear Prefab".
        GameObject animalTem = (GameObject)Resources.Load("heads/Head-" + animalName + " Prefab");
        animal = (GameObject)Instantiate(animalTem, Vector3.zero, Quaternion.identity);
        AnimationScript animalScript = animal.GetComponent<AnimationScript>();
        animalScript.showTears();
        animalScript.HideEyeLid();
        
        Transform animalMarker = GameObject.Find("animalMarker").transform;
        animal.transform.position = animalMarker.position;
        Vector3 bottomMarker = GameObject.Find("bottomMarker").transform.position;
        Vector3 gap = bottomMarker - animalMarker.position;

        // The head ends up at 2 × animalMarker − bottomMarker. For example, with animalMarker at
        // (0,2,0) and bottomMarker at (0,-1,0), gap is (0,-3,0) and the head lands at (0,5,0).
        animal.transform.position -= gap;

        // Eye parts are looked up only for Bear and Sheep; for others these fields stay
        // null.
        if (miniGameAnimal == MiniGameAnimal.Bear || miniGameAnimal == MiniGameAnimal.Sheep)
        {
            eyeAxisLeft = GameObject.Find("EyeAxisLeft");
            eyeAxisRight = GameObject.Find("EyeAxisRight");
            eyeballLeft = GameObject.Find("EyeballLeft");
            eyeballRight = GameObject.Find("EyeballRight");
        }

        // Animal sound
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
    }
    public void playRecoveredAnimation()
    {
        animal.GetComponent<AnimationScript>().AnimationRecovery();
    }
	// Update is called once per frame
	void Update () {
        switch(state)
        {
            case Game10State.EyeClose:
                {

                    break;
                }
            case Game10State.ReadyToGetMedicine:
                {

                    break;
                }
            case Game10State.Curing:
                {
                    EyeCuringUpdate();
                    break;
                }
            case Game10State.Shine:
                {

                    break;

                }
            default:
                break;
        }
	}

    //动物状态
    void EyeCuringUpdate()
    {
        // precuriousTime starts at 0. If Curing begins at 10 s, the first sound plays at once,
        // then again after 17 s, and so on.
        if (Time.time - precuriousTime > curiousIntervalTime)
        {
            animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.curious);

            precuriousTime = Time.time;
        }
    }

    //眼球旋转
    void EyeBallMove(GameObject eyeball, float lx, float ly, float rx, float ry)
    {

    }
}
