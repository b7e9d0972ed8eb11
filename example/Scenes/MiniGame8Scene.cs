using UnityEngine;

/// <summary>
/// miniGame8, the flower against the bugs: after the x-ray, holding the pointer
/// pushes the flower toward it, and every bug the flower touches dies.
/// </summary>
public static class MiniGame8Scene {
	public static void Register() {
		Host.RegisterScene("miniGame8", Make);
	}

	static void Make() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -20), 7.5f, 0);
		GameObject root = Build.Obj("miniGame8", (Transform)null, 0, 0, 0);
		// The x-ray before Game8Behaviour, so that its Start runs first.
		Rigs.XRay("xrayanimation", root.transform, new Vector3(0, 0, 2));

		GameObject bugs = Build.Obj("bugs", root, 0, 0, 0);
		bugs.AddComponent<Game8MiniGameBehaviour>();
		float[] at = { -4, 3, 4, 3.5f, 3, -4 };
		for (int i = 0; i < at.Length; i += 2) {
			GameObject bug = Build.Obj("bug" + (i / 2 + 1), bugs, at[i], at[i + 1], 0);
			Build.Sprite(bug, 1.5f, 1.5f, Build.Anim("fly", 4, -1), Build.Anim("chrysanthemum", 8));
			Build.Box(bug, 1.5f, 1.5f, 1);
			bug.AddComponent<Rigidbody>().useGravity = false;
			Build.Audio(bug);
			BugBehaviour b = bug.AddComponent<BugBehaviour>();
			b.dieClip = Build.Sound("bug pop", 0.5f);
			b.presentClip = Build.Sound("bug laugh", 0.8f);
		}

		GameObject flower = Build.Obj("flower", root, 0, -1, 0);
		Build.Art(flower, 2, 2);
		Build.Box(flower, 2, 2, 1);
		Rigidbody fb = flower.AddComponent<Rigidbody>();
		fb.useGravity = false;
		fb.drag = 0.3f;
		fb.constraints = RigidbodyConstraints.FreezePositionZ;
		flower.AddComponent<FlowerBehaviour>();
		Build.Sprite(Build.Obj("face", flower, 0, 0, -0.1f), 1, 1, Build.Anim("worried", 4, -1));

		// Walls at the screen's edges keep the bugs in.
		float[] walls = { 0, 8, 22, 1, 0, -8, 22, 1, -10.5f, 0, 1, 17, 10.5f, 0, 1, 17 };
		for (int i = 0; i < walls.Length; i += 4)
			Build.Box(Build.Obj("wall", root, walls[i], walls[i + 1], 0), walls[i + 2], walls[i + 3], 2);

		Build.Effect("effect", root.transform, 0, 0, -2, "stars");
		Build.Obj("animalSounds", (Transform)null, 0, 0, 0).AddComponent<AnimalSounds>();
		root.AddComponent<Game8Behaviour>();
	}
}
