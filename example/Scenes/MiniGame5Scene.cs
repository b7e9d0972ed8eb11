using UnityEngine;

public static class MiniGame5Scene {
	public static void Register() {
	}
}
