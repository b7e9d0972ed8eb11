/*
 * Makes every child button report its touches here. A touched button's TextMesh text is parsed as
 * a level number and passed to MainGameScript.setOverrideLevel.
 */
using UnityEngine;

public class DebugButtons : MonoBehaviour {
	// Use this for initialization
	void Start () {
		UnityInputDetectorBehaviour[] buttons = GetComponentsInChildren<UnityInputDetectorBehaviour>();
		foreach(UnityInputDetectorBehaviour button in buttons) {
			button.addExternalListener(gameObject);
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch) {
		TextMesh tex = touch.source.GetComponent<TextMesh>();
		// int.Parse throws if the text is not an integer.
		int lev = int.Parse(tex.text);

		MainGameScript.setOverrideLevel(lev);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
