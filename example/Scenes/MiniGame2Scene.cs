using UnityEngine;

/// <summary>
/// miniGame2, the ear scope then the bacteria. Stage 1 (the head, the scope in the
/// hand) is seen by `faceGame/camera` at the origin; stage 2 (the bacteria on `Background`, the
/// scope `gameScope` at z 0) by `bacteriaGame/camera` at x 50. Both cameras show 100 pixels a unit.
/// </summary>
public static class MiniGame2Scene {

	public static void Register() {
		Host.RegisterScene("miniGame2", Scene);
		for (int i = 1; i <= 5; i++) {
			string name = "bacteria" + i;
			Host.RegisterResource("miniGame2/" + name, () => Bacteria(name));
		}
	}

	static void Scene() {
		GameObject face = Build.Obj("faceGame", (Transform)null, 0, 0, 0);
		face.AddComponent<FaceGameScript>();
		Build.Camera("camera", face.transform, new Vector3(0, 0, -10), 3.84f, 0);
		// The head replaces the children of the FaceImageScript object on its first Update.
		GameObject image = Build.Obj("faceImage", face, 0, 0, 0);
		image.AddComponent<FaceImageScript>();
		Build.Art(Build.Obj("headPlaceholder", image, 0, 0, 0), 5, 5);
		Build.Obj("animalMarker", (Transform)null, 0, -3.2f, 0);

		GameObject scope = Build.Obj("faceScope", (Transform)null, 3.2f, -2, -1);
		Build.Sprite(scope, 1, 1, Build.Anim("light", 2, -1));
		Build.Touch(scope, 1, 1);
		Build.Obj("checkPoint", scope, 0, 0.3f, 0);
		Rigs.Hand("scopeHand", null, new Vector3(3.2f, -2, -1));

		GameObject bacteria = Build.Obj("bacteriaGame", (Transform)null, 50, 0, 0);
		bacteria.AddComponent<Game2Behaviour>();
		bacteria.AddComponent<Game2GlobalScript>();
		Camera c = Build.Camera("camera", bacteria.transform, new Vector3(0, 0, -10), 3.84f, 0);
		c.enabled = false;
		GameObject gameScope = Build.Obj("gameScope", (Transform)null, 50, -3, 0);
		gameScope.AddComponent<ScopeScript>();
		Build.Art(Build.Obj("scopemodel", gameScope, 0, 0, -0.5f), 1.5f, 1.5f);
		GameObject background = Build.Obj("Background", (Transform)null, 50, 0.5f, 1);
		Build.Art(background, 10, 7);
		Build.Box(background, 8, 5, 0.1f);
		CreateBacteriaScript cb = background.AddComponent<CreateBacteriaScript>();
		cb.bacteria1 = (GameObject)Resources.Load("miniGame2/bacteria1");
		cb.bacteria2 = (GameObject)Resources.Load("miniGame2/bacteria2");
		cb.bacteria3 = (GameObject)Resources.Load("miniGame2/bacteria3");
		cb.bacteria4 = (GameObject)Resources.Load("miniGame2/bacteria4");
		cb.bacteria5 = (GameObject)Resources.Load("miniGame2/bacteria5");
		Build.Effect("effect", null, 50, 0, -1, "sparkle");
	}

	/// <summary>A bacterium: idle, `caught`, then `blast`; its three sounds.</summary>
	static GameObject Bacteria(string name) {
		GameObject b = new GameObject(name);
		Build.Sprite(b, 0.8f, 0.8f, Build.Anim("idle", 4, -1), Build.Anim("caught", 4, -1), Build.Anim("blast", 5));
		Build.Audio(b);
		BacteriaScript s = b.AddComponent<BacteriaScript>();
		s.dieClip = Build.Sound(name + " die", 0.5f);
		s.scareClip = Build.Sound(name + " scare", 0.5f);
		s.presentClip = Build.Sound(name + " present", 0.5f);
		return b;
	}
}
