using UnityEngine;

public static class MiniGame2Scene {
	public static void Register() {
	}
}
