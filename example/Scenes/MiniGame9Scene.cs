using UnityEngine;

public static class MiniGame9Scene {
	public static void Register() {
	}
}
