using UnityEngine;

public class XRayScript : MonoBehaviour
{
    /// <summary>
    /// Camera culling mask saved by play() and restored once the animation ends.
    /// </summary>
    int oldMask;
    bool done;
    GameObject animal;
    public AudioClip beamClip;

    // Use this for initialization
    void Start()
    {
        transform.FindChild("staticbg").renderer.enabled = false;

        animation.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once after play(): the first frame the animation is no longer playing tears down
        // the X-ray and restores the camera. Before play() there is no animal, so nothing is torn
        // down early.
        if(!done && animal != null && !animation.isPlaying)
        {
            done = true;
            Camera.mainCamera.cullingMask = oldMask;
            Destroy(GetComponent<BoxCollider>());
            Destroy(animal);
            GameObject sidePanel = GameObject.Find("sidepanel");
            if (sidePanel != null)
            {
                // Detaching keeps the side panel alive if it sits under an object destroyed below.
                sidePanel.transform.parent = null;
            }

            Destroy(transform.FindChild("board").gameObject);
            Destroy(transform.FindChild("BackgroundImage").gameObject);
            transform.FindChild("staticbg").renderer.enabled = true;
            
           
        }
        
    }

    void playBeamSound()
    {
        audio.PlayOneShot(beamClip);
    }

    public bool isPlaying()
    {
        return animation.isPlaying;
    }

    public void play()
    {
        Transform animalMarker = transform.FindChild("animalMarker");
        // The prefab path is built from the enum name of the current animal type, so every
        // MiniGameAnimal value needs a matching prefab under Resources/MiniGameFullBody.
        animal = Resources.Load("MiniGameFullBody/" + System.Enum.GetName(typeof(MiniGameAnimal), DataStore.GetInstance().AnimalType)) as GameObject; ;
        animal = Instantiate(animal) as GameObject;
        animal.transform.parent = animalMarker;
        animal.transform.localPosition = new Vector3(0, 0, 0);
        animal.transform.localScale = new Vector3(1, 1, 1);

        //HAX
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform t in children)
        {
            // Moves every child onto layer 11 so that the culling mask set below shows only the
            // X-ray scene.
            t.gameObject.layer = 11;
        }

        // The mask must be saved before it is overwritten, since Update restores exactly this
        // value.
        oldMask = Camera.mainCamera.cullingMask;
        Camera.mainCamera.cullingMask = 1 << 11;


        animation.Play();
    }
}
