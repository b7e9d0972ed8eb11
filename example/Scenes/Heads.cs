using UnityEngine;

public static class Heads {
	public static void Register() {
	}
}
