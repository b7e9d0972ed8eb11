/*
 * Instantiates the ass prefab for the current animal, for example
 * "miniGame1/assPrefab/BearAssPrefab", and names it "ass" so other scripts find it. It is placed
 * at a fixed local position, then its world y is dropped to the camera's bottom edge, camera y
 * minus orthographicSize.
 */
using UnityEngine;

public class miniGame1 : MonoBehaviour {
    public MiniGameAnimal animal;
	private GameObject ass;
	private Vector3 fixPosition = new Vector3(20.76f, 8.5f, 23f);
	// Use this for initialization
	void Start () {
        animal = DataStore.GetInstance().AnimalType;
        ass = (GameObject)Object.Instantiate(Resources.Load("miniGame1/assPrefab/" + System.Enum.GetName(typeof(MiniGameAnimal), animal)  + "AssPrefab"));
		ass.name = "ass";
		ass.transform.parent = transform;
		ass.transform.localPosition = fixPosition;
		fixPosition = ass.transform.position;
		fixPosition.y = Camera.main.transform.position.y - Camera.main.orthographicSize;
		ass.transform.position = fixPosition;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
