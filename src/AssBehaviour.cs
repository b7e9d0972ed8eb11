/*
 * Spawns a splash sprite at a random point on one of its box colliders, and while the syringe's
 * state is syingeMove it shakes the object sideways at random intervals. Update counts frames down
 * and starts the first iTween move. iTween calls OnMoveDone when each move finishes; it flips and
 * shrinks the offset and chains the next move through MoveOnce until the swing is tiny.
 * OnAnimationDone then clears isShaking and rearms the countdown.
 */
using UnityEngine;

public class AssBehaviour : MonoBehaviour {
	
	private GameObject syringe;
	public GameObject splash;
	private bool isShaking;
	
	private Vector3 pos;
	private int shakingCount;
	private Vector3 mid;
	private float widthOfShaking;
	// Use this for initialization
	void Start () {
		splash = (GameObject)Object.Instantiate(Resources.Load("miniGame1/liquidSplash"));
		splash.transform.parent = transform;
		splash.transform.position = GetARandomPointOn();
		isShaking = false;
		
		syringe = transform.root.Find("Syringe").gameObject;
		shakingCount = Random.Range(50,200);
	}
	
	// Update is called once per frame
	void Update () {
		if(syringe.GetComponent<SyringeBehaviour>().state == SyringeBehaviour.Game1State.syingeMove){
			if(isShaking == false ){
				// The countdown only runs while idle in syingeMove; Random.Range(50,200) yields 50
				// to 199, so a shake starts that many plus one frames later.
				if((shakingCount -= 1) < 0){
					// The rest position is captured once per shake, so every chained MoveFrom
					// returns to the same point.
					pos = transform.position;
					isShaking = true;
					
					mid = pos;	
					widthOfShaking = 0.1f;
					iTween.MoveFrom(
					gameObject, 
					iTween.Hash("position", new Vector3(pos.x + widthOfShaking, pos.y, pos.z), "time" , 0.02f, 
					"easetype", iTween.EaseType.linear, "oncomplete", "OnMoveDone", "oncompletetarget", gameObject));
				}
			}
		}
	}
	
	//move the ass sprite in one way
	private void MoveOnce() {
		iTween.MoveFrom(
				gameObject, 
				iTween.Hash("position", new Vector3(pos.x + widthOfShaking, pos.y, pos.z), "time" , 0.02f, 
				"easetype", iTween.EaseType.linear, "oncomplete", "OnMoveDone", "oncompletetarget", gameObject));
	}
	
	//the event listener for when the ass sprite finish one move
	private void OnMoveDone() {
		// The offset reverses and shrinks by 10% per move: 0.1, -0.09, 0.081 and so on. It drops
		// below 0.01 on the 22nd call, so a shake is 22 moves of 0.02 s each.
		widthOfShaking *= -1;
		widthOfShaking *= 0.9f;
		if(Mathf.Abs(widthOfShaking) < 0.01f){
			OnAnimationDone();
		}else {
			MoveOnce();	
		}
	}
	
	//the event listener for when the animation is done
	private void OnAnimationDone() {
		isShaking = false;
		shakingCount = Random.Range(50,200);	
	}
	
	/// <summary>
	/// Needs at least one BoxCollider on this object or its children, because with none index 0 is
	/// out of range. The collider's local center is added to the world position without scaling,
	/// and z moves half the collider depth toward lower z.
	/// </summary>
	public Vector3 GetARandomPointOn(){
		BoxCollider shape;
		BoxCollider[] shapes = GetComponentsInChildren<BoxCollider>();
		int shapeIndex = Random.Range(0, shapes.Length);
		shape = shapes[shapeIndex];
		Vector3 ret = new Vector3(transform.position.x + shape.center.x, transform.position.y + shape.center.y, transform.position.z - shape.size.z/2);
		return ret;
	}
	
}
