using UnityEngine;

public static class MiniGame10Scene {
	public static void Register() {
	}
}
