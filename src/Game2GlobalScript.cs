using UnityEngine;

/// <summary>
/// Attached to a scene object but holds no behaviour.
/// </summary>
public class Game2GlobalScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}


}
