using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class HelicopterRotorBehaviour : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clip 0 starts the rotor, 1 runs it at full speed, 2 stops it.
	/// </summary>
	public void startRotor()
	{
		GetComponent<PackedSprite>().PlayAnim(0);
	}

	public void stopRotor()
	{
		GetComponent<PackedSprite>().PlayAnim(2);
	}

	public void startFullRotor()
	{
		GetComponent<PackedSprite>().PlayAnim(1);
	}
}
