/*
 * Reacts to a left click that lands on this object's own collider by asking the loading scene to
 * bring up "main".
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	
	/// <summary>
	/// Set once a load has started, so later clicks are ignored.
	/// </summary>
	bool loading = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0) && !loading) {
			this.loadMain ();
		}
	}

	void loadMain() {
		Ray ray = camera.ScreenPointToRay(Input.mousePosition); 
		RaycastHit hit = new RaycastHit(); 
		if (collider.Raycast(ray, out hit, float.MaxValue)) { 
			// Skipped while a loading screen instance exists, so loads aren't stacked.
			if(LoadingScreenScript.isInstanceNull()) {
				LoadingScreenScript.nextScene = "main";
				Application.LoadLevelAdditive("loading");
				loading = true;
			}
		}
	}
}
