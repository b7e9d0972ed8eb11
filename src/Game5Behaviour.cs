using UnityEngine;
using System.Collections.Generic;

public class Game5Behaviour : MonoBehaviour {
	
	public ItemBehaviour[] allObjects; // should be used by hand only
	public int numberOfObject; // should be used by hand only
	public bool itemReady;
	
	public Dictionary<int, Vector3> allCorrectPosition = new Dictionary<int, Vector3> ();
	public Dictionary<int, ItemBehaviour> allItemInstance = new Dictionary<int, ItemBehaviour> ();
	
	public void RemoveItem(int id) {
		allCorrectPosition.Remove (id);
		allItemInstance.Remove (id);
	}

	/// <summary>
	/// Runs in Awake so the dictionaries are filled before any Start reads them; keys are array
	/// indices shared by both dictionaries.
	/// </summary>
	void Awake() {
		allObjects = FindObjectsOfType (typeof(ItemBehaviour)) as ItemBehaviour[];
		
		for (int i = 0; i < allObjects.Length; ++i) {
			allItemInstance.Add(i, allObjects[i]);
		}
		
		for (int i = 0; i < allObjects.Length; ++i) {
			// Scene positions are saved as the targets before the items are moved off-screen to
			// (100,100,100).
			allCorrectPosition.Add(i, allObjects[i].transform.position);
		}
		
		numberOfObject = allObjects.Length;
		for (int i = 0; i < allObjects.Length; ++i) {
			allObjects[i].transform.position = new Vector3(100, 100, 100);
		}
		
		itemReady = true;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
