using UnityEngine;

public class SmearingScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs an AudioSource on this object.
	/// </summary>
	public void PlaySmearingSound(){
		audio.Play();
	}
}
