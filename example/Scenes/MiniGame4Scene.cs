using UnityEngine;

public static class MiniGame4Scene {
	public static void Register() {
	}
}
