using UnityEngine;

/// <summary>
/// The rigs that several scenes share: the hand that brings items, and the x-ray.
/// </summary>
public static class Rigs {

	/// <summary>
	/// The hand (HandAnimationBehaviour): clips handShake then HandAnimation (the last state holds the
	/// exit time), the entry ending at OnAnimationInDone and the exit at OnAnimationOutDone.
	/// </summary>
	public static GameObject Hand(string name, Transform parent, Vector3 localPos) {
		GameObject h = Build.Obj(name, parent, localPos.x, localPos.y, localPos.z);
		h.AddComponent<HandAnimationBehaviour>();
		Build.Animation(h,
			Build.Clip("handShake", 0.5f, false),
			Build.Clip("HandAnimation", 2f, false, 1f, "OnAnimationInDone", 2f, "OnAnimationOutDone"));
		Build.Audio(h, "take item", 0.5f);
		Build.Audio(h, "take item 2", 0.5f);
		GameObject hand = Build.Obj("hand", h, 0, 0, 0);
		Build.Art(hand, 2, 2);
		return h;
	}

	/// <summary>
	/// The x-ray (XRayScript): a 3 s default clip with the beam sound early; staticbg, board,
	/// BackgroundImage and animalMarker below it; a collider in front blocks input meanwhile.
	/// </summary>
	public static GameObject XRay(string name, Transform parent, Vector3 localPos) {
		GameObject x = Build.Obj(name, parent, localPos.x, localPos.y, localPos.z);
		XRayScript xs = x.AddComponent<XRayScript>();
		xs.beamClip = Build.Sound("beam", 1);
		Build.Animation(x, Build.Clip("xray", 3f, false, 0.3f, "playBeamSound"));
		Build.Audio(x);
		Build.Box(x, 40, 30, 0.1f).center = new Vector3(0, 0, -5);
		Build.Art(Build.Obj("staticbg", x, 0, 0, 1), 20, 15);
		Build.Art(Build.Obj("board", x, 0, 0, 0.5f), 20, 15);
		Build.Art(Build.Obj("BackgroundImage", x, 0, 0, 0.8f), 20, 15);
		Build.Obj("animalMarker", x, 0, -3, 0);
		return x;
	}
}
