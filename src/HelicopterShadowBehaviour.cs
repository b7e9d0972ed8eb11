using UnityEngine;

public class HelicopterShadowBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Hides or shows only this renderer, not its children.
	/// </summary>
	public void setVisibility(bool visible)
	{
		renderer.enabled = visible;
	}
}
