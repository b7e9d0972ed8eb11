using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PackedSprite))]
public class sprayBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Animation 0 with its sound is the spray. RequireComponent makes sure both components exist.
	/// </summary>
	public void sprayWater() {
		GetComponent<PackedSprite>().PlayAnim(0);
		audio.Play();
	}
	
	public void sprayMove() {
		GetComponent<PackedSprite>().PlayAnim(1);
	}
	
	public void sprayPutDown() {
		GetComponent<PackedSprite>().RevertToStatic();
	}
}
