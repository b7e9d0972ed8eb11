/*
 * Starts radio music and its animation only if nothing is playing, then marks both wards of this
 * corridor satisfied. The corridor is the id of a TrashAreaScript under the radio's parent, e.g.
 * id 3 gives wards 4 and 5.
 */
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(AudioSource))]

public class radioBehaviour : MonoBehaviour {

  private bool flag = true;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void playMusic()
	{
		if(!audio.isPlaying)
		{
			audio.Play();
			gameObject.GetComponent<PackedSprite>().PlayAnim(0);

			int corridor = transform.parent.GetComponentInChildren<TrashAreaScript>().id;
			FindAnimalOnBedScript.showSatisfiedOnWard((corridor - 1) * 2);
			FindAnimalOnBedScript.showSatisfiedOnWard((corridor - 1) * 2 + 1);
		}
	}
	
	private void animateRadio()
	{
		if(audio.isPlaying)
		{
			gameObject.GetComponent<PackedSprite>().DoAnim(0);
		}
	}
}
