using UnityEngine;

/// <summary>
/// The scenes between main and a treatment: `loading`, `empty`, `backbutton`,
/// `recoveredanimation`, and the sticker book with its stickers and the recovered animals.
/// Each overlay sits far from the gameplay with its own camera (not "Main Camera", above the game's):
/// book x=+1000, recoveredanimation x=+2000, loading x=+3000, backbutton x=-1000.
/// </summary>
public static class TransitionScenes {
	const int BookLayer = 8;
	const int StickerFrames = 8;

	public static void Register() {
		Host.RegisterScene("loading", Loading);
		Host.RegisterScene("empty", () => { });
		Host.RegisterScene("backbutton", BackButtonScene);
		Host.RegisterScene("recoveredanimation", Recovered);
		Host.RegisterResource("main/BookPrefab", Book);
		Host.RegisterResource("main/BookRewardPrefab", Sticker);
		foreach (string animal in System.Enum.GetNames(typeof(MiniGameAnimal))) {
			string a = animal;
			Host.RegisterResource("recoveredanimation/" + a + "-recovered", () => {
				GameObject r = new GameObject(a + "-recovered");
				Build.Art(r, 4, 5);
				return r;
			});
		}
	}

	/// <summary>One root (duplicates destroy themselves whole): the cover and its camera.</summary>
	static void Loading() {
		GameObject root = Build.Obj("loading", (Transform)null, 3000, 0, 0);
		Build.Animation(root, Build.Clip("loadinganimation", 1, false), Build.Clip("loadinganimationout", 1, false));
		Build.Audio(root);
		LoadingScreenScript ls = root.AddComponent<LoadingScreenScript>();
		ls.loadingClip = Build.Sound("loading", 1);
		ls.closeLoadingClip = Build.Sound("close loading", 0.5f);
		Build.Art(Build.Obj("cover", root, 0, 0, 0), 14, 10);
		Build.Camera("loadingCamera", root.transform, new Vector3(0, 0, -10), 5, 100);
	}

	/// <summary>
	/// BackButton, its camera and its collider on one object. The box sits in the top left corner of
	/// that camera's view, in front of it (a ray starting inside the box does not hit it, E12).
	/// </summary>
	static void BackButtonScene() {
		GameObject b = Build.Obj("backbutton", (Transform)null, -1000, 0, -10);
		Camera c = b.AddComponent<Camera>();
		c.orthographicSize = 5;
		c.depth = 20;
		Build.Box(b, 1.2f, 1.2f, 1).center = new Vector3(-5.8f, 4.2f, 10);
		b.AddComponent<BackButton>();
		Build.Art(Build.Obj("backArrow", b, -5.8f, 4.2f, 10), 1.2f, 1.2f);
	}

	/// <summary>
	/// The recovered animal's stage: a collider covering the camera's view takes the tap; `sequence`
	/// plays the clip with the start and stamp sounds; the stars are emitters with a sound each, as the
	/// game plays the sound of whichever emitter it finds.
	/// </summary>
	static void Recovered() {
		GameObject root = Build.Obj("recoveredanimation", (Transform)null, 2000, 0, 0);
		Build.Box(root, 14, 10, 0.1f).center = new Vector3(0, 0, -5);
		Build.Touch(root, 14, 10);
		root.AddComponent<RecoveryAnimationScript>();
		Build.Camera("recoveryCamera", root.transform, new Vector3(0, 0, -10), 5, 50);
		GameObject seq = Build.Obj("sequence", root, 0, 0, 0);
		Build.Animation(seq, Build.Clip("recoveredanimation", 4, false, 0.1f, "playStartSound", 1.5f, "playStampSound"));
		Build.Audio(seq);
		RecoverySequenceSoundScript s = seq.AddComponent<RecoverySequenceSoundScript>();
		s.soundStart = Build.Sound("recovery start", 1);
		s.soundStamp = Build.Sound("stamp", 0.5f);
		s.soundCheer = Build.Sound("cheer", 2);
		s.soundFirstCheer = Build.Sound("first cheer", 2);
		Build.Art(Build.Obj("shine", seq, 0, 0, 1), 10, 10);
		Build.Obj("animalMarker", seq, 0, -0.5f, 0);
		Build.Art(Build.Obj("stamp", seq, 3, -3, -0.5f), 3, 2);
		for (int i = 0; i < 2; i++) Build.Effect("stars" + i, root.transform, i * 8 - 4, 3, -1, "stars");
	}

	/// <summary>
	/// The sticker book, all on layer 8: the page with its back button, the drop areas (thin, behind
	/// the stickers, so they do not block their taps), the console with four rewards, the bin.
	/// </summary>
	static GameObject Book() {
		GameObject root = Build.Obj("BookPrefab", (Transform)null, 1000, 0, 0);
		Build.Animation(root,
			Build.Clip("BookAnimation", 2.5f, false, 0.5f, "onStarHit", 1f, "onStarHit", 1.5f, "onStarHit", 2f, "onStarsDone"),
			Build.Clip("BookNormalAnimation", 1, false, 1f, "onStarsDone"),
			Build.Clip("BookOutAnimation", 1, false, 1f, "closeBook"));
		Build.Audio(root);
		BookScript bs = root.AddComponent<BookScript>();
		bs.pickup = Build.Sound("pickup", 0.3f);
		bs.drop = Build.Sound("drop", 0.3f);
		bs.remove = Build.Sound("remove", 0.5f);
		Camera cam = Build.Camera("bookCamera", root.transform, new Vector3(0, 0, -10), 5, 60);
		cam.cullingMask = 1 << BookLayer;
		GameObject page = Build.Obj("GameObject", root, 0, 0.5f, 0);
		Build.Art(page, 12, 8);
		GameObject back = Build.Obj("backButton", page, -5.8f, 3.7f, -1);
		Build.Art(back, 1, 1);
		Build.Touch(back, 1, 1);
		Build.Obj("placedParticles", root, 0, 0, -0.5f).AddComponent<ParticleEmitter>();
		Build.Obj("hitParticles", root, 0, 0, -0.5f).AddComponent<ParticleEmitter>();
		Build.Box(Build.Obj("area1", root, -3, 0.5f, 1), 5.5f, 7, 0.1f);
		Build.Box(Build.Obj("area2", root, 3, 0.5f, 1), 5.5f, 7, 0.1f);
		GameObject console = Build.Obj("console", root, 0, -4.2f, -1);
		for (int i = 1; i <= 4; i++) {
			GameObject r = Build.Obj("reward" + i, console, (i - 2.5f) * 1.5f, 0, 0);
			Build.Sprite(r, 1, 1, Build.Anim("stickers", StickerFrames));
			Build.Touch(r, 1, 1);
			Build.Audio(r, "sticker sound " + i, 1);
		}
		GameObject bin = Build.Obj("trashbin", root, 5.8f, -4, -0.5f);
		Build.Sprite(bin, 1, 1, Build.Anim("trashbin", 2));
		Build.Box(bin, 1, 1, 0.2f);
		Layer(root.transform);
		return root;
	}

	/// <summary>A saved sticker, rebuilt by the book from its frame.</summary>
	static GameObject Sticker() {
		GameObject s = new GameObject("BookRewardPrefab");
		Build.Sprite(s, 1, 1, Build.Anim("stickers", StickerFrames));
		Build.Touch(s, 1, 1);
		s.layer = BookLayer;
		return s;
	}

	static void Layer(Transform t) {
		t.gameObject.layer = BookLayer;
		for (int i = 0; i < t.childCount; i++) Layer(t.GetChild(i));
	}
}
