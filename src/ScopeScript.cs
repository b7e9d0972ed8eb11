/*
 * Lets the player drag this object under Game2Behaviour's camera by polling mouse button 0 each
 * frame. On the press frame it stores the offset from pointer to object at the object's depth, on
 * held frames it moves the object while keeping that offset, and on release it clears the pressed
 * state.
 */
using UnityEngine;

public class ScopeScript : MonoBehaviour {

	Game2Behaviour game;

	bool bmouseDown = false;
	Vector3 screenPoint;
	Vector3 offset;

	// Use this for initialization
	void Start () {
		game = (Game2Behaviour)FindObjectOfType (typeof(Game2Behaviour));
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0) && bmouseDown == true){	
			MyMouseDrag ();
		}else if (Input.GetMouseButton(0) && bmouseDown == false){
			MyMouseDown ();
		}else if (!Input.GetMouseButton(0) && bmouseDown == true){
			MyMouseUp ();
		}
	}
	
	void MyMouseDown(){
		screenPoint = game.getCamera().WorldToScreenPoint(gameObject.transform.position); 
		offset = gameObject.transform.position - game.getCamera().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)); 
		bmouseDown = true;
	}
	
	void MyMouseDrag(){
		Vector3 currentPosition = game.getCamera().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)) + offset; 
		if(!assertCameraSeePoint(currentPosition)){
			Debug.Log("Cannot see it!");
			return;
		}
		transform.position = currentPosition;
		
	}

	bool assertCameraSeePoint(Vector3 point){
		bool inIt = false;
		Vector3 viewportPoint = game.getCamera().WorldToViewportPoint(point); 
		// Accepts only points in front of the camera whose viewport x and y lie from 0 to 1; a
		// point at viewport x 1.2 is refused, so the scope stays at its last accepted position.
		if(viewportPoint.z > 0){
			if(new Rect (0, 0, 1, 1).Contains(viewportPoint)){
				inIt = true;
			}
		}
		return inIt;
	}

	void MyMouseUp(){
		bmouseDown = false;
	}
}
