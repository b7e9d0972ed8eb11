using UnityEngine;

/// <summary>
/// miniGame1, the injection, and its resources `miniGame1/...`. The ass is put by the
/// code at root-local (20.76, camera bottom, 23); the camera looks at it from z 13. Each ass has one
/// target spot, so the liquid splash marks the spot the needle must reach.
/// </summary>
public static class MiniGame1Scene {

	public static void Register() {
		Host.RegisterScene("miniGame1", Scene);
		foreach (MiniGameAnimal a in System.Enum.GetValues(typeof(MiniGameAnimal))) {
			string name = a + "AssPrefab";
			Host.RegisterResource("miniGame1/assPrefab/" + name, () => Ass(name));
		}
		Host.RegisterResource("miniGame1/liquidSplash", () => {
			GameObject s = new GameObject("liquidSplash");
			Build.Sprite(s, 0.5f, 0.5f, Build.Anim("splash", 4, -1));
			return s;
		});
		Host.RegisterResource("miniGame1/pimple", () => Visual("pimple", 0.4f));
		Host.RegisterResource("miniGame1/smile", () => Visual("smile", 1));
		Host.RegisterResource("miniGame1/band", () => {
			GameObject b = Visual("band", 1.2f);
			Build.Box(b, 1.2f, 0.6f, 0.2f);
			Build.Effect("effect", b.transform, 0, 0, -0.1f, "sparkle");
			return b;
		});
	}

	static void Scene() {
		GameObject root = Build.Obj("miniGame1", (Transform)null, 0, 0, 0);
		root.AddComponent<miniGame1>();
		root.AddComponent<AnimalSounds>();
		Build.Camera("Main Camera", root.transform, new Vector3(20.76f, 8.5f, 13), 5, 0);
		Build.Art(Build.Obj("background", root, 20.76f, 8.5f, 30), 14, 10);

		// The needle tip is the syringe's origin; its grab box is just above it, so a drag from the
		// box's centre to the spot brings the tip within reach.
		GameObject syringe = Build.Obj("Syringe", root, 24, 10, 21);
		syringe.AddComponent<SyringeBehaviour>();
		Build.Touch(syringe, 0.8f, 1.2f).GetComponent<BoxCollider>().center = new Vector3(0, 0.15f, 0);
		Build.Audio(syringe, "injection", 1);
		Build.Art(Build.Obj("container", syringe, 0, 1.3f, 0), 0.6f, 2);
		Build.Art(Build.Obj("liquid", syringe, 0, 0.8f, -0.01f), 0.5f, 1);
		GameObject button = Build.Obj("pushbutton", syringe, 0, 2.5f, -0.05f);
		Build.Art(button, 0.8f, 0.4f);
		Build.Touch(button, 0.8f, 0.4f);
		Build.Box(Build.Obj("pinhead", syringe, 0, 0, 0.2f), 0.1f, 0.1f, 0.05f);

		Rigs.Hand("PandaHandPrefab", root.transform, new Vector3(24, 10, 21));
		Build.Audio(Build.Obj("bandaidSound", root, 20.76f, 8.5f, 20), "bandaid", 1);
	}

	/// <summary>An ass: frame 0 held, then the reaction; one target spot (a collider at the origin,
	/// offset by its centre).</summary>
	static GameObject Ass(string name) {
		GameObject a = new GameObject(name);
		a.AddComponent<AssBehaviour>();
		Build.Sprite(a, 8, 6, Build.Anim("still", 1), Build.Anim("ouch", 6));
		Build.Box(Build.Obj("spot", a, 0, 0, 0), 0.6f, 0.6f, 0.2f).center = new Vector3(0.8f, 1.5f, 0);
		return a;
	}

	static GameObject Visual(string name, float size) {
		GameObject g = new GameObject(name);
		Build.Art(g, size, size);
		return g;
	}
}
