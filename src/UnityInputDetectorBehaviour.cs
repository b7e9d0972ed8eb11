using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns presses of the pointer on this object's collider into touch messages: OnTouch on the press,
/// OnTouchRelease on a release over the same collider, OnTouchReleaseAnywhere on the release wherever
/// it is. They go to this object until the first external listener is added, and from then on only to
/// the listeners added and not removed.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour {

	private static Camera inputCamera;
	private List<GameObject> listeners;
	private UnityInputDetectorTouch touch;

	public static Camera getCamera() {
		return inputCamera;
	}

	/// <summary>
	/// The camera touches are cast from; null means the main camera.
	/// </summary>
	public static void setCamera(Camera c) {
		inputCamera = c;
	}

	public void addExternalListener(GameObject listener) {
		if (listeners == null) listeners = new List<GameObject>();
		if (!listeners.Contains(listener)) listeners.Add(listener);
	}

	public void removeExternalListener(GameObject listener) {
		if (listeners != null) listeners.Remove(listener);
	}

	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			if (isTouched()) {
				touch = new UnityInputDetectorTouch();
				touch.source = this;
				send("OnTouch", touch);
			}
		} else if (Input.GetMouseButtonUp(0) && touch != null) {
			UnityInputDetectorTouch released = touch;
			touch = null;
			if (isTouched()) send("OnTouchRelease", released);
			send("OnTouchReleaseAnywhere", released);
		}
	}

	/// <summary>
	/// Whether the nearest enabled collider under the pointer belongs to this object.
	/// </summary>
	bool isTouched() {
		Camera c = inputCamera != null ? inputCamera : Camera.main;
		RaycastHit hit;
		if (c == null || !Physics.Raycast(c.ScreenPointToRay(Input.mousePosition), out hit)) return false;
		return hit.collider.gameObject == gameObject;
	}

	void send(string message, UnityInputDetectorTouch t) {
		if (listeners == null) {
			gameObject.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
			return;
		}
		foreach (GameObject listener in listeners.ToArray()) {
			if (listener != null) listener.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
		}
	}
}
