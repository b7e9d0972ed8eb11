using UnityEngine;

/// <summary>
/// miniGame6, the bones: after the x-ray, each tilted bone is turned straight by a
/// circular drag around its pivot. Also registers the x-ray's full-body pictures of the animals.
/// </summary>
public static class MiniGame6Scene {
	public static void Register() {
		Host.RegisterScene("miniGame6", Make);
		foreach (string animal in System.Enum.GetNames(typeof(MiniGameAnimal))) {
			string a = animal;
			Host.RegisterResource("MiniGameFullBody/" + a, () => Build.Art(new GameObject(a + " body"), 6, 10).gameObject);
		}
	}

	static void Make() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -20), 7.5f, 0);
		// The x-ray first: its Start must stop its clip before Game6Behaviour's Start plays it.
		Rigs.XRay("xray", null, new Vector3(0, 0, 2));
		// Bones of 4 x 1 lying on x, each turning around its left end (rotationPoint).
		for (int i = 0; i < 3; i++) {
			GameObject bone = Build.Obj("bone" + (i + 1), (Transform)null, 0, 3.5f - 3.5f * i, 0);
			Build.Sprite(bone, 4, 1, Build.Anim("bone", 1));
			Build.Touch(bone, 4, 1);
			bone.AddComponent<GameBoneBehaviour>();
			Build.Obj("rotationPoint", bone, -2, 0, 0);
		}
		GameObject panel = Build.Obj("panel", (Transform)null, 0, 0, 0);
		panel.AddComponent<GamePanelBehaviour>();
		Build.Audio(panel, "bone fixed", 0.5f);
		Build.Effect("effect", null, 0, 0, -2, "stars");
		Build.Obj("animalSounds", (Transform)null, 0, 0, 0).AddComponent<AnimalSounds>();
		Build.Obj("game", (Transform)null, 0, 0, 0).AddComponent<Game6Behaviour>();
	}
}
