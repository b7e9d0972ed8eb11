/*
 * Sets up the bump-treatment minigame. It loads the head prefab for the animal stored in
 * DataStore, places it on screen, and scatters five bump objects over the head's child colliders.
 * Start runs initBackground, initPositions and createBumps in that order, because positions come
 * from the head's colliders and bumps are drawn from those positions. bumpList is public and
 * shared with FaceScript, which removes cured bumps and treats an empty list as the end of the
 * game.
 */
using UnityEngine;
using System.Collections;

public class BumpCreatorScript : MonoBehaviour
{
	private const float posZ = -0.2f;
	public GameObject bumpPrefab;
	public GameObject bumpCreamPrefab1;
	public GameObject bumpCreamPrefab2;
	public GameObject bumpCreamPrefab3;
	public MiniGameAnimal miniGameAnimal;
	private GameObject animalFace;
	/// <summary>
	/// Candidate spots, two per eligible collider; createBumps removes each spot it uses so no two
	/// bumps share one.
	/// </summary>
	private ArrayList bumpPosisions = new ArrayList ();
	public ArrayList bumpList = new ArrayList ();
	private ArrayList animalFaces = new ArrayList ();
	private BoxCollider[] boxColliders = new BoxCollider[100];
	void Awake ()
	{
	}
	
	void Start ()
	{
		initBackground ();
		initPositions ();
		createBumps ();
	}

	void initBackground ()
	{	
		miniGameAnimal = DataStore.GetInstance ().AnimalType;
		string animalFilename = miniGameAnimal.ToString ();
		GameObject animalPrefab = (GameObject)Resources.Load ("heads/Head-" + animalFilename + " Prefab");
		animalFace = (GameObject)Instantiate (animalPrefab, new Vector3 (0, -0.5f,0), Quaternion.identity);
		animalFace.AddComponent<FaceScript>();
		Transform dst = GameObject.Find ("animalMarker").transform;
		animalFace.transform.position = dst.position;
		animalFace.transform.localScale *= 0.9f;
		
		Vector3 bottom = GameObject.Find ("bottomMarker").transform.position;
		// The face ends at animalMarker minus this offset, i.e. 2·animal − bottom, as far beyond
		// animalMarker as bottomMarker is on the other side.
		Vector3 delta = bottom - dst.position;
		
		animalFace.transform.position -= delta;
		
		animalFace.GetComponent<AnimationScript>().showNormalEyes ();
	}

	void initPositions ()
	{
		boxColliders = animalFace.GetComponentsInChildren<BoxCollider> ();
		foreach (BoxCollider c in boxColliders) {
			// Skips the head's own root collider and both eye colliders, so bumps land only on the
			// other child colliders.
			if(c == animalFace.GetComponent<BoxCollider>()){continue;}
			if(c.name == "EyeLeft"){continue;}
			if(c.name == "EyeRight"){continue;}
			for(int i = 0; i < 2; i++){
			// The random factor times half the size keeps each spot within the inner 80% of the
			// collider's extent; for width 1, x stays within ±0.4 of the collider's position.
			bumpPosisions.Add (new Vector3 (c.transform.position.x + Random.Range(-0.8f,0.8f) * c.bounds.size.x / 2, 
			             c.transform.position.y + Random.Range(-0.8f,0.8f) * c.bounds.size.y / 2, posZ));
			}
		}
	}

	void createBumps ()
	{
		// Needs at least five stored spots, so at least three eligible colliders.
		for (int i = 0; i < 5; i++) {
			int index = Random.Range (0, bumpPosisions.Count);
			Vector3 position = (Vector3)bumpPosisions [index];
			bumpPosisions.RemoveAt (index);
			GameObject bumpClone = (GameObject)Instantiate (bumpPrefab, position, Quaternion.identity);
			bumpList.Add (bumpClone);
		}
	}

	void Update ()
	{
	}
}
