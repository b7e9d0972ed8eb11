/*
 * Runs the injection mini-game as a state machine that Update dispatches on. The hand offers the
 * syringe, the player drags it onto a random target on the ass, and pressing the plunger drains
 * the liquid. The hand then offers a band, which is dragged onto the same point. A particle
 * effect, persistence and the recovery effect follow. Touch callbacks from
 * UnityInputDetectorBehaviour switch states and set buttonHold. Dragging projects the pointer onto
 * detectPlane and moves by the delta since lastMovePoint. Timestamp fields throttle the animal
 * sounds, and AssBehaviour reads state to decide when to shake.
 */
using UnityEngine;
public class SyringeBehaviour : MonoBehaviour {
	
	public enum Game1State {
		syringeInHand,
		syingeMove,
		syingeIn,
		bandInHand,
		bandMove,
		gameDone,
		reward
	};
	
	const float range = 0.2f;
	const float injectionSpeedLimit = 5;
	
	public Game1State state;
	
	Vector3 targetPoint, latestPoint;
	bool mouseDown;
	Vector3 lastMovePoint;
	
	GameObject liquid, button, container, band;
	float lastDistance;
	//画面上的一个平面，每次点击平面的时候就可以返回平面上的点来计算
	Plane detectPlane;
	//按住按钮，
	bool buttonHold;
	float levelYScaleStepPerPixel;

	PackedSprite ps;

	Vector3 movingDir;
	float distanceSinceLastSplash;
	
	GameObject miniGame1;
	AnimalSounds animalSounds;
	Transform oldParent;
	bool buttonPushed;
	bool pushingStarted;

	private float curiousIntervalTime = 4.6f;		// 宠物小游戏中动物进入curious情景时间间隔（单位：秒）
	private float curiousIntervalTime1 = 5.5f;		// 宠物小游戏中动物进入curious情景时间间隔（单位：秒）
	private float hurtIntervalTime = 3f;			// 宠物小游戏中动物进入hurt情景时间间隔（单位：秒）
	
	private float preCuriousSoundTime;
	private float preCuriousTime1;
	private float preHurtTime;
	void Start () {
		buttonPushed = false;
		pushingStarted = false;
		
		latestPoint = Vector3.zero;
		// The parent is captured before ShowHand reparents the syringe to the hand, so OnTouch can
		// put it back.
		oldParent = transform.parent;
		
		band = null;

		// GetARandomPointOn picks again here, so the target may lie on a different collider than
		// the splash.
		targetPoint = transform.parent.GetComponentInChildren<AssBehaviour>().GetARandomPointOn();
		liquid = transform.Find("liquid").gameObject;
		button = transform.Find("pushbutton").gameObject;
		container = transform.Find("container").gameObject;
		
		ps = transform.root.Find("ass").GetComponent<PackedSprite>();
		
		Vector3 tmp = transform.parent.GetComponentInChildren<AssBehaviour>().transform.position;
		tmp.z *= 0.98f;
		// The drag plane passes through the ass position with z scaled by 0.98 (z 10 becomes 9.8),
		// and its normal points against the ass's forward.
		detectPlane = new Plane(-transform.parent.GetComponentInChildren<AssBehaviour>().transform.forward, tmp);
		
		levelYScaleStepPerPixel = liquid.transform.localScale.y / (button.transform.position.y - liquid.transform.position.y);
		
		mouseDown = false;
		
		// Touches on the syringe reach OnTouch only through this listener; it is moved to the
		// plunger button once the needle is in.
		GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		
		state = Game1State.syringeInHand;
		
		buttonHold = false;
		
		// The ass sprite is held on frame 0 of animation 0 until the insertion starts animation 1.
		ps.PlayAnim(0);
		ps.PauseAnim();
		ps.SetCurFrame(0);
		
		// The hand is shown after a 0.5-second delay.
		Invoke("ShowHand", 0.5f);
		
		distanceSinceLastSplash = 0;
		this.miniGame1 = GameObject.Find("miniGame1");
		animalSounds = miniGame1.GetComponent<AnimalSounds>();
		if (animalSounds == null)
		{
			print("animalSounds == null");
		}
	}
	
	void ShowHand() {
		transform.root.Find("PandaHandPrefab").GetComponent<HandAnimationBehaviour>().ShowAnItem(gameObject);
	}
	
	void InHandUpdate() {
		// The curious timer is pinned to now while the syringe is in the hand, so the first
		// curious sound in the move state comes 4.6 s after dragging begins.
		preCuriousSoundTime = Time.time;
	}
	
	void MoveUpdate() {
		if(buttonHold){
				Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				float pos=0;
				detectPlane.Raycast(mouseRay, out pos);
			
				// The first held frame only records the anchor point, so the syringe does not jump
				// to the pointer.
				if(!mouseDown){
					mouseDown = true;
					lastMovePoint = mouseRay.GetPoint(pos);
				}
				transform.position += mouseRay.GetPoint(pos) - lastMovePoint;
				lastMovePoint = mouseRay.GetPoint(pos);
				
				// The pinhead collider's center stands for the needle tip.
				Vector3 point = transform.Find("pinhead").GetComponent<BoxCollider>().bounds.center;
			
				// Only x and y are compared. For example, a tip at (1.0,2.0) and a target at
				// (1.2,2.1) are about 0.22 apart, which is under 0.3, so the syringe snaps.
				if(Vector2.Distance(new Vector2(point.x, point.y), new Vector2(targetPoint.x, targetPoint.y)) < 0.3f){
					Vector3 tmppos=transform.position;
					tmppos.x = targetPoint.x;
					// This shifts the syringe so the container's bottom edge (center y minus half
					// height) meets the target: a center of 3 and height 2 give a bottom of 2, so
					// a target at 1.5 moves it down 0.5.
					tmppos.y -= container.transform.position.y - container.renderer.bounds.size.y/2-targetPoint.y;
					tmppos.z -= 1;
					transform.position = tmppos;
				
					state = Game1State.syingeIn;
				
					lastDistance = button.transform.position.y;
				
					// Input now comes from the plunger button, so OnTouch's syingeIn branch can
					// fire.
					GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(gameObject);
					button.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
					
					// Removing the pinhead and the collider stops the syringe from being grabbed
					// again.
					Destroy(transform.Find("pinhead").gameObject);
					Destroy(GetComponent<BoxCollider>());
					
					buttonHold = false;
					mouseDown = false;
					ps.PlayAnim(1);
				
					movingDir = transform.Find("liquid").position;
					movingDir.Normalize();
				 
					GetComponent<AudioSource>().Play();
					
					preCuriousTime1 = Time.time;
				}
		}
		
		//动物的状态
		if (Time.time - preCuriousSoundTime > curiousIntervalTime)
		{
			animalSounds.playSound(miniGame1.GetComponent<miniGame1>().animal, AnimalSounds.AnimalSound.curious);
			
			preCuriousSoundTime = Time.time;
		}
		
	}
	
	/**
	 * 自动的推进器，推往注射部位，当大于设置时，一切都显示完成
	 * 
	 */
	void PushingUpdate() {
		// On the first pushed frame, a 2-second iTween shrinks the liquid's y scale to 0;
		// pushingStarted stops the tween from restarting every frame.
		if(buttonPushed == true && pushingStarted == false){
			pushingStarted = true;
			iTween.ScaleTo(liquid.gameObject, new Vector3(liquid.transform.localScale.x, 0, liquid.transform.localScale.z), 2);
		}else if(buttonPushed == true && pushingStarted == true){
			Vector3 buttonpos = button.transform.position;
			// Each frame, the button rides on the shrinking liquid: the liquid's y plus its
			// rendered height plus half the button height.
			buttonpos.y = transform.Find("liquid").position.y + transform.Find("liquid").renderer.bounds.size.y + transform.Find("pushbutton").renderer.bounds.size.y/2;
			button.transform.position = buttonpos;
			
			// preHurtTime starts at 0, so the first hurt sound plays at once and then every 3 s.
			// Because each hurt also resets the 5.5-second curious timer, curious sounds stop
			// while pushing continues.
			if (Time.time - preHurtTime > hurtIntervalTime)
			{
				animalSounds.playSound(miniGame1.GetComponent<miniGame1>().animal, AnimalSounds.AnimalSound.hurt);
				
			preHurtTime = Time.time;
			
			preCuriousTime1 = Time.time;
			}
			
			if(liquid.transform.localScale.y <= 0){
				liquid.transform.localScale = new Vector3(liquid.transform.localScale.x, 0, liquid.transform.localScale.z);
				
				state = Game1State.bandInHand;
				GameObject pimple = (GameObject)Object.Instantiate(Resources.Load("miniGame1/pimple"));
				pimple.transform.position = new Vector3(targetPoint.x, targetPoint.y, targetPoint.z - 0.1f);
				
				// Children are detached before Destroy, which only takes effect at the end of the
				// frame; otherwise the child count would not fall and the loop would not end.
				// Destroyed children such as button then compare equal to null.
				while(transform.GetChildCount() != 0){
					GameObject child = transform.GetChild(0).gameObject;
					child.transform.parent = null;
					Destroy(child);
				}
				
				transform.root.Find("ass").GetComponent<AssBehaviour>().splash.GetComponent<PackedSprite>().StopAnim();
			}
		
		}
		
		if (Time.time - preCuriousTime1 > curiousIntervalTime1)
		{
			animalSounds.playSound(miniGame1.GetComponent<miniGame1>().animal, AnimalSounds.AnimalSound.curious);
			
			preCuriousTime1 = Time.time;	
		}
	}
	
	float waitForParticleTimeInSecond = 3f;
	void DoneUpdate() {
		GameObject bandEffect = ((miniGame1)FindObjectOfType(typeof(miniGame1))).gameObject.transform.Find("band/effect").gameObject;
		// The first call finds the counter still at exactly 3, so it starts emitting and counts
		// down. Later calls count down until it goes below 0; at 60 fps that takes about 180
		// frames. Then emission stops, the result is saved and the state becomes reward, which
		// Update does not handle.
		if (Mathf.Abs(waitForParticleTimeInSecond - 3) < 0.00001f)
		{
			bandEffect.GetComponent<ParticleEmitter>().emit = true;
			waitForParticleTimeInSecond -= Time.deltaTime;
		}
		else if (waitForParticleTimeInSecond < 0)
		{
			bandEffect.GetComponent<ParticleEmitter>().emit = false;
			// update mini-game state data
			DataPersistence.MiniGameUpdate(DataStore.GetInstance().lastPatientId, true);
			// show the recover effect
			RecoveryAnimationScript.show();
			state = Game1State.reward;
		}
		else
			waitForParticleTimeInSecond -= Time.deltaTime;
	}
	
	void BandInHandUpdate() {
		// The band is created only on the first bandInHand frame; later frames see it is non-null.
		if (band == null) {
			band = (GameObject)Object.Instantiate(Resources.Load("miniGame1/band"));
			band.name = "band";
			// The new band gets its own input detector so that touching it calls OnTouch.
			band.AddComponent<UnityInputDetectorBehaviour>();
			band.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
			transform.root.Find("PandaHandPrefab").GetComponent<HandAnimationBehaviour>().ShowAnItem(band);
		}
	}
	
	void BandMoveUpdate() {
		if(buttonHold){
				Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				float pos=0;
				detectPlane.Raycast(mouseRay, out pos);
			if(!mouseDown){
				mouseDown = true;
				lastMovePoint = mouseRay.GetPoint(pos);
			}
				
				band.transform.position += mouseRay.GetPoint(pos) - lastMovePoint;
				lastMovePoint = mouseRay.GetPoint(pos);

				Vector3 point = band.transform.position;
			
				// The band snaps inside a square of ±0.4 around the target on each axis, not
				// within a circle.
				if(Mathf.Abs(point.x - targetPoint.x) < 0.4f && Mathf.Abs(point.y - targetPoint.y) < 0.4f){
					Vector3 fixpos = targetPoint;
					fixpos.z -= 0.1f;	
					
					band.transform.position = fixpos;
				
					band.GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(gameObject);
					buttonHold = false;
					mouseDown = false;
				
					GameObject smile = (GameObject)Object.Instantiate(Resources.Load("miniGame1/smile"));
					smile.transform.position = new Vector3(fixpos.x, fixpos.y, fixpos.z - 0.1f);
				
					state = Game1State.gameDone;
				
					// Removing the back button keeps the player in the scene during the ending.
					Destroy(((BackButton)FindObjectOfType(typeof(BackButton))).gameObject);
				
					animalSounds.playSound(miniGame1.GetComponent<miniGame1>().animal, AnimalSounds.AnimalSound.happy);
					
					GameObject effect = GameObject.Find("effect");
					effect.GetComponent<AudioSource>().Play();
					
					effect = GameObject.Find("bandaidSound");
					effect.GetComponent<AudioSource>().Play();
				}
		}
	}
 
 
	void Update () {
		switch(state){
		case Game1State.syringeInHand:
			InHandUpdate();
			break;
		case Game1State.syingeMove:
			MoveUpdate();
			break;
		case Game1State.syingeIn:
			PushingUpdate();
			break;
		case Game1State.bandInHand:
			BandInHandUpdate();
			break;
		case Game1State.bandMove:
			BandMoveUpdate();
			break;
		case Game1State.gameDone:
			DoneUpdate();
			break;
		}
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		// Each branch needs both the current state and the touched object's name. The syringe
		// needs a first touch to leave the hand and a second to start dragging, while the band
		// starts dragging at once. In bandMove, any source sets the hold.
		if(state == Game1State.syringeInHand && touch.source.name == name) {
			state = Game1State.syingeMove;
			transform.root.Find("PandaHandPrefab").GetComponent<HandAnimationBehaviour>().HideHand();
			transform.parent = oldParent;
			Vector3 pos = transform.position;
			transform.rotation = Quaternion.identity;
			// The item is put back under its old parent with rotation cleared, and placed 0.1 in
			// front of the target in z.
			pos.z = targetPoint.z  - 0.1f;
			transform.position = pos;
		}else if(state == Game1State.bandInHand && touch.source.name == band.name) {
			state = Game1State.bandMove;
			transform.root.Find("PandaHandPrefab").GetComponent<HandAnimationBehaviour>().HideHand();
			band.transform.parent = oldParent;
			Vector3 pos = band.transform.position;
			band.transform.rotation = Quaternion.identity;
			pos.z = targetPoint.z  - 0.1f;
			band.transform.position = pos;
			
			buttonHold = true;
		}else if(state == Game1State.syingeMove && touch.source.name == name){
			buttonHold = true;
		}else if(state == Game1State.bandMove) {
			buttonHold = true;
		}else if(state == Game1State.syingeIn && touch.source.name == button.name){
			buttonPushed = true;
			
		}
		

	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch t)
	{
		// Clearing mouseDown makes the next drag record a fresh anchor instead of jumping.
		mouseDown = false;
		//丑陋的修改，为了有个挤无线的效果，采用按下后再也不弹上去
		if (state != Game1State.syingeIn)
		{
			buttonHold = false;
		}
	}
	void OnTouchRelease(UnityInputDetectorTouch touch){
		// After the children are destroyed, button compares equal to null, so later releases are
		// ignored.
		if (button == null) {
			return;
		}
		if(touch.source.name == button.name){
			latestPoint = Vector3.zero;
			buttonHold = false;
			
			transform.root.Find("ass").GetComponent<AssBehaviour>().splash.GetComponent<PackedSprite>().StopAnim();
		}
	}
}
