using UnityEngine;

public static class AnimationTestScene {
	public static void Register() {
	}
}
