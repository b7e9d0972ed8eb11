/*
 * Registers a resource factory for each MiniGameAnimal's head and one for the ear glow. Head
 * builds the parts every animal shares: art, AnimationScript, two eyes with colliders and
 * EyeBehaviour1, eye animation overlays, cheek and forehead colliders, arms, wrist, tears and two
 * markers. It then reads that animal's row of parts and has Part add each named part. The z
 * offsets put the parts in front of the head at z = 0.
 */
using UnityEngine;

/// <summary>
/// The animal heads `heads/Head-&lt;Animal&gt; Prefab` (without FaceScript: the cream round adds its
/// own) and the ear glow `pointMark`. A head is 5 x 5 units around its origin, its bottomMarker at
/// the chin.
/// </summary>
public static class Heads {

	/// <summary>The parts each animal's branch of AnimationScript looks up, by MiniGameAnimal.</summary>
	static readonly string[][] parts = {
		new string[] { "Mouth", "Eyes" },
		new string[] { "Hand", "Mouth" },
		new string[] { "Hand", "Mouth", "Ear" },
		new string[] { "Tongue", "Nose", "EarLeft", "EarRight" },
		new string[] { "Blush" },
		new string[] { "Hand", "Mouth", "Hair", "HairRecovery" },
		new string[] { "Nostril", "Mouth" },
		new string[] { "Tongue", "Nose" },
	};

	public static void Register() {
		foreach (MiniGameAnimal a in System.Enum.GetValues(typeof(MiniGameAnimal))) {
			// Each lambda captures this per-iteration copy, so each resource builds its own animal
			// and not whichever value the loop variable last held.
			MiniGameAnimal animal = a;
			Host.RegisterResource("heads/Head-" + a + " Prefab", () => Head(animal));
		}
		Host.RegisterResource("pointMark", () => {
			GameObject g = new GameObject("pointMark");
			Build.Sprite(g, 0.6f, 0.6f, Build.Anim("red", 4, -1));
			return g;
		});
	}

	static GameObject Head(MiniGameAnimal animal) {
		GameObject h = new GameObject("Head-" + animal);
		Build.Art(h, 5, 5);
		h.AddComponent<AnimationScript>();
		// The elephant's head gets its own sprite; Build.Sprite keeps the 5 x 5 art added just
		// above.
		if (animal == MiniGameAnimal.Elephant) Build.Sprite(h, 5, 5, Build.Anim("default", 1), Build.Anim("recovered", 4));
		// i = 0 builds the Left side at x = -1 and i = 1 the Right side at x = 1, so the cheeks
		// sit at 1.4 * x, that is -1.4 and 1.4.
		for (int i = 0; i < 2; i++) {
			float x = i == 0 ? -1 : 1;
			string side = i == 0 ? "Left" : "Right";
			GameObject eye = Build.Obj("Eye" + side, h, x, 0.8f, -0.05f);
			Build.Sprite(eye, 0.8f, 0.6f, Build.Anim("sick", 4, -1), Build.Anim("normal", 4, -1));
			Build.Box(eye, 0.8f, 0.8f, 0.1f);
			eye.AddComponent<EyeBehaviour1>();
			Build.Sprite(Build.Obj("eyeAnimation" + side, h, x, 0.8f, -0.1f), 0.8f, 0.6f,
				Build.Anim("wrong", 4), Build.Anim("right", 4), Build.Anim("recovered", 4), Build.Anim("default", 4));
			// Bump spots and cream areas (miniGame3): child box colliders other than the eyes.
			Build.Box(Build.Obj("Cheek" + side, h, 1.4f * x, -0.8f, -0.02f), 1.4f, 1f, 0.1f);
		}
		Build.Box(Build.Obj("Forehead", h, 0, 1.9f, -0.02f), 2f, 0.8f, 0.1f);
		Build.Art(Build.Obj("arms", h, 0, -2.8f, -0.02f), 6, 1);
		Build.Art(Build.Obj("WristInterface", h, 2, -2.8f, -0.12f), 0.8f, 0.8f);
		GameObject tears = Build.Obj("tears", h, 0, 0.2f, -0.12f);
		Build.Art(Build.Obj("tearleft", tears, -1, 0, 0), 0.3f, 0.6f);
		Build.Art(Build.Obj("tearright", tears, 1, 0, 0), 0.3f, 0.6f);
		Build.Obj("bottomMarker", h, 0, -2.5f, 0);
		Build.Obj("earMarker", h, -2.2f, 1.2f, -0.1f);
		// parts is indexed by the enum's integer value, so its rows must follow the enum's
		// declaration order; a value with no row would throw IndexOutOfRangeException.
		foreach (string p in parts[(int)animal]) Part(p, h);
		return h;
	}

	/// <summary>A face part, the same components whichever head has it (the preview finds them by name).</summary>
	static void Part(string name, GameObject h) {
		// A name with no case adds nothing.
		switch (name) {
		case "Mouth":
			Build.Sprite(Build.Obj(name, h, 0, -1.3f, -0.1f), 1.2f, 0.5f,
				Build.Anim("default", 3), Build.Anim("wrong", 3), Build.Anim("right", 3), Build.Anim("recovered", 3));
			break;
		case "Eyes":
			Build.Sprite(Build.Obj(name, h, 0, 0.8f, -0.11f), 2.8f, 0.8f,
				Build.Anim("default", 1), Build.Anim("wrong", 3), Build.Anim("right", 3), Build.Anim("recovered", 3));
			break;
		case "Hand":
			Build.Sprite(Build.Obj(name, h, 1.8f, -1.9f, -0.15f), 1, 1,
				Build.Anim("default", 3), Build.Anim("wrong", 3), Build.Anim("recovered", 3));
			break;
		case "Ear":
			Build.Sprite(Build.Obj(name, h, -2.2f, 1.6f, -0.05f), 1, 1.2f,
				Build.Anim("default", 3), Build.Anim("wrong", 3), Build.Anim("right", 3));
			break;
		case "EarLeft":
		case "EarRight":
			// EarLeft goes to x = -2.2 and EarRight to x = 2.2.
			Build.Sprite(Build.Obj(name, h, name == "EarLeft" ? -2.2f : 2.2f, 1.6f, -0.05f), 1, 1.2f,
				Build.Anim("default", 1), Build.Anim("wag", 4));
			break;
		case "Nose":
			Build.Sprite(Build.Obj(name, h, 0, -0.4f, -0.1f), 1, 0.6f,
				Build.Anim("default", 3), Build.Anim("wrong", 3), Build.Anim("right", 3), Build.Anim("recovered", 3));
			break;
		case "Nostril":
			// Nostril takes Nose's position and size but has only still and sniff animations.
			Build.Sprite(Build.Obj(name, h, 0, -0.4f, -0.1f), 1, 0.6f, Build.Anim("still", 1), Build.Anim("sniff", 3));
			break;
		case "Tongue":
			Build.Sprite(Build.Obj(name, h, 0, -1.6f, -0.12f), 0.5f, 0.6f, Build.Anim("lick", 4));
			break;
		case "Blush":
			Build.Art(Build.Obj(name, h, 0, -0.5f, -0.08f), 3.5f, 0.5f);
			break;
		case "Hair":
		case "HairRecovery":
			Build.Art(Build.Obj(name, h, 0, 2.4f, -0.05f), 2, 0.6f);
			break;
		}
	}
}
