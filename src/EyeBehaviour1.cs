using UnityEngine;
//目前废弃
public class EyeBehaviour1 : MonoBehaviour {
	/// <summary>
	/// Eye-drop count field with no other behaviour.
	/// </summary>
	public int eyedropsCount ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
