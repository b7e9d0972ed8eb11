using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene `main`: the start screen with the camera, then the building — the hall
/// (story 0), three ward stories and the roof (story 4) — and the resources main loads: patients,
/// ward patients, voices, and the prefabs its fields hold (music, trash piece, particles).
/// One story is H units high; the camera shows one story (orthographicSize H/2) from z = -50.
/// </summary>
public static class MainScene {
	const float H = 10;

	public static void Register() {
		Host.RegisterScene("main", Scene);
		foreach (string animal in System.Enum.GetNames(typeof(MiniGameAnimal))) {
			string a = animal;
			foreach (string kind in System.Enum.GetNames(typeof(AnimalSounds.AnimalSound))) {
				string voice = a + " " + kind;
				Host.RegisterResource("sounds/voice/" + voice, () => Build.Sound(voice, 1));
			}
			Host.RegisterResource("main/animals/Main" + a + "Prefab", () => Patient("Main" + a + "Prefab", 1.5f, false));
			Host.RegisterResource("MainBuildingWardAnimal/Ward" + a, () => Patient("Ward" + a, 2, true));
		}
		// Prefabs that only serialized fields of main refer to
		Host.RegisterResource("main/MusicPrefab", Music);
		Host.RegisterResource("main/TrashPrefab", Trash);
		Host.RegisterResource("main/TrashParticles", () => Particles("TrashParticles"));
		Host.RegisterResource("main/WardStarParticles", () => Particles("WardStarParticles"));
	}

	static GameObject Prefab(string path) {
		return (GameObject)Resources.Load(path);
	}

	/// <summary>A patient: seated (main/animals) or in bed (its bottomMarker at the feet).</summary>
	static GameObject Patient(string name, float w, bool inBed) {
		GameObject p = new GameObject(name);
		Build.Sprite(p, w, 2, Build.Anim("happy", 8));
		Build.Touch(p, w, 2);
		p.AddComponent<patientScript>();
		if (inBed) Build.Obj("bottomMarker", p, 0, -1, 0);
		return p;
	}

	static GameObject Music() {
		GameObject m = new GameObject("MusicPrefab");
		MusicScript ms = m.AddComponent<MusicScript>();
		ms.mainClip = Build.Sound("main music", 60);
		ms.miniGameClips = new List<AudioClip> { Build.Sound("mini game music 1", 60), Build.Sound("mini game music 2", 60) };
		m.AddComponent<pauseScript>();
		return m;
	}

	/// <summary>
	/// A trash piece. No gravity: the stand-in's physics has no floor to land on, and the drag stops
	/// it once released.
	/// </summary>
	static GameObject Trash() {
		GameObject t = new GameObject("TrashPrefab");
		Build.Sprite(t, 0.6f, 0.6f, Build.Anim("trash", 4));
		Build.Touch(t, 0.6f, 0.6f);
		Rigidbody rb = t.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.drag = 5;
		Build.Audio(t);
		TrashPieceScript ts = t.AddComponent<TrashPieceScript>();
		ts.particlePrefab = Prefab("main/TrashParticles");
		ts.trashPickClip = Build.Sound("trash pick", 0.3f);
		ts.maxPower = 6;
		return t;
	}

	static GameObject Particles(string name) {
		GameObject p = new GameObject(name);
		p.AddComponent<ParticleEmitter>();
		return p;
	}

	/// <summary>Art with a collider and the touch detector.</summary>
	static GameObject Button(string name, GameObject parent, float x, float y, float z, float w, float h) {
		GameObject go = Build.Obj(name, parent, x, y, z);
		Build.Art(go, w, h);
		Build.Touch(go, w, h);
		return go;
	}

	static GameObject SpriteButton(string name, GameObject parent, float x, float y, float z, float w, float h, params UVAnimation[] anims) {
		GameObject go = Button(name, parent, x, y, z, w, h);
		Build.Sprite(go, w, h, anims);
		return go;
	}

	static void Scene() {
		// The start screen first: StartAnimationScript.Start turns scrolling and MainGameScript off
		// before they start, and before the helicopter looks whether the game has started (E2).
		GameObject start = Build.Obj("startanimation", (Transform)null, 0, 4 * H, 0);
		Build.Animation(start, Build.Clip("intro", 10, false, 5f, "playHelicopterFlyInAnimation"));
		// The intro music outlasts the intro, so the Play tap fades it (StartAnimationScript.playGame).
		Build.Audio(start, "intro music", 60);
		start.AddComponent<StartAnimationScript>();
		// Its local pose is the title view (story 4); the intro clip ends there.
		Camera cam = Build.Camera("Main Camera", start.transform, new Vector3(0, 0, -50), H / 2, 0);
		LevelButtons(cam.gameObject);
		Button("playbutton", start, 0, -1, -1, 2, 1).AddComponent<PlayButtonBehaviour>();
		GameObject screen = Button("screen", start, 3.5f, 2, -1, 4, 3);
		Renderer promo = Build.Art(Build.Obj("promotionImage", screen, 0, 0, -0.1f), 3.6f, 2.6f);
		promo.enabled = false;
		GameObject loading = Build.Obj("loadingImage", screen, 0, 0, -0.2f);
		Build.Sprite(loading, 1, 1, Build.Anim("loading", 8));
		loading.renderer.enabled = false;
		screen.AddComponent<screenPromotionScript>().gameId = 3;

		GameObject root = new GameObject("building");
		Build.Art(Build.Obj("floor1", root, 0, H, 5), 13.4f, H);
		Hall(Build.Obj("hall", root, 0, 0, 0));
		for (int f = 1; f <= 3; f++) Story(root, f);
		Roof(Build.Obj("roof", root, 0, 4 * H, 0));
		// The root's own components last, so that the elevator and everything under the root start
		// before the game, and scrolling (oneUnit) before MainGameScript (E2).
		root.AddComponent<BuildingScrollBehaviour>();
		root.AddComponent<MainGameScript>().musicPrefab = Prefab("main/MusicPrefab");
		Build.Audio(root, "start game", 1);
	}

	/// <summary>DebugButtons on the camera, so that they show on every story: "1".."11" but 4.</summary>
	static void LevelButtons(GameObject cam) {
		GameObject d = Build.Obj("DebugButtons", cam, 0, H / 2 - 0.45f, 10);
		int[] levels = { 1, 2, 3, 5, 6, 7, 8, 9, 10, 11 };
		for (int i = 0; i < levels.Length; i++)
			Button(levels[i].ToString(), d, -6 + 1.2f * i, 0, 0, 1, 0.8f).AddComponent<TextMesh>().text = levels[i].ToString();
		d.AddComponent<DebugButtons>();
	}

	static void Hall(GameObject hall) {
		// The elevator's clips take its car between above and the hall; the patient waits on the
		// platform behind the door.
		GameObject el = Build.Obj("elevator", hall, -3, -1.5f, -1);
		Build.Animation(el,
			Build.Clip("elevatorGoDownAnimation", 2, false, 0f, "lightOn", 2f, "lightOff"),
			Build.Clip("elevatorGoUpAnimation", 2, false, 0f, "lightOn", 2f, "lightOff"));
		el.AddComponent<elevatorBehaviour>();
		// The light's two frames are a still: elevatorLightBehaviour sets the frame (1 lit, 0 dark).
		UVAnimation light = Build.Anim("light", 2);
		light.framerate = 0;
		Build.Sprite(Build.Obj("light", el, 0, 2, 0), 0.5f, 0.3f, light).gameObject.AddComponent<elevatorLightBehaviour>();
		Build.Obj("platform", el, 0, -0.5f, 0).AddComponent<elevatorPlatformBehaviour>();
		SpriteButton("door", hall, -3, -1.5f, -2, 2, 3, Build.Anim("open", 5), Build.Anim("close", 5));
		Button("billboard", hall, -5.3f, 2.5f, -1, 2, 1.5f);
		Button("suitcase", hall, -5.8f, -3.8f, -1, 1.4f, 1.2f);
		for (int i = 0; i < 3; i++) Build.Obj("sit" + i, hall, 0.5f + 2 * i, -2.5f, -3).AddComponent<sitScript>().sitId = i;
		SpriteButton("drPanda", hall, 1.5f, 1.5f, -1, 2, 2.5f, Build.Anim("Talk", 6), Build.Anim("Nod", 4), Build.Anim("blink", 3))
			.AddComponent<drPandaBehaviour>();
		Build.Audio(Build.Obj("sitSound", hall, 0, 0, 0), "sit", 0.5f);
		Build.Audio(Build.Obj("doorSound", hall, 0, 0, 0), "door", 0.5f);
		Build.Audio(Build.Obj("doorBellSound", hall, 0, 0, 0), "door bell", 1);
		Build.Obj("animalVoice", hall, 0, 0, 0).AddComponent<AnimalSounds>();
	}

	/// <summary>
	/// Story f: two wards above; along the bottom the trash area (id f), radio, fan, window and
	/// flower set, which cheer this story's wards.
	/// </summary>
	static void Story(GameObject root, int f) {
		GameObject s = Build.Obj("story" + f, root, 0, f * H, 0);
		Ward(s, 2 * (f - 1), f, -3.4f);
		Ward(s, 2 * (f - 1) + 1, f, 3.4f);

		// The bin over the area's trigger; pieces spawn left of it (the spawn box lies far behind,
		// so that it neither blocks taps nor touches pieces).
		GameObject area = Build.Obj("trash", s, -2.6f, -3.5f, -0.5f);
		Build.Box(area, 1.2f, 1.2f, 2).isTrigger = true;
		Build.Audio(area);
		BoxCollider spawn = Build.Box(Build.Obj("spawnArea", area, -2.6f, 0, 0), 2, 1.2f, 0.1f);
		spawn.isTrigger = true;
		spawn.center = new Vector3(0, 0, 5);
		Build.Sprite(Build.Obj("trashbin", area, 0, 0, 0), 1.2f, 1.2f, Build.Anim("frog", 2), Build.Anim("duck", 2));
		TrashAreaScript t = area.AddComponent<TrashAreaScript>();
		t.id = f;
		t.binIndex = f % 2;
		t.trashPrefab = Prefab("main/TrashPrefab");
		t.frogClip = Build.Sound("frog", 0.5f);
		t.duckClip = Build.Sound("duck", 0.5f);
		t.frogBurgClip = Build.Sound("frog burp", 1);
		t.duckBurgClip = Build.Sound("duck burp", 1);
		t.trashSpawnClip = Build.Sound("trash spawn", 0.3f);

		GameObject radio = SpriteButton("radio", s, -0.6f, -3.5f, -0.5f, 1.4f, 1.2f, Build.Anim("play", 8));
		Build.Audio(radio, "radio", 3);
		radio.AddComponent<radioBehaviour>();

		GameObject fan = SpriteButton("fan", s, 1.3f, -3.5f, -0.5f, 1.4f, 1.4f, Build.Anim("run", 4, -1), Build.Anim("slow", 4), Build.Anim("stop", 4));
		Build.Audio(fan, "fan", 2);
		fan.AddComponent<FanBehaviour>().fanStop = Build.Sound("fan stop", 0.8f);

		GameObject glass = SpriteButton("glass", Build.Obj("windows", s, 3.2f, -3.3f, 0), 0, 0, -0.5f, 1.4f, 1.6f, Build.Anim("open", 6));
		Build.Audio(glass);
		windowGlassBehaviour wg = glass.AddComponent<windowGlassBehaviour>();
		wg.openWindowSound = Build.Sound("window open", 0.6f);
		wg.closeWindowSound = Build.Sound("window close", 0.6f);

		GameObject set = Button("flowerSet", s, 5.4f, -3.5f, -0.5f, 1.4f, 1.6f);
		Build.Animation(set, Build.Clip("flowerSetAnimation", 3, false, 0.3f, "sprayMove", 1f, "sprayWater", 1.8f, "flowerBloom", 2.6f, "sprayPutDown"));
		GameObject spray = Build.Obj("spray", set, -0.4f, 0.3f, -0.1f);
		Build.Sprite(spray, 0.6f, 0.6f, Build.Anim("spray", 6), Build.Anim("move", 4));
		Build.Audio(spray, "spray", 1);
		spray.AddComponent<sprayBehaviour>();
		Build.Sprite(Build.Obj("flower", set, 0.3f, 0, -0.1f), 0.8f, 1.2f, Build.Anim("bloom", 2)).gameObject.AddComponent<flowerBehaviour>();
		set.AddComponent<flowerSetBehaviour>();

		if (f == 3) {
			GameObject home = Button("HomeButton", s, 6.1f, H / 2 - 0.5f, -1, 1, 0.8f);
			Build.Audio(home, "home", 0.5f);
			home.AddComponent<HomeButtonBehaviour>();
		}
	}

	/// <summary>A ward: bed images, its bed on the left (its centre stays free to tap), smoke, button.</summary>
	static void Ward(GameObject story, int id, int floor, float x) {
		GameObject w = Build.Obj("ward" + id, story, x, 1.5f, 0);
		Build.Sprite(w, 6.4f, 5, Build.Anim("beds", 3));
		Build.Touch(w, 6.4f, 5);
		Build.Audio(w, "ward", 0.8f);
		Build.Obj("bedMarker", w, -2, -1.5f, -1);
		GameObject smoke = Build.Obj("smoke", w, 0, 0, -0.5f);
		// Each puff hides the smoke at its end.
		UVAnimation puff = Build.Anim("smoke", 8);
		puff.onAnimEnd = UVAnimation.ANIM_END_ACTION.Hide;
		Build.Sprite(smoke, 3, 3, puff);
		smoke.renderer.enabled = false;
		smoke.AddComponent<wardSmokeBehaviour>().wardStarParticlesPrefab = Prefab("main/WardStarParticles");
		Build.Sprite(Build.Obj("button", w, 2.5f, 2, -0.5f), 0.6f, 0.6f, Build.Anim("press", 4)).gameObject.AddComponent<wardButtonBehaviour>();
		wardScript ws = w.AddComponent<wardScript>();
		ws.wardId = id;
		ws.floor = floor;
	}

	/// <summary>Story 4, the title view: for-parents and back-home buttons, the landed helicopter, clouds.</summary>
	static void Roof(GameObject roof) {
		SpriteButton("ForParents", roof, -5.3f, 3, -1, 2, 1, Build.Anim("open", 4)).AddComponent<ForParentsButtonBehaviour>();
		Button("BackHome", roof, -5.3f, -3.5f, -1, 2, 1).AddComponent<BackHomeButtonBehaviour>();

		GameObject heli = Build.Obj("helicopter", roof, 3, -2.5f, -1);
		Build.Art(heli, 3, 1.5f);
		Build.Box(heli, 3, 1.5f, 0.2f);
		Build.Audio(heli);
		Build.Animation(heli,
			Build.Clip("helicopterFlyInAnimation", 4, false, 0f, "helicopterStartFullEngine", 0f, "playTakeOffSound",
				1f, "showHelicopterShadow", 3f, "helicopterStopEngine", 3f, "stopSounds", 3.9f, "pilotCowWave"),
			Build.Clip("helicopterFlyAwayAnimation", 4, false, 0f, "helicopterStartEngine", 0f, "playTakeOffSound",
				1f, "helicopterStartFullEngine", 1f, "hideHelicopterShadow", 2f, "playFlyAwaySound", 4f, "setTimeOfFly"),
			Build.Clip("helicopterFlyBackAnimation", 4, false, 0f, "helicopterStartFullEngine", 0f, "playTakeOffSound",
				1f, "showHelicopterShadow", 3f, "helicopterStopEngine", 3f, "stopSounds", 3.9f, "pilotCowWave", 4f, "setNotFlying"));
		HelicopterSetBehaviour hs = heli.AddComponent<HelicopterSetBehaviour>();
		hs.airscrewClip = Build.Sound("airscrew", 2);
		hs.airscrewClip1 = Build.Sound("helicopter fly away", 2);
		Build.Sprite(Build.Obj("rotor", heli, 0, 0.9f, -0.1f), 3, 0.3f, Build.Anim("start", 6), Build.Anim("full", 4, -1), Build.Anim("stop", 6))
			.gameObject.AddComponent<HelicopterRotorBehaviour>();
		Build.Sprite(Build.Obj("pilot", heli, 0.6f, 0.2f, -0.1f), 0.6f, 0.6f, Build.Anim("wave", 8)).gameObject.AddComponent<PilotCowBehaviour>();
		Build.Art(Build.Obj("shadow", heli, 0, -1, 0.5f), 3, 0.4f).gameObject.AddComponent<HelicopterShadowBehaviour>();

		for (int i = 0; i < 3; i++) {
			GameObject c = Build.Obj("cloud" + i, roof, -4 + 4 * i, 4.3f - 0.4f * i, 2);
			Build.Art(c, 2.5f, 1);
			Build.Animation(c, Build.Clip("cloudAnimation", 20, true)).playAutomatically = true;
			c.AddComponent<Cloud>();
		}
	}
}
