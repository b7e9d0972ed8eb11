using UnityEngine;

public static class MainScene {
	public static void Register() {
	}
}
