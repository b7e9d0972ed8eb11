using UnityEngine;

public static class MiniGame8Scene {
	public static void Register() {
	}
}
