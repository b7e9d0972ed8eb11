using UnityEngine;

public static class MiniGame7Scene {
	public static void Register() {
	}
}
