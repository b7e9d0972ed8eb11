/*
 * Play button that can switch off its own BoxCollider through disableButton.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class PlayButtonBehaviour : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}
	
	public void disableButton()
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}
}
