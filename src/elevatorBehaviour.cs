/*
 * Fronts an elevator. It forwards light calls to a child light and plays up or down animations. It
 * stores an animal on a child platform and then starts moving down. isElevatorMoving reports only
 * whether any animation is playing.
 */
using UnityEngine;

public class elevatorBehaviour : MonoBehaviour {
 
	private elevatorLightBehaviour elevatorLight;
	private elevatorPlatformBehaviour elevatorPlatform;
	// Use this for initialization
	void Start () 
	{
		// Children are looked up only here, so calls made before Start would hit null fields.
		elevatorLight = GetComponentInChildren<elevatorLightBehaviour>();
		elevatorPlatform = GetComponentInChildren<elevatorPlatformBehaviour>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void lightOn()
	{
		elevatorLight.lightOn();
	}
	
	public void lightOff()
	{
		elevatorLight.lightOff();
	}
	

	public void moveDown()
	{
		animation.Play("elevatorGoDownAnimation");
	}

	public void moveUp()
	{
		animation.Play("elevatorGoUpAnimation");
	}

	public bool isElevatorMoving()
	{
		return animation.isPlaying;
	}

	public void addAnimal(GameObject animal)
	{
		elevatorPlatform.addAnimal(animal);
		moveDown();
	}

	public GameObject getAnimal()
	{
		return elevatorPlatform.getAnimal();
	}
}
