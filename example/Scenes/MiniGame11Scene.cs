using UnityEngine;

public static class MiniGame11Scene {
	public static void Register() {
	}
}
