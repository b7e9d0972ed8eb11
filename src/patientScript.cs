/*
 * Holds a patient's ward, seat, animal and mini-game settings and shows a satisfied mood. The
 * sound plays on every call. The sprite animation plays only if none is running and reverts to
 * static three seconds later.
 */
using UnityEngine;

public class patientScript : MonoBehaviour 
{
	
	public int wardId = -1;
	public int sitId = -1;
	
	public MiniGameAnimal animalType;
	public GameType gameType;
	
	public int patientId;

	public int satisfiedSoundCount;

	private AnimalSounds animalSounds;

	public enum GameType
	{
		miniGame1,
		miniGame2,
		miniGame3,
		miniGame5,
		miniGame6,
		miniGame7,
		miniGame8,
		miniGame9,
		miniGame10,
		miniGame11
	}


	// Use this for initialization
	void Start () {
		animalSounds = FindObjectOfType(typeof(AnimalSounds)) as AnimalSounds;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void showSatisfiedMood()
	{

		animalSounds.playSound(animalType, AnimalSounds.AnimalSound.satisfied);

		if (GetComponent<PackedSprite>().IsAnimating()) {
			return;
		}
		
		GetComponent<PackedSprite>().PlayAnim(0);
		// Do_Nothing keeps the last frame on screen until revertToNormal runs.
		GetComponent<PackedSprite>().GetCurAnim().onAnimEnd = UVAnimation.ANIM_END_ACTION.Do_Nothing;
		Invoke("revertToNormal", 3);
	}


	void revertToNormal(){
		GetComponent<PackedSprite>().RevertToStatic();
	}
}
