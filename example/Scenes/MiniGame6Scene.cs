using UnityEngine;

public static class MiniGame6Scene {
	public static void Register() {
	}
}
