using UnityEngine;

/// <summary>
/// miniGame10, eye drops (Game10Behaviour, TubeBehaviour, EyeBehaviour1): the head in tears (it comes
/// from Game10Behaviour.Start) and the tube brought by the hand.
/// </summary>
public static class MiniGame10Scene {
	public static void Register() {
		Host.RegisterScene("miniGame10", Scene);
		// The prefab that only the tube's field refers to
		Host.RegisterResource("miniGame10/eyedrop", () => {
			GameObject drop = new GameObject("eyedrop");
			Build.Sprite(drop, 0.2f, 0.3f, Build.Anim("drop", 6));
			return drop;
		});
	}

	static void Scene() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 5, 0);
		GameObject root = Build.Obj("miniGame10", (Transform)null, 0, 0, 0);
		root.AddComponent<AnimalSounds>();
		Build.Obj("animalMarker", root, 0, -4, 0);
		Rigs.Hand("tubeHand", root.transform, new Vector3(4.5f, -3, -3));

		// Nothing in the game moves the state to Curing, so it is set here. TubeBehaviour takes
		// its position as the lower-left corner: the collider is shifted to match.
		GameObject tube = Build.Obj("tube", root, 4.5f, -3, -3);
		tube.AddComponent<Game10Behaviour>().state = Game10Behaviour.Game10State.Curing;
		tube.AddComponent<TubeBehaviour>().eyedropPrefab = (GameObject)Resources.Load("miniGame10/eyedrop");
		Build.Sprite(tube, 0.3f, 0.6f, Build.Anim("squeeze", 4));
		Build.Box(tube, 0.3f, 0.6f, 0.2f).center = new Vector3(0.15f, 0.3f, 0);
		Build.Audio(tube, "eye drop", 0.3f);

		Build.Effect("effect", root.transform, 0, 0, -1, "cheer");
	}
}
