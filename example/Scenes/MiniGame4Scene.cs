/*
 * Registers the miniGame4 scene builder and resource factories with Host. For each MiniGameAnimal
 * name it registers an in-game body with heart, lung and stomach sprites and a chair pose; it also
 * registers the heart monitor and two curve sprites. Scene builds the camera, the Game4Behaviour
 * root with its four clips and interval, the stethoscope and its hand, a voice object and the
 * thermometer prop.
 */
using UnityEngine;

/// <summary>
/// miniGame4, stethoscope and heart monitor (Game4Behaviour, SteBehaviourScript, CuringBehaviour,
/// CurveIndex), with the thermometer (ThermometerBehaviour) as a prop. The game never sends a
/// patient here: it opens only directly.
/// </summary>
public static class MiniGame4Scene {
	public static void Register() {
		Host.RegisterScene("miniGame4", Scene);
		foreach (string animal in System.Enum.GetNames(typeof(MiniGameAnimal))) {
			// The keys use the enum member names as they are, so a lookup must spell the animal
			// exactly as MiniGameAnimal does.
			Host.RegisterResource("miniGame4/InGameAnimal/" + animal, () => {
				GameObject a = new GameObject(animal);
				Build.Art(a, 4, 6);
				// Organ offsets are local to the 4 by 6 body: the heart sits up and right, the
				// lung up and left, the stomach below the centre.
				Build.Sprite(Build.Obj("heart", a, 0.5f, 1, 0), 0.6f, 0.6f, Build.Anim("beat", 4, -1), Build.Anim("irregular", 6, -1));
				Build.Sprite(Build.Obj("lung", a, -0.6f, 1.4f, 0), 0.8f, 0.8f, Build.Anim("breathe", 4, -1));
				Build.Sprite(Build.Obj("stomach", a, 0, -0.5f, 0), 0.8f, 0.6f, Build.Anim("rumble", 4, -1));
				return a;
			});
			Host.RegisterResource("miniGame4/animalOnChair/Chair" + animal, () => {
				GameObject c = new GameObject("Chair" + animal);
				Build.Sprite(c, 3, 4, Build.Anim("happy", 6));
				return c;
			});
		}
		Host.RegisterResource("miniGame4/HeartMachinePrefab", HeartMachine);
		Host.RegisterResource("miniGame4/NormalCurve", () => Curve("NormalCurve"));
		Host.RegisterResource("miniGame4/AbnormalCurve", () => Curve("AbnormalCurve"));
	}

	static void Scene() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 5, 0);
		GameObject root = Build.Obj("miniGame4", (Transform)null, 0, 0, 0);
		Game4Behaviour game = root.AddComponent<Game4Behaviour>();
		game.heartClip = Build.Sound("heart", 1);
		game.lungClip = Build.Sound("lung", 1.5f);
		game.stomachClip = Build.Sound("stomach", 1.2f);
		game.irregularHeartClip = Build.Sound("irregular heart", 1);
		game.curiousIntervalTime = 5;
		Build.Audio(root);
		// steContainer sits at the root's origin, so the stethoscope's local (4.5, -3, -3) is also
		// its world point, the same point the hand is built at below.
		GameObject ste = Build.Obj("stethoscope", Build.Obj("steContainer", root, 0, 0, 0), 4.5f, -3, -3);
		ste.AddComponent<SteBehaviourScript>();
		Build.Sprite(ste, 1, 1, Build.Anim("unpack", 4));
		Build.Touch(ste, 1, 1);
		// 40/3 by 10 units is a 4:3 backdrop, and 10 units high matches the camera's orthographic
		// size of 5. The 3f keeps the division in floats.
		Build.Art(Build.Obj("bk", root, 0, 0, 5), 40 / 3f, 10);
		Build.Effect("effect", root.transform, 0, 0, -1, "cheer");

		Rigs.Hand("steHand", null, new Vector3(4.5f, -3, -3));
		new GameObject("voice").AddComponent<AnimalSounds>();

		GameObject thermometer = Build.Obj("thermometer", (Transform)null, -5.5f, 1, 4);
		thermometer.AddComponent<ThermometerBehaviour>();
		Build.Art(thermometer, 0.4f, 3);
		Build.Art(Build.Obj("liquid", thermometer, 0, -1, -0.01f), 0.15f, 1);
		Build.Art(Build.Obj("liquidTop", thermometer, 0, 0, -0.01f), 0.15f, 0.15f);
	}

	/// <summary>The heart monitor: the strip (CuringBehaviour) scrolls curves past its own x, the judge line.</summary>
	static GameObject HeartMachine() {
		GameObject m = new GameObject("HeartMachinePrefab");
		Build.Art(m, 5, 3);
		GameObject strip = Build.Obj("strip", m, 0, 0.3f, 0.2f);
		CuringBehaviour curing = strip.AddComponent<CuringBehaviour>();
		curing.normalHeartbeatClip = Build.Sound("heartbeat", 1);
		curing.abnormalHeartbeatClip = Build.Sound("abnormal heartbeat", 1);
		curing.heartbeatWarningClip = Build.Sound("heartbeat warning", 0.5f);
		// The strip's audio starts with the normal heartbeat as its clip.
		Build.Audio(strip).clip = curing.normalHeartbeatClip;
		GameObject part3 = Build.Obj("part3", m, 1.8f, -1, -0.1f);
		GameObject button = Build.Obj("button", part3, 0, 0, 0);
		// The button keeps its touch box while its art is hidden; flashButton has a box of the
		// same size, 0.01 nearer the camera.
		Build.Art(button, 0.8f, 0.8f).enabled = false;
		Build.Touch(button, 0.8f, 0.8f);
		GameObject flash = Build.Obj("flashButton", part3, 0, 0, -0.01f);
		Build.Sprite(flash, 0.8f, 0.8f, Build.Anim("blink", 4, -1));
		Build.Touch(flash, 0.8f, 0.8f);
		// At local x -1.5 from part3, the number sits at x 0.3 on the machine.
		Build.Sprite(Build.Obj("number", part3, -1.5f, 0, 0), 0.8f, 0.4f, Build.Anim("warning", 2, -1));
		return m;
	}

	static GameObject Curve(string name) {
		GameObject c = new GameObject(name);
		Build.Sprite(c, 1.25f, 0.8f, Build.Anim("trace", 8, -1));
		return c;
	}
}
