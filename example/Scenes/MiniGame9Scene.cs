using UnityEngine;

/// <summary>
/// miniGame9, the blood-pressure pump (Game9Initialization, Game9Behaviour): the head with arms and
/// wrist patch, the cuff brought by the hand, the pump parked until the cuff is on the wrist.
/// </summary>
public static class MiniGame9Scene {
	public static void Register() {
		Host.RegisterScene("miniGame9", Scene);
	}

	static void Scene() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 5, 0);
		GameObject root = Build.Obj("miniGame9", (Transform)null, 0, 0, 0);
		root.AddComponent<Game9Initialization>();
		root.AddComponent<AnimalSounds>();
		Rigs.Hand("hand", root.transform, new Vector3(5.2f, 0.5f, -3));
		GameObject cuff = Build.Obj("onHandPump", root, 5.2f, 0.5f, -3);
		Build.Art(cuff, 1.5f, 1);
		Build.Box(cuff, 1.5f, 1, 0.2f);
		Build.Art(Build.Obj("MiniGame9Background", root, 0, 0, 2), 14, 10);
		// The animal and its blanket lie behind the cuff's drag plane (z 0.4), so a dropped cuff is
		// nearer to the camera than the head's colliders wherever it lies.
		Build.Art(Build.Obj("blanket", root, 0, -3.5f, 1.3f), 14, 3);
		Build.Obj("animalPoint", root, 0, 0, 1);
		Build.Obj("animalMarker", root, 0, -3.5f, 1);
		Build.Art(Build.Obj("point", root, 0, 0, 0.5f), 0.6f, 0.6f);
		// The cuff on the wrist, where the scaled head's WristInterface lies (the Sheep's 0.7 lower)
		Build.Sprite(Build.Obj("bandage", root, 3.1f, -4, -0.3f), 1.5f, 1, Build.Anim("cuff", 3));

		GameObject pump = Build.Obj("pump", root, 0, 0, -0.5f);
		pump.AddComponent<Game9Behaviour>();
		pump.AddComponent<SphereCollider>().radius = 1;
		Build.Audio(pump, "pump", 0.3f);
		Build.Sprite(Build.Obj("bulge", pump, 0, 0, 0), 1, 1, Build.Anim("pressed", 3));
		Build.Art(Build.Obj("PinAxis", pump, -1.2f, 1.2f, -0.1f), 0.1f, 1);
		Build.Sprite(Build.Obj("Air", pump, 0.8f, 0.6f, -0.1f), 1, 1, Build.Anim("puff", 8)).renderer.enabled = false;

		Build.Effect("effect", root.transform, 0, 0, -1, "cheer");
	}
}
