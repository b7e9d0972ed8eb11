using UnityEngine;

public class elevatorPlatformBehaviour : MonoBehaviour {
	private GameObject animal;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void addAnimal(GameObject animal)
	{
		this.animal = animal;
		this.animal.transform.parent = transform;
		// A small negative z puts the animal slightly nearer the camera, in front of the platform.
		this.animal.transform.localPosition = new Vector3(0, 0, -0.01f);
	}

	public GameObject getAnimal()
	{
		return this.animal;
	}
}
