using UnityEngine;

public static class TransitionScenes {
	public static void Register() {
	}
}
