/*
 * Cycles every AnimationScript in the scene through three animations, one step every four seconds.
 * Start resets them to normal eyes and arms the timer, then Update fires AnimationRight, then
 * AnimationWrong, then AnimationRecovery, and wraps back to the first.
 */
using UnityEngine;

public class AnimationScriptTest : MonoBehaviour {

	private float nextTime;
	/// <summary>
	/// Index of the next animation to fire, kept in the range 0 to 2.
	/// </summary>
	private int toggle = 0;

	void setNextTime() {
		nextTime = Time.time + 4.0f;
	}

	// Use this for initialization
	void Start () {
		AnimationScript[] scripts = FindObjectsOfType(typeof(AnimationScript)) as AnimationScript[];
		foreach (AnimationScript script in scripts) {
			script.showNormalEyes();
		}
		setNextTime();
	}

	// Update is called once per frame
	void Update () {
			if (Time.time > nextTime) {
				// Objects are looked up again on every step, so ones created after Start are
				// included too.
				AnimationScript[] scripts = FindObjectsOfType(typeof(AnimationScript)) as AnimationScript[];
				Debug.Log("toggle " + toggle);
				foreach (AnimationScript script in scripts) {
					switch (toggle) {
						case 0:
							script.AnimationRight();
						break;
						case 1:
							script.AnimationWrong();
						break;
						case 2:
							script.AnimationRecovery();
						break;
					}
				}
				setNextTime();
				toggle++;
				if (toggle > 2) {
					toggle = 0;
				}
			}
	}
}
