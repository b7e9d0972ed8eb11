using UnityEngine;

/// <summary>
/// `animationtest`, the face preview (SCENES.md §19): the eight heads in two rows of four, and one
/// object with AnimationScriptTest. Each head wakes right after a PreviewAnimal that sets DataStore's
/// animal, so each AnimationScript takes its own animal's branch; the last one sets it back.
/// </summary>
public static class AnimationTestScene {

	public static void Register() {
		Host.RegisterScene("animationtest", () => {
			Build.Camera("Main Camera", null, new Vector3(0, 0, -10), 8, 0);
			MiniGameAnimal before = DataStore.GetInstance().AnimalType;
			foreach (MiniGameAnimal a in System.Enum.GetValues(typeof(MiniGameAnimal))) {
				int i = (int)a;
				GameObject slot = Build.Obj(a.ToString(), (Transform)null, (i % 4) * 5 - 7.5f, i < 4 ? 3 : -3, 0);
				slot.AddComponent<PreviewAnimal>().animal = a;
				GameObject head = (GameObject)Object.Instantiate(Resources.Load("heads/Head-" + a + " Prefab"));
				head.transform.parent = slot.transform;
				head.transform.localPosition = Vector3.zero;
			}
			GameObject test = Build.Obj("animationScriptTest", (Transform)null, 0, 0, 0);
			test.AddComponent<PreviewAnimal>().animal = before;
			test.AddComponent<AnimationScriptTest>();
		});
	}
}

/// <summary>Sets DataStore's animal as it wakes: the head woken next reads it (AnimationScript.Awake).</summary>
public class PreviewAnimal : MonoBehaviour {
	public MiniGameAnimal animal;

	void Awake() {
		DataStore.GetInstance().AnimalType = animal;
	}
}
