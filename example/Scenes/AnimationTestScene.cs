using UnityEngine;

/// <summary>
/// `animationtest`, the face preview: the head of DataStore's animal (the default one
/// when the scene is opened directly), and one object with AnimationScriptTest. AnimationScript finds
/// the head's parts by name in the whole scene, so the scene holds one head.
/// </summary>
public static class AnimationTestScene {

	public static void Register() {
		Host.RegisterScene("animationtest", () => {
			Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 5, 0);
			Object.Instantiate(Resources.Load("heads/Head-" + DataStore.GetInstance().AnimalType + " Prefab"));
			Build.Obj("animationScriptTest", (Transform)null, 0, 0, 0).AddComponent<AnimationScriptTest>();
		});
	}
}
