/*
 * Runs a press-and-hold pump minigame. Holding the pointer on this object's sphere collider turns
 * the pinAxis dial backwards, and releasing lets it creep back toward zero. Each hold turns the
 * dial only a little past 45 degrees before isStop freezes it until release, so several presses
 * are needed to reach -360. At that point endGame records the result and schedules the recovery
 * screen. Update turns button state into MyMouseDown and MyMouseUp edges, times the air puff and
 * the curious sound, and calls PressPump every frame; Game9Initialization reads angle.
 */
using UnityEngine;

public class Game9Behaviour : MonoBehaviour {

	private GameObject pinAxis;
	private GameObject air;
	private GameObject background;
    private GameObject pump;
	private bool wristNotReady;
	private bool bmouseDown;
	public float angle;
	private bool isPumpOnClick;
    private AudioSource audioSource;
    
    private AnimalSounds animalSounds;
    
    private float prePumpTime;
    private float preTimeOfAnimationDefault;
    private float preTimeOfAnimationPain;
    
    private float tempAngle;
    private bool isStop;
    
    private bool ended;
    
	// Use this for initialization
	void Start () {
		
    pinAxis = GameObject.Find("PinAxis");
		air = GameObject.Find("Air");
		background = GameObject.Find("MiniGame9Background");
		pump = GameObject.Find("bulge");
		wristNotReady = true;
        	        
        animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        if (ended)
            return;
		// bmouseDown turns a held button into one down event and one up event.
		if (Input.GetMouseButton(0) && !bmouseDown)
		{
			MyMouseDown();
		}
		else if(!Input.GetMouseButton(0) && bmouseDown) {
			MyMouseUp();		
		}

		// While pumping and not stopped, an air puff is shown every 2.5 seconds and hidden 1
		// second later.
		if (Time.time - prePumpTime > 2.5f && isPumpOnClick && !isStop)
		{
			air.transform.renderer.enabled = true;
			air.GetComponent<PackedSprite>().PlayAnim(0);
			Invoke("HideAir", 1f);
			prePumpTime = Time.time;
		}
        
        if (Time.time - preTimeOfAnimationDefault > 6.3f) //small curious anim
        {
            animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.curious);
            preTimeOfAnimationDefault = Time.time;
        }
        // Every 2.5 seconds of pumping pushes the curious timer forward, so the curious sound
        // cannot play while the pump is pressed.
        if (Time.time - preTimeOfAnimationPain > 2.5f && isPumpOnClick)
        {
            preTimeOfAnimationDefault = Time.time;
            preTimeOfAnimationPain = Time.time; //keeps curious from going off
        }
        
		PressPump(isPumpOnClick);
	}
	
	void HideAir()
	{
		air.transform.renderer.enabled = false;
	}
	
	private bool inReleasedAnimation = true;
	void PressPump(bool isPumpOnClick)
	{
		if (isPumpOnClick && !isStop)
		{
			pinAxis.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0,0,1));
            // The step uses at least 0.2 s of time, so each frame turns the dial at least 10
            // degrees; at normal frame rates, five frames reach -50 from the start of the hold,
            // which passes the -45 limit and stops the dial.
            angle -= 50 * (Time.deltaTime < 0.2f ? 0.2f : Time.deltaTime);
			
			if (angle - tempAngle < -45) {
				tempAngle = angle;
				isStop = true; 
			}

			// The dial is clamped at -360, and ended makes Update return early from the next frame
			// on.
			if (angle < -360)
			{
				angle = -360;
				endGame();

				animalSounds.playSound(DataStore.GetInstance().AnimalType, AnimalSounds.AnimalSound.happy);
			}
			else
			{
				togglePumpAnimation(false);
			}
            if (!audioSource.isPlaying)
                audioSource.Play();
		}
		else
		{
			pinAxis.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0,0,1));
            // Once released, the dial creeps back at 5 degrees per second, capped at 0, and
            // tempAngle follows so the next hold's 45-degree limit is measured from here.
            angle += 5 * Time.deltaTime;
			tempAngle = angle;
			if (angle > 0)
				angle = 0;
				
			togglePumpAnimation(true);
		}
	}
	
	private void togglePumpAnimation(bool released){
		// Only a switch between pressed and released changes the pump sprite, so the animation is
		// not restarted every frame.
		if(inReleasedAnimation == released){
			return;
		}
		inReleasedAnimation = released;
		
		if(released){
			Debug.Log("play anim released");
			pump.GetComponent<PackedSprite>().RevertToStatic();
		} else{
			Debug.Log("play anim pressed");
			pump.GetComponent<PackedSprite>().PlayAnim("pressed");
		}
		
	}
	
	private Vector3 screenPoint;
	
	void MyMouseDown()
	{
		bmouseDown = true;
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);	
		Bounds bounds = gameObject.GetComponent<SphereCollider>().bounds;
		// The pointer is unprojected at this object's own screen depth and tested against the
		// sphere collider's bounding box.
		if (bounds.Contains(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z))))
		{
			isPumpOnClick = true;
			tempAngle = angle;
		}		
	}
	
	void MyMouseUp()
	{
		bmouseDown = false;
		isPumpOnClick = false;
		isStop = false;
	}
	
	void endGame()
    {
        ended = true;
        togglePumpAnimation(true);
        Game9Initialization initializer = (Game9Initialization)FindObjectOfType(typeof(Game9Initialization));
        GameObject animal = initializer.getAnimal();
        animal.GetComponent<AnimationScript>().AnimationRecovery();
        GameObject effect = GameObject.Find("effect");
		effect.particleEmitter.emit = true;
        Destroy(((BackButton)FindObjectOfType(typeof(BackButton))).gameObject);
		effect.particleEmitter.audio.Play();
		DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
        Invoke("showBook", 2);
    }

    private void showBook()
    {
        GameObject effect = GameObject.Find("effect");
        effect.particleEmitter.emit = false;
        RecoveryAnimationScript.show();
    }
}
