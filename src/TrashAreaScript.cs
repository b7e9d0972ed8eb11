/*
 * Keeps a trash bin area stocked with draggable pieces and counts the pieces it swallows. On
 * iPhones other than iPad the object destroys itself. Each area uses its id as an index into a
 * static amounts list shared by all areas. Update spawns pieces at random points in a child box
 * until the local count reaches that amount. Each trash piece entering the trigger lowers the
 * amount. At zero, a shared 20-second timer later refills it to 4, and for nonzero ids the two
 * wards of that corridor show satisfaction.
 */
using UnityEngine;

using System.Collections.Generic;

public class TrashAreaScript : MonoBehaviour {
	// Number of allowed pieces
	const int maxPieces = 4;
	const int MAX_AMOUNT = 4;

	public GameObject trashPrefab;
	BoxCollider area;

	float spawnZ;

	List<GameObject> pieces;

  /// <summary>
  /// -1 marks an unset timer; Start turns it into float.MaxValue, meaning no refill is pending.
  /// </summary>
  static float nextTime = -1;
  
  public static List<int> amounts; //amounts of spawned
  
  public int id = 2;
  
  public int binIndex;
  
  public AudioClip frogClip;
  public AudioClip duckClip;
  public AudioClip frogBurgClip;
  public AudioClip duckBurgClip;
  public AudioClip trashSpawnClip;
  
  int eatTrashCount;

	// Use this for initialization
	void Start () {
		if(
        Application.platform == RuntimePlatform.IPhonePlayer &&
        iPhoneSettings.generation.ToString().IndexOf("iPad") == -1
      )
    {
		  Destroy(gameObject);
			return;
		}
    
    
    if(nextTime == -1) nextTime = float.MaxValue;
    if(amounts == null) amounts = new List<int>();
		pieces = new List<GameObject>();
		area = transform.FindChild("spawnArea").GetComponent<BoxCollider>();
		transform.FindChild("trashbin").GetComponent<PackedSprite>().PlayAnim(binIndex);
		transform.FindChild("trashbin").GetComponent<PackedSprite>().PauseAnim();
		transform.FindChild("trashbin").GetComponent<PackedSprite>().SetCurFrame(0);
    
    // Grows the shared list so index id exists; e.g. id 2 on an empty list adds three entries of
    // 4.
    while(amounts.Count <= id){
      amounts.Add(MAX_AMOUNT);
    }
	}
	

	// Update is called once per frame
	void Update () {
		// Eaten pieces leave both pieces and amounts[id], so the two stay equal; after a refill
		// from 0, four new pieces spawn.
		while(amounts[id] > pieces.Count){
			spawn();
		}
    
    // The single shared timer refills every bin still empty when it runs out; it is cleared once
    // no bin is empty.
    if(Time.time >= nextTime && amounts[id] <= 0){
      amounts[id] = MAX_AMOUNT;
      if(!amounts.Exists(a => a <= 0)) nextTime = float.MaxValue;
    }
	}
	
	void OnAnimationDone(){
		transform.FindChild("trashbin").GetComponent<PackedSprite>().PlayAnim(binIndex);
		transform.FindChild("trashbin").GetComponent<PackedSprite>().PauseAnim();
		transform.FindChild("trashbin").GetComponent<PackedSprite>().SetCurFrame(0);
	}

	void OnTriggerEnter(Collider  c) {
		if(c.GetComponent<TrashPieceScript>() != null) {
			pieces.Remove(c.gameObject);
      amounts[id]--;
      
      if(amounts[id] <= 0){
        // Each emptied bin restarts the single shared timer, so a bin emptied later delays the
        // refill of every empty bin.
        nextTime = Time.time+20;
        if(id != 0){
          // Maps the corridor to its two wards, e.g. id 2 gives wards 2 and 3.
          FindAnimalOnBedScript.showSatisfiedOnWard((id-1) * 2);
          FindAnimalOnBedScript.showSatisfiedOnWard((id-1) * 2 + 1);
        }
      }
      
			Destroy(c.gameObject);

			// Play animation
			transform.FindChild("trashbin").GetComponent<PackedSprite>().PlayAnim(binIndex);
			transform.FindChild("trashbin").GetComponent<PackedSprite>().PauseAnim();
			transform.FindChild("trashbin").GetComponent<PackedSprite>().SetCurFrame(1);
			
			// Puts the bin back on frame 0 after one second.
			Invoke("OnAnimationDone", 1.0f);
			
			eatTrashCount++;

			// Every fourth piece eaten by this bin plays the burg clip instead; binIndex 0 picks
			// the frog clips, any other value the duck ones.
			if(eatTrashCount >= MAX_AMOUNT)
			{
				if(binIndex == 0)
				{
					audio.PlayOneShot(frogBurgClip);
				}
				else
				{
					audio.PlayOneShot(duckBurgClip);
				}
				eatTrashCount = 0;
			} else if(binIndex == 0)
			{
				audio.PlayOneShot(frogClip);
			}
			else
			{
				audio.PlayOneShot(duckClip);
			}

			return;
		}
	}
	void spawn() {
		GameObject newPiece = Instantiate(trashPrefab) as GameObject;
		// Calculate the spawn point
		Vector3 point = new Vector3();
		// Float Random.Range includes both ends, so the point lies within the box bounds, e.g. min
		// 1 and size 2 give x in [1, 3].
		point.x = area.bounds.min.x + Random.Range(0, area.bounds.size.x);
		point.y = area.bounds.min.y + Random.Range(0, area.bounds.size.y);
		// z comes from this area's own transform, not from the spawn box.
		point.z = transform.position.z;
		// Transform the point
		area.transform.TransformPoint(point);
		newPiece.transform.position = point;
		// Save it
		pieces.Add(newPiece);
	}
}
