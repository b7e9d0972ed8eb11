/*
 * Keeps the bones that are not yet placed, removes each one that reports placed and plays a sound
 * for each removal. When none remain, it sets the X-ray game to Done, a single time. Bones fixed
 * from the start are removed on the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePanelBehaviour : MonoBehaviour {
	private List<GameBoneBehaviour> bonesNeedToBeFixed;
	bool ended;
	// Use this for initialization
	void Start () {
		GameBoneBehaviour[] bones = FindObjectsOfType(typeof(GameBoneBehaviour)) as GameBoneBehaviour[];
		bonesNeedToBeFixed = new List<GameBoneBehaviour>(bones);
	}
	
	// Update is called once per frame
	void Update () {
		if (ended) {
			return;
		}
		
		if (bonesNeedToBeFixed.Count == 0) {
			Game6Behaviour game6 = FindObjectOfType(typeof(Game6Behaviour)) as Game6Behaviour;
			game6.gameState = Game6Behaviour.MiniGame6State.Done;
			ended = true;
		} else {
			// After a removal, i and j both drop by one, so the loop rechecks the shifted index
			// against the shorter count.
			for (int i = bonesNeedToBeFixed.Count, j = 0; j < i; j++) {
				GameBoneBehaviour bone = bonesNeedToBeFixed[j];
				if (bone.placed) {
					bonesNeedToBeFixed.Remove(bone);
					i = i - 1;
					j = j - 1;
					
					GetComponent<AudioSource>().Play();
				}
			}
		}

	}
}
