/*
 * Builds the head shown in the face stage. On its first Update, after Start has read the animal
 * type, it removes existing children, loads the Resources prefab named after the animal, strips
 * its FaceScript, then parents, scales and aligns the head to the scene markers. showMarker,
 * called by FaceGameScript, attaches a glow to the head's earMarker, so it needs the head to
 * exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class FaceImageScript : MonoBehaviour {

	public MiniGameAnimal animalType;

	MiniGameAnimal prev;

	public GameObject animal;
	
	public GameObject earGlowPrefab;
	
	bool firstSet = false;
	
	// Use this for initialization
	void Start () {
		animalType = DataStore.GetInstance ().AnimalType;
	}
	
	// Update is called once per frame
	void Update () {
		if (!firstSet) {
			firstSet = true;
			// Children are collected first because DestroyImmediate removes them at once, which
			// would shift the indices during the loop.
			List<GameObject> odlChildren = new List<GameObject>();
			for (int i = 0; i < transform.childCount; i++) {
				odlChildren.Add (transform.GetChild (i).gameObject);
			}

			foreach (GameObject child in odlChildren) {
				if (Application.isPlaying) {
					Destroy (child);
				} else {
					DestroyImmediate (child);
				}
			}

			string animalName = animalType.ToString();
			GameObject original = (GameObject)Resources.Load ("heads/Head-" + animalName + " Prefab");
			
			animal = (GameObject)Instantiate (original);
            Vector3 markerPosition = animal.transform.Find("earMarker").position;
            markerPosition.z--;
            animal.transform.Find("earMarker").position = markerPosition;

			if (Application.isPlaying) {
				Destroy (animal.GetComponent<FaceScript> ());
			} else {
				DestroyImmediate (animal.GetComponent<FaceScript> ());
			}
			
			prev = animalType;
			animal.transform.parent = transform;
			animal.transform.localPosition = new Vector3(0, 0, 0);
			animal.transform.localScale *= 0.9f;
			
			Transform animalMarker = GameObject.Find("animalMarker").transform;
			animal.transform.position = animalMarker.position;
			//make the bottom point comes to the base point
			Vector3 curBottomPoint = GameObject.Find("bottomMarker").transform.position;
			Vector3 delta = curBottomPoint - animalMarker.position;
			
			// Example: animalMarker at y 0 and bottomMarker at y -1 give a delta of -1, so the
			// head moves up by 1; if bottomMarker is part of the head, it ends up on animalMarker.
			animal.transform.position -= delta;
			AnimationScript animalAnimation = animal.GetComponent<AnimationScript> ();

			// Start has not yet run on the new head, so these calls only record the state, and
			// AnimationScript.Start applies it.
			animalAnimation.AnimationDefault ();
            animalAnimation.showNormalEyes();
		}
	}
	
	public void showMarker(){
		Debug.Log ("adding glow");
		GameObject glow = Instantiate (Resources.Load ("pointMark")) as GameObject;
		glow.GetComponent<PackedSprite>().PlayAnim("red");
        Transform earPos = animal.transform.FindChild("earMarker");
		glow.transform.parent = earPos.transform;
		// The small negative local z places the glow just off the marker's plane.
		glow.transform.localPosition = Vector3.zero + new Vector3 (0, 0, -0.001f);
	}

}
