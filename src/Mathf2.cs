using UnityEngine;

public static class Mathf2 {
	/// <summary>
	/// A uniform random int from min to max, both included.
	/// </summary>
	public static int BetterRandomInt(int min, int max) {
		return Random.Range(min, max + 1);
	}
}
