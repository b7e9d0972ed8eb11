using UnityEngine;

public static class MiniGame3Scene {
	public static void Register() {
	}
}
