using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class wardButtonBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}
	public void animateButton()
	{
		GetComponent<PackedSprite>().PlayAnim(0);
		// Cheers the ward whose id is on the parent wardScript.
		FindAnimalOnBedScript.showSatisfiedOnWard(transform.parent.GetComponent<wardScript>().wardId);
	}
}
