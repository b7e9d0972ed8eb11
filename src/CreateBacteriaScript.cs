/*
 * Spawns four bacteria at random spots inside this object's box collider, each picked without
 * repeats from the five assigned prefabs, and sets count to that number; Game2Behaviour watches
 * count for zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateBacteriaScript : MonoBehaviour {

	public GameObject bacteria1;
	public GameObject bacteria2;
	public GameObject bacteria3;
	public GameObject bacteria4;
	public GameObject bacteria5;
	public int count;

	List<GameObject> bacterias = new List<GameObject>();
	int beginningBacteriaNumber = 4;
	// Use this for initialization
	void Start () {
		count = beginningBacteriaNumber;
		bacterias.Add(bacteria1);
		bacterias.Add(bacteria2);
		bacterias.Add(bacteria3);
		bacterias.Add(bacteria4);
		bacterias.Add(bacteria5);

		for (int i = 0; i < beginningBacteriaNumber; i++)
		{
			BoxCollider col = GetComponent<BoxCollider>();
			// Each axis offset is at most 80% of the collider's half-extent, so with a collider 2
			// units wide, x lands within ±0.8 of the center; z is fixed at 0.
			Vector3 targetPos = new Vector3(transform.position.x + Random.Range(-0.8f,0.8f) * col.bounds.size.x/2, transform.position.y + Random.Range(-0.8f,0.8f) * col.bounds.size.y/2, 0);
			int id = Random.Range(0, bacterias.Count);
			Instantiate(bacterias[id], targetPos, Quaternion.identity);
			// Removing the used prefab prevents repeats, so beginningBacteriaNumber must not
			// exceed the five prefabs in the list.
			bacterias.RemoveAt(id);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
	

}
