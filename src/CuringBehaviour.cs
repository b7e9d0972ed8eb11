/*
 * Runs a heart-monitor curing minigame: a strip of 24 curve sprites scrolls right, four of them
 * abnormal, and pressing the machine button while an abnormal curve sits on the judge line swaps
 * it for a normal one. Start only finds the sound and game objects; the real setup happens in
 * StartUp on the first Update. Each later Update scrolls and recycles curves, finds the curve at
 * the judge point, drives the button flash and warning sound, and ends the game once no abnormal
 * curves remain. OnTouch and OnTouchReleaseAnywhere arrive through the input-detector listeners
 * that StartUp registers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CuringBehaviour : MonoBehaviour {
	private const float speed = 2.0f;
	private const float upOffset = 0.1f;
	private List<GameObject> allCurve;
	private int totalCurveCount; //必须为3的倍数	
	/// <summary>
	/// Original CurveIndex ids of uncured abnormal curves; an id is removed when cured, and an
	/// empty list ends the game.
	/// </summary>
	private List<int> illCurveIndex;
	/// <summary>
	/// Average curve width, used as the spacing for recycling and as the judge window.
	/// </summary>
	private float unitWidth;
	private float judgePoint;
	/// <summary>
	/// Local y given to replacement normal curves, recorded from a normal curve on a slot.
	/// </summary>
	private float properYValueForNormalCurve;
	
	private Game4Behaviour gameScript;
	
	private GameObject cureObject;
	/// <summary>
	/// currentIndex is a curve's CurveIndex id, while currentListIndex is its current slot in
	/// allCurve, which changes as the list rotates.
	/// </summary>
	private int currentIndex;
	private int currentListIndex;
	
	private bool readyNow = false;
	private AnimalSounds animalSounds;
	private Game4Behaviour game4Behaviour;
	
	public AudioClip normalHeartbeatClip;
	public AudioClip abnormalHeartbeatClip;
	
	private Vector3 buttonProperPos = new Vector3(3.043906f,-2.721983f,-1.81f);
	
	public AudioClip heartbeatWarningClip;
	
	private int countForIllIndex = 0;
	/// <summary>
	/// Lets the warning fire only once per abnormal curve reaching the judge line.
	/// </summary>
	private bool countFlag = true;
	
	/// <summary>
	/// Id of the last abnormal curve that reset countFlag.
	/// </summary>
	private int tempIndex;
	
	private Vector3 faraway = new Vector3(100,100,100);
	
	private float irregularBeatIntervalTime = 5.0f;
	private float preIrregularBeatTime;
	
	// Use this for initialization
	void Start () {
		// Keeps the first Update calling StartUp.
		readyNow = false;
		
		animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
		game4Behaviour = FindObjectOfType(typeof(Game4Behaviour)) as Game4Behaviour;
		game4Behaviour.curiousIntervalTime = 7.0f;
		
	}
	
	void StartUp(){
		gameScript = (Game4Behaviour)FindObjectOfType (typeof(Game4Behaviour));
		
		cureObject = transform.root.Find("heartMachine/part3/button").gameObject;
		
		if(cureObject == null) {return;}
		
		readyNow = true;
		
		// Both the plain and the flashing button forward touches to this object's OnTouch.
		cureObject.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		gameScript.transform.root.Find("heartMachine/part3/flashButton").GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		
		totalCurveCount = 24;
		
		// With 24 curves, size is 8 and avg is 24/8 = 3, so the slots are 0, 3, 6, …, 21.
		int size = totalCurveCount / 3;
		illCurveIndex = new List<int>();
		allCurve = new List<GameObject>();
		
		int avg = totalCurveCount / size; //取avgOfAverageDistribution作为均匀分布的间隔
		List<int> averageDistribution = new List<int>();
		for (int i = 0; i < totalCurveCount; i = i + avg) {
			averageDistribution.Add(i);			
		}
		// Draws four distinct slots out of the eight, so abnormal curves always sit on multiples
		// of three.
		while(illCurveIndex.Count < 4)
		{
			int index = averageDistribution[Random.Range(0,averageDistribution.Count)];
			if(!illCurveIndex.Contains(index))
			{
				illCurveIndex.Add(index);
			}
			
		}
		
		
		
		// Lays the curves out left to right from local x 0, each starting where the previous one's
		// rendered width ends.
		float accumulation = 0;
		for(int i = 0; i < totalCurveCount; i++)
		{
			GameObject curveObject;
			if(illCurveIndex.Contains(i))
				curveObject = (GameObject)Resources.Load("miniGame4/AbnormalCurve");
			else
				curveObject = (GameObject)Resources.Load("miniGame4/NormalCurve");
			curveObject = (GameObject) Instantiate(curveObject);
			curveObject.transform.parent = transform;
			curveObject.transform.localPosition = new Vector3(accumulation, 0,-0.01f);
			accumulation += curveObject.renderer.bounds.size.x;
			// Abnormal curves are raised by a fixed amount; normal curves on slot positions are
			// lowered slightly; all other curves have their animation frozen on frame 0.
			if(illCurveIndex.Contains(i))
			{
				curveObject.transform.position = new Vector3(curveObject.transform.position.x, curveObject.transform.position.y + 0.126071f , curveObject.transform.position.z);
			}else if(averageDistribution.Contains(i))
			{
				curveObject.transform.position = new Vector3(curveObject.transform.position.x, curveObject.transform.position.y - 0.01409072f , curveObject.transform.position.z);
				properYValueForNormalCurve = curveObject.transform.localPosition.y + upOffset;
			}
			else
			{
				curveObject.GetComponent<PackedSprite>().PlayAnim(0);
				curveObject.GetComponent<PackedSprite>().PauseAnim();
				curveObject.GetComponent<PackedSprite>().SetCurFrame(0);
			}
			allCurve.Add(curveObject);
		}
		// For example, 24 curves spanning 48 units give a unitWidth of 2.
		unitWidth = accumulation / allCurve.Count;
		judgePoint = this.transform.position.x;
		// Subtracting half the total width centres the strip on this object; every curve also gets
		// upOffset, matching properYValueForNormalCurve.
		accumulation = accumulation / 2;	
		for(int i = 0; i < totalCurveCount; i++)
		{
			allCurve[i].transform.localPosition = new Vector3(allCurve[i].transform.localPosition.x - accumulation, allCurve[i].transform.localPosition.y + upOffset, -0.01f);		
			// The id stays with the object while allCurve is rotated, so cures can be matched to
			// illCurveIndex.
			allCurve[i].AddComponent<CurveIndex>();
			allCurve[i].GetComponent<CurveIndex>().curveIndex = i;
			allCurve[i].transform.localScale =   new Vector3(1.042426f,1,1);
		}
	}
	/// <summary>
	/// Releasing anywhere shows the flashing button and hides the plain one; OnTouch swaps them
	/// back.
	/// </summary>
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch t){
		if(cureObject){
			gameScript.transform.root.Find("heartMachine/part3/flashButton").renderer.enabled = true;						
			gameScript.transform.root.Find("heartMachine/part3/button").renderer.enabled = false;
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch t)
	{
		if(gameScript.state == Game4Behaviour.Game4State.curing)
		{
			if(t.source.name == "button"
				|| t.source.name == "flashButton"
				)
			{			
				gameScript.transform.root.Find("heartMachine/part3/flashButton").renderer.enabled = false;
				gameScript.transform.root.Find("heartMachine/part3/button").renderer.enabled = true;
				// currentIndex is the curve found on the judge line in the last Update.
				if(illCurveIndex.Contains(currentIndex))		//解对了			
				{				
					GameObject curveObject = (GameObject)Resources.Load("miniGame4/NormalCurve");
					curveObject = (GameObject) Instantiate(curveObject);
					curveObject.transform.parent = transform;
					// The replacement takes the old curve's x and z, so it scrolls in the same
					// slot.
					curveObject.transform.localPosition = new Vector3(allCurve[currentListIndex].transform.localPosition.x, properYValueForNormalCurve ,allCurve[currentListIndex].transform.localPosition.z);
					curveObject.AddComponent<CurveIndex>();
					curveObject.GetComponent<CurveIndex>().curveIndex = allCurve[currentListIndex].GetComponent<CurveIndex>().curveIndex;
					// Replacing the list entry in place keeps the strip's order; removing the id
					// stops this slot from warning again.
					Destroy(allCurve[currentListIndex]);
					allCurve[currentListIndex] = curveObject;
					illCurveIndex.Remove(currentIndex);
					allCurve[currentListIndex].transform.localScale =   new Vector3(1.042426f,1,1);
					
					animalSounds.playSound(game4Behaviour.animal, AnimalSounds.AnimalSound.satisfied);
					
					// Resets Game4Behaviour's curious timer after a correct cure.
					game4Behaviour.preCuriousTime = Time.time;
					countForIllIndex = 0;	
					Debug.Log("countForIllIndex " + countForIllIndex);
				}else
                {
					Debug.Log("wrong");
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The first frame builds the strip and starts this object's audio; curing logic begins the
		// next frame.
		if(!readyNow) {
			StartUp();	
			audio.Play();
			return;
		}
		if(gameScript.state == Game4Behaviour.Game4State.curing)
		{
			List<int> needIndexs = new List<int>();		//收集哪些需要调整位置.在Update中不能修改集合类的size,所以需要先收集，遍历之后再修改
			
			for(int i = 0; i < totalCurveCount; i++)
			{
				// Moves every curve right at 2 units per second.
				allCurve[i].transform.localPosition = new Vector3(allCurve[i].transform.localPosition.x + speed * Time.deltaTime, allCurve[i].transform.localPosition.y, -0.01f);	
				if(allCurve[i].transform.localPosition.x > unitWidth * 3)
				{
					needIndexs.Add(i);
				}
			}
			// For each curve past the limit, the last list entry moves to the front and is placed
			// one unitWidth left of the former first curve. This relies on allCurve staying
			// ordered left to right.
			for(int i = 0; i < needIndexs.Count; i++)
			{
				allCurve.Insert(0,allCurve[allCurve.Count - 1]);
				allCurve.RemoveAt(allCurve.Count - 1);
				Vector3 temp = allCurve[0].transform.localPosition;
				temp.x = allCurve[1].transform.localPosition.x - unitWidth;
				allCurve[0].transform.localPosition = temp;
			}
			for(int i = 0; i < totalCurveCount; i++){
				// Picks the first curve within half a unitWidth of the judge point; if none is
				// found, the previous currentIndex stays.
				if(Mathf.Abs(allCurve[i].transform.position.x - judgePoint) < unitWidth / 2){
					currentIndex = allCurve[i].GetComponent<CurveIndex>().curveIndex;	
					currentListIndex = i;
					break;
				}
			}	
			
			if(illCurveIndex.Contains(currentIndex))	//当在判断线上的时候需要不停地监视判断点
			{
				gameScript.transform.root.Find("heartMachine/part3/number").GetComponent<PackedSprite>().PlayAnim(0);
				gameScript.transform.root.Find("heartMachine/part3/number").GetComponent<PackedSprite>().PauseAnim();
				gameScript.transform.root.Find("heartMachine/part3/number").GetComponent<PackedSprite>().SetCurFrame(0);
				// A different abnormal curve has reached the line, so its warning is re-armed.
				if(tempIndex != currentIndex)
				{
					tempIndex = currentIndex;
					countFlag = true;
				}
				if(Time.time - preIrregularBeatTime > irregularBeatIntervalTime && countFlag)
				{					
					preIrregularBeatTime = Time.time;
				}
				
				// Flashes the button and plays the warning once for this curve.
				if(countFlag)
				{
					Debug.Log("button blink");
					gameScript.transform.root.Find("heartMachine/part3/flashButton").GetComponent<PackedSprite>().PlayAnim(0);
					audio.PlayOneShot(heartbeatWarningClip);
				}
				if(countFlag)
				{
					countFlag = false;
				}
				
			}else
			{
				// Away from abnormal curves, stops the flash, reverts the number sprite and
				// resumes the heartbeat audio if it has stopped.
				gameScript.transform.root.Find("heartMachine/part3/flashButton").GetComponent<PackedSprite>().PauseAnim();
				gameScript.transform.root.Find("heartMachine/part3/flashButton").GetComponent<PackedSprite>().SetCurFrame(0);
				gameScript.transform.root.Find("heartMachine/part3/number").GetComponent<PackedSprite>().RevertToStatic();
				if(!audio.isPlaying)
				{
					audio.Play();
				}
			}
			// Only curves with world x inside (-1.1, 2.65) stay at the display depth; the others
			// are pushed back to z 20.
			for(int i = 0; i < totalCurveCount; i++){
				if((allCurve[i].transform.position.x > -1.1f) && (allCurve[i].transform.position.x < 2.65f))
				{
					allCurve[i].transform.position = new Vector3(allCurve[i].transform.position.x, allCurve[i].transform.position.y, 1.7674f);
				}else
				{
					allCurve[i].transform.position = new Vector3(allCurve[i].transform.position.x, allCurve[i].transform.position.y, 20);
				}
			}
			// Once every abnormal curve is cured, the state leaves curing, so this block stops
			// running.
			if(illCurveIndex.Count <= 0) {
				gameScript.state = Game4Behaviour.Game4State.gameDone;
				
				gameScript.transform.root.Find("animalChair").GetComponent<PackedSprite>().PlayAnim(0);
				
				animalSounds.playSound(game4Behaviour.animal, AnimalSounds.AnimalSound.happy);
				audio.Stop();
			}
		}
		
	}
}
