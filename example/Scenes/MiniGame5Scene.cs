using UnityEngine;

/// <summary>
/// miniGame5, the suitcase: the hand brings the items one at a time and the player
/// drags each to its place in the suitcase.
/// </summary>
public static class MiniGame5Scene {
	public static void Register() {
		Host.RegisterScene("miniGame5", Make);
	}

	// Items at their places in the suitcase: name, x, y, width, height.
	static readonly object[] items = {
		"toothbrush", -6f, 2f, 2.5f, 1f,
		"teddy", -2f, 2f, 2f, 2.5f,
		"pyjamas", 2f, -1.5f, 3f, 2f,
		"storybook", -5f, -2f, 2f, 2.5f,
	};

	static void Make() {
		// 20 units in front of the items: a dragged item comes 15 toward the camera.
		Build.Camera("Main Camera", null, new Vector3(0, 0, -20), 7.5f, 0);
		GameObject root = Build.Obj("suitcase", (Transform)null, 0, 0, 0);
		Build.Audio(root, "suitcase packed", 2);
		Build.Sprite(Build.Obj("background", root, 0, 0, 5), 20, 15, Build.Anim("packed", 10));
		Build.Effect("effect", root.transform, 0, 0, -2, "stars");
		Build.Art(Build.Obj("case", root, -2, 0, 2), 13, 9);
		for (int i = 0; i < items.Length; i += 5) {
			GameObject item = Build.Obj((string)items[i], root, (float)items[i + 1], (float)items[i + 2], 0);
			Build.Art(item, (float)items[i + 3], (float)items[i + 4]);
			Build.Touch(item, (float)items[i + 3], (float)items[i + 4]);
			item.AddComponent<ItemBehaviour>();
		}
		Rigs.Hand("handRig", root.transform, new Vector3(7, -5, -1));
		Build.Audio(Build.Obj("placeSound", root, 0, 0, 0), "place", 0.5f);
		root.AddComponent<HandBehaviour>();
		root.AddComponent<Game5Behaviour>();
	}
}
