/*
 * Shows and animates one animal head for the animal type held by DataStore. It covers eye sprites,
 * tears, arms, wrist patch and eyelids, plus parts that differ by animal, such as mouth, nose,
 * tongue or ear. Most public methods first store the requested look in a field and return if Start
 * has not run; Start then replays every stored flag and the stored State, so callers may use them
 * right after Instantiate. Each Animation method sets per-animal sprite indices, then plays one
 * index on both eyeAnimation sprites: 3 default, 0 wrong, 1 right, 2 recovered.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour {

	/// <summary>
	/// Last requested animation; it stays None until an Animation method is called, and Start's
	/// switch does nothing for None.
	/// </summary>
	State state;
	public enum State
	{
		None,
		Default,
		Wrong,
		Right,
		Recovered,
	}
	
	MiniGameAnimal miniGameAnimal;
	/// <summary>
	/// False until Start runs; while false, the show/hide and Animation methods only record their
	/// request.
	/// </summary>
	bool inited;
	bool defaultOnStart;
	/// <summary>
	/// Each flag holds the last requested look for one part, so Start can apply it once the scene
	/// objects can be found.
	/// </summary>
	bool doShowNormalEyes;
	bool armsShown;
	bool patchShown;
	bool tearsShown;
	bool eyelidShown;


	/// <summary>
	/// Awake runs during Instantiate, so the animal is known even when a caller such as
	/// FaceImageScript calls AnimationDefault before Start.
	/// </summary>
	void Awake(){
		miniGameAnimal = DataStore.GetInstance ().AnimalType;
	}

	void Start () {
		inited = true;
		// The scene-wide Hand is hidden before the replay; the Cow and Monkey branches of
		// AnimationRecovery may enable it again.
		GameObject hand = GameObject.Find ("Hand");
		if (hand != null) {
			hand.renderer.enabled = false;
		}
		if (defaultOnStart) {
			AnimationDefault();
		}
		if(doShowNormalEyes){
			showNormalEyes();
		}else{
			showRedEyes();
		}

		if(armsShown){
			showArms();
		}else{
			hideArms ();
		}
		if (patchShown) {
			showArmPatch ();
		} else {
			hideArmPatch ();
		}

		if (tearsShown) {
			showTears();
		} else {
			hideTears ();
		}

		if(eyelidShown){
			ShowEyeLid();
		}else{
			HideEyeLid();
		}

		// The stored State is applied last, so it overrides the flags above; for example, Cow or
		// Monkey in Default calls showArms even after hideArms has just run.
		switch(state){
		case State.Default:
			AnimationDefault();
			break;
		case State.Wrong:
			AnimationWrong ();
			break;
		case State.Right:
			AnimationRight ();
			break;
		case State.Recovered:
			AnimationRecovery ();
			break;
		}
	}

	public void showTears(){
		tearsShown = true;
		if (!inited) {
			return;
		}
		// Unlike showNormalEyes, this reaches the eyes through GameObject.Find, so it affects the
		// first EyeLeft and EyeRight in the scene rather than this head's own children.
		Renderer[] tears = GameObject.Find ("tears").GetComponentsInChildren<Renderer>();
		GameObject.Find ("EyeLeft").GetComponent<PackedSprite>().RevertToStatic();
		GameObject.Find ("EyeRight").GetComponent<PackedSprite>().RevertToStatic();
		foreach (Renderer re in tears) {
			re.enabled = true;
		}
	}
	
	public void hideTears(){
		tearsShown = false;
		if (!inited) {
			return;
		}
		
		Renderer[] tears = GameObject.Find ("tears").GetComponentsInChildren<Renderer>();
		foreach (Renderer re in tears) {
			re.enabled = false;
		}
	}

	public void showArmPatch(){
		patchShown = true;
		if (!inited) {
			return;
		}
		Renderer re= GameObject.Find ("WristInterface").GetComponentInChildren<Renderer> ();
		re.enabled = true;
	}

	public void hideArmPatch (){
		patchShown = false;
		if (!inited) {
			return;
		}
		Renderer re= GameObject.Find ("WristInterface").GetComponentInChildren<Renderer> ();
		re.enabled = false;
	}
	
	public void showNormalEyes(){
		doShowNormalEyes = true;
		if (!inited) {
			return;
		}
		// Index 1 plays here and index 0 in showRedEyes; for a Dog the scene Tongue is also
		// hidden.
		transform.FindChild ("EyeLeft").GetComponent<PackedSprite>().PlayAnim(1);
		transform.FindChild ("EyeRight").GetComponent<PackedSprite>().PlayAnim(1);
		
		if(miniGameAnimal == MiniGameAnimal.Dog){
			GameObject.Find ("Tongue").renderer.enabled = false;
		}
	}
	public void showRedEyes(){
		doShowNormalEyes = false;
		if (!inited) {
			return;
		}
		transform.FindChild ("EyeLeft").GetComponent<PackedSprite>().PlayAnim(0);
		transform.FindChild ("EyeRight").GetComponent<PackedSprite>().PlayAnim(0);
	}

	public void showArms(){
		armsShown = true;
		if (!inited) {
			return;
		}
		transform.FindChild ("arms").renderer.enabled = true;
		// Hand is optional on this head; when it is present it is hidden, so the hand and the arms
		// are not shown together.
		if (transform.FindChild ("Hand") != null) {
			transform.FindChild ("Hand").renderer.enabled = false;
		}
	}

	/// <summary>
	/// Moves parts at once, with no flag or inited check, so Start never replays it. Example: d = 2
	/// puts arms at z 2 and WristInterface at z 1.9, keeping a 0.1 gap.
	/// </summary>
	public void setArmsDepth(float d){
		Vector3 p = transform.FindChild ("arms").transform.position;
		p.z = d;
		transform.FindChild ("arms").transform.position = p;

		p = transform.FindChild ("WristInterface").transform.position;
		p.z = d - 0.1f;
		transform.FindChild ("WristInterface").transform.position = p;
	}

	public void hideArms(){
		armsShown = false;
		if (!inited) {
			return;
		}
		transform.FindChild ("arms").renderer.enabled = false;
	}

	/// <summary>
	/// Needs no inited check because it searches only this object's children and skips any eyelid
	/// that is absent.
	/// </summary>
	public void ShowEyeLid(){
		eyelidShown = true;
		Transform leftEyeLid = transform.Find ("EyelidLeft");
		Transform rightEyeLid = transform.Find ("EyelidRight");

		if(leftEyeLid){
			leftEyeLid.renderer.enabled = true;
		}
		if (rightEyeLid) {
			rightEyeLid.renderer.enabled = true;
		}
	}

	public void HideEyeLid(){
		eyelidShown = false;
		Transform leftEyeLid = transform.Find ("EyelidLeft");
		Transform rightEyeLid = transform.Find ("EyelidRight");
		
		if(leftEyeLid){
			leftEyeLid.renderer.enabled = false;
		}
		if (rightEyeLid) {
			rightEyeLid.renderer.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void AnimationDefault(){
		state = State.Default;
		if (!inited) {
			return;
		}
		// Each animal uses its own parts and sprite indices; Bear, or a type matched by no branch,
		// gets only the shared eye animation below.
		if(miniGameAnimal.Equals(MiniGameAnimal.Dog)){
			GameObject.Find("Tongue").renderer.enabled = false;
			transform.Find("Nose").GetComponent<PackedSprite>().PlayAnim(0);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cat)){
			GameObject.Find("Hand").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(0);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Pig)){
			Debug.Log ("miniGameAnimal.Pig-animationDefault");
			GameObject.Find("Nostril").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(0);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cow)){
			showArms();
			// Cow and Monkey show the arms and hide the scene Hand, the reverse of what
			// AnimationRecovery may do.
			GameObject.Find("Hand").renderer.enabled = false;
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Ear").GetComponent<PackedSprite>().PlayAnim(0);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Elephant)){
			GameObject.Find("Blush").renderer.enabled = false;
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Monkey)){
			showArms ();
			GameObject.Find("Hand").renderer.enabled = false;
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(0);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Bear)){
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Sheep)){
			GameObject.Find("Tongue").renderer.enabled = false;
			GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(0);
		}
		
		GameObject.Find("eyeAnimationLeft").GetComponent<PackedSprite>().PlayAnim(3);
		GameObject.Find("eyeAnimationRight").GetComponent<PackedSprite>().PlayAnim(3);
	}
	
	/// <summary>
	/// Replays the default eye animation every 1 to 4 seconds (the int Random.Range excludes 5) and
	/// stops rescheduling once state leaves Default.
	/// </summary>
	private void PlayDefaultInterval(){
		if(state == State.Default){
			GameObject.Find("eyeAnimationLeft").GetComponent<PackedSprite>().PlayAnim(3);
			GameObject.Find("eyeAnimationRight").GetComponent<PackedSprite>().PlayAnim(3);
			Invoke("PlayDefaultInterval", Random.Range(1, 5));
		}
	}
	
	public void AnimationWrong(){
		state = State.Wrong;
		if (!inited) {
			return;
		}
		if(miniGameAnimal.Equals(MiniGameAnimal.Dog)){
			GameObject.Find("Tongue").renderer.enabled = false;
			// The nose animation starts only when the nose is idle, so repeated calls do not
			// restart it in mid-play.
			if(!GameObject.Find("Nose").GetComponent<PackedSprite>().IsAnimating()){
				GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(1);
			}
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cat)){
			GameObject.Find("Hand").GetComponent<PackedSprite>().PlayAnim(1);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Pig)){
			GameObject.Find("Nostril").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cow)){
			showArms();
			GameObject.Find("Hand").renderer.enabled = false;
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(1);
			GameObject.Find("Ear").GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Elephant)){
			GameObject.Find("Blush").renderer.enabled = false;
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Monkey)){
			showArms();
			GameObject.Find("Hand").renderer.enabled = false;
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Bear)){
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Sheep)){
			GameObject.Find("Tongue").renderer.enabled = false;
			GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(0);
		}
		
		GameObject.Find("eyeAnimationLeft").GetComponent<PackedSprite>().PlayAnim(0);
		GameObject.Find("eyeAnimationRight").GetComponent<PackedSprite>().PlayAnim(0);
	}
	
	public void AnimationRight(){
		state = State.Right;
		if (!inited) {
			return;
		}
		if(miniGameAnimal.Equals(MiniGameAnimal.Dog)){
			GameObject.Find("Tongue").renderer.enabled = true;
			GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(2);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cat)){
			GameObject.Find("Hand").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(2);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Pig)){
			GameObject.Find("Nostril").GetComponent<PackedSprite>().PlayAnim(1);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(2);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cow)){
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(2);
			GameObject.Find("Ear").GetComponent<PackedSprite>().PlayAnim(2);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Elephant)){
			GameObject.Find("Blush").renderer.enabled = true;
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Monkey)){
			showArms();
			GameObject.Find("Hand").renderer.enabled = false;
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(2);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Bear)){
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(2);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Sheep)){
			GameObject.Find("Tongue").renderer.enabled = false;
			GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(1);
		}
		
		GameObject.Find("eyeAnimationLeft").GetComponent<PackedSprite>().PlayAnim(1);
		GameObject.Find("eyeAnimationRight").GetComponent<PackedSprite>().PlayAnim(1);
	}
	
	public void AnimationRecovery(){
		state = State.Recovered;
		if (!inited) {
			return;
		}
		// The Dog's recovery shows the tongue and plays the tongue, nose and both ear sprites.
		if(miniGameAnimal.Equals(MiniGameAnimal.Dog)){

			GameObject.Find("Tongue").renderer.enabled = true;
			GameObject.Find("Tongue").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(3);
			GameObject.Find("EarLeft").GetComponent<PackedSprite>().PlayAnim(1);
			GameObject.Find("EarRight").GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cat)){
			GameObject.Find("Hand").GetComponent<PackedSprite>().PlayAnim(2);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(3);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Pig)){
			GameObject.Find("Nostril").GetComponent<PackedSprite>().PlayAnim(0);
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(3);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Cow)){
			// The Hand comes back only while the arms are hidden; armsShown reflects the last
			// showArms or hideArms call, including those made by AnimationDefault and
			// AnimationWrong.
			if(!armsShown){
				GameObject.Find("Hand").renderer.enabled = true;
			}
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(3);
			GameObject.Find("Ear").GetComponent<PackedSprite>().PlayAnim(0);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Elephant)){
			// Elephant recovery plays index 1 on the head's own sprite rather than on a named
			// part.
			GetComponent<PackedSprite>().PlayAnim(1);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Monkey)){
			if(!armsShown){
				GameObject.Find("Hand").renderer.enabled = true;
			}
			
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(3);
			// Monkey recovery swaps the Hair renderer for HairRecovery.
			GameObject.Find("Hair").renderer.enabled = false;
			GameObject.Find("HairRecovery").renderer.enabled = true;
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Bear)){
			GameObject.Find("Mouth").GetComponent<PackedSprite>().PlayAnim(3);
			GameObject.Find("Eyes").GetComponent<PackedSprite>().PlayAnim(3);
		} else if(miniGameAnimal.Equals(MiniGameAnimal.Sheep)){
			GameObject.Find("Tongue").renderer.enabled = true;
			GameObject.Find("Nose").GetComponent<PackedSprite>().PlayAnim(2);
		}
		
		GameObject.Find("eyeAnimationLeft").GetComponent<PackedSprite>().PlayAnim(2);
		GameObject.Find("eyeAnimationRight").GetComponent<PackedSprite>().PlayAnim(2);
	}
}
