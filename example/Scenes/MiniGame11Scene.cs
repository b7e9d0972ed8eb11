using UnityEngine;

/// <summary>
/// miniGame11, teeth (Game11Behaviour): the hand brings the toothpick, then the brush; the mouth, the
/// bugs, the tools, the foam and the sparks are resources.
/// </summary>
public static class MiniGame11Scene {
	public static void Register() {
		Host.RegisterScene("miniGame11", Scene);
		foreach (string animal in System.Enum.GetNames(typeof(MiniGameAnimal)))
			Host.RegisterResource("miniGame11/facePrefab/" + animal + "FacePrefab", () => Face(animal));
		for (int i = 1; i <= 10; i++) {
			int n = i;
			Host.RegisterResource("miniGame11/bugPrefab/Bug" + n + "Prefab", () => {
				GameObject bug = new GameObject("Bug" + n + "Prefab");
				Build.Sprite(bug, 0.4f, 0.4f, Build.Anim("wiggle", 4, -1));
				return bug;
			});
		}
		Host.RegisterResource("miniGame11/ToothPickPrefab", () => Tool("ToothPickPrefab", "detectPoint"));
		Host.RegisterResource("miniGame11/ToothBrushPrefab", () => Tool("ToothBrushPrefab", "detector"));
		Host.RegisterResource("miniGame11/Foam", () => {
			GameObject foam = new GameObject("Foam");
			Build.Sprite(foam, 0.3f, 0.3f, Build.Anim("grow", 3), Build.Anim("pop", 5));
			return foam;
		});
		Host.RegisterResource("Spark", () => {
			GameObject spark = new GameObject("Spark");
			Build.Art(spark, 0.3f, 0.3f);
			return spark;
		});
	}

	static void Scene() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 5, 0);
		GameObject root = Build.Obj("miniGame11", (Transform)null, 0, 0, 0);
		Game11Behaviour game = root.AddComponent<Game11Behaviour>();
		game.bacteriaBurstClip1 = Build.Sound("burst 1", 0.4f);
		game.bacteriaBurstClip2 = Build.Sound("burst 2", 0.4f);
		game.bacteriaBurstClip3 = Build.Sound("burst 3", 0.4f);
		game.bacteriaPresentClip = Build.Sound("bacteria giggle", 0.3f);
		root.AddComponent<AnimalSounds>();
		root.GetComponent<AudioSource>().clip = Build.Sound("brushing", 1);
		Rigs.Hand("hand", root.transform, new Vector3(4.5f, -3.5f, -3));
		Build.Audio(Build.Obj("sparkSound", root, 0, 0, 0), "sparkle", 1.5f);
	}

	/// <summary>The open mouth, as wide as the view: `bound` is the area to brush, each tooth a spot.</summary>
	static GameObject Face(string animal) {
		GameObject face = new GameObject(animal + "FacePrefab");
		Build.Sprite(face, 40 / 3f, 10, Build.Anim("happy", 6));
		Build.Box(Build.Obj("bound", face, 0, -0.5f, 0), 4, 2.5f, 0.2f);
		for (int i = 0; i < 4; i++)
			Build.Box(Build.Obj("tooth" + (i + 1), face, i - 1.5f, i % 2 == 0 ? 0.5f : -1.5f, 0), 0.5f, 0.5f, 0.2f);
		return face;
	}

	/// <summary>A tool taken from the hand; its working point is the child at its tip.</summary>
	static GameObject Tool(string name, string tip) {
		GameObject tool = new GameObject(name);
		Build.Art(tool, 0.4f, 1.6f);
		Build.Touch(tool, 0.4f, 1.6f);
		Build.Obj(tip, tool, 0, 0, 0);
		return tool;
	}
}
