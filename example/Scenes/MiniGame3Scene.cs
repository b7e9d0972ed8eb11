using UnityEngine;

/// <summary>
/// miniGame3, cream on bumps. BumpCreatorScript builds the head on `animalMarker`
/// and puts 5 bumps on its cheek and forehead colliders. The camera shows 100 pixels a unit around
/// the origin, so a world point (x, y) is the screen pixel (512 + 100x, 384 + 100y).
/// </summary>
public static class MiniGame3Scene {

	public static void Register() {
		Host.RegisterScene("miniGame3", Scene);
		Host.RegisterResource("miniGame3/bump", () => {
			GameObject b = new GameObject("bump");
			b.AddComponent<BumpScript>();
			// Three looks, set frame by frame by the code: the animation never steps by itself.
			UVAnimation grow = Build.Anim("bump", 3);
			grow.framerate = 0;
			Build.Sprite(b, 0.3f, 0.3f, grow);
			return b;
		});
		for (int i = 1; i <= 3; i++) {
			string name = "cream" + i;
			Host.RegisterResource("miniGame3/" + name, () => {
				GameObject c = new GameObject(name);
				Build.Sprite(c, 0.2f, 0.2f, Build.Anim("smear", 3));
				c.AddComponent<BumpCreamScript>();
				return c;
			});
		}
	}

	static void Scene() {
		Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 3.84f, 0);
		GameObject creator = Build.Obj("BumpCreator", (Transform)null, 0, 0, 0);
		BumpCreatorScript bc = creator.AddComponent<BumpCreatorScript>();
		bc.bumpPrefab = (GameObject)Resources.Load("miniGame3/bump");
		bc.bumpCreamPrefab1 = (GameObject)Resources.Load("miniGame3/cream1");
		bc.bumpCreamPrefab2 = (GameObject)Resources.Load("miniGame3/cream2");
		bc.bumpCreamPrefab3 = (GameObject)Resources.Load("miniGame3/cream3");
		creator.AddComponent<AnimalSounds>();
		Build.Obj("animalMarker", (Transform)null, 0, -3.2f, 0);
		GameObject cream = Build.Obj("CreamSet", (Transform)null, 0, 0, 0);
		cream.AddComponent<SmearingScript>();
		Build.Audio(cream, "smear", 0.8f);

		GameObject ointment = Build.Obj("ointment", (Transform)null, 3.5f, -2, -1);
		Build.Art(ointment, 1, 1.5f);
		Build.Touch(ointment, 1, 1.5f);
		Rigs.Hand("ointmentHand", null, new Vector3(3.5f, -2, -1));
		Build.Effect("effect", null, 0, 0, -1, "sparkle");
	}
}
