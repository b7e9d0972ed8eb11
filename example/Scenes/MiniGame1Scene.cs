using UnityEngine;

public static class MiniGame1Scene {
	public static void Register() {
	}
}
