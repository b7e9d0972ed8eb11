using UnityEngine;

/// <summary>
/// Short hands for building scenes and prefabs in code: objects, blank placeholder art, colliders,
/// sprites, sounds and animation clips. Art is only a size; a sound is a name and a length.
/// </summary>
public static class Build {

	/// <summary>A new object at a local position under parent (or at world position without one).</summary>
	public static GameObject Obj(string name, Transform parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		return Obj(name, parent == null ? null : parent.transform, x, y, z);
	}

	/// <summary>Blank placeholder art of w x h units.</summary>
	public static Renderer Art(GameObject go, float w, float h) {
		Renderer r = go.GetComponent<Renderer>();
		if (r == null) r = go.AddComponent<Renderer>();
		r.size = new Vector3(w, h, 0);
		return r;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d) {
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, d);
		return b;
	}

	/// <summary>A box collider with the touch detector: what the game's touchable objects carry.</summary>
	public static UnityInputDetectorBehaviour Touch(GameObject go, float w, float h) {
		if (go.GetComponent<Collider>() == null) Box(go, w, h, 0.2f);
		UnityInputDetectorBehaviour d = go.GetComponent<UnityInputDetectorBehaviour>();
		return d != null ? d : go.AddComponent<UnityInputDetectorBehaviour>();
	}

	/// <summary>A sprite animation: frames at 15 fps; loopCycles 0 plays once, -1 loops for ever.</summary>
	public static UVAnimation Anim(string name, int frames, int loopCycles) {
		UVAnimation a = new UVAnimation();
		a.name = name;
		a.frameCount = frames;
		a.loopCycles = loopCycles;
		return a;
	}

	public static UVAnimation Anim(string name, int frames) {
		return Anim(name, frames, 0);
	}

	/// <summary>A packed sprite with these animations, over art of w x h (kept if the object has some).</summary>
	public static PackedSprite Sprite(GameObject go, float w, float h, params UVAnimation[] anims) {
		if (go.GetComponent<Renderer>() == null) Art(go, w, h);
		PackedSprite s = go.AddComponent<PackedSprite>();
		s.animations = anims;
		return s;
	}

	public static AudioClip Sound(string name, float seconds) {
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	/// <summary>An audio source, with a clip when a name is given.</summary>
	public static AudioSource Audio(GameObject go, string clip, float seconds) {
		AudioSource a = go.AddComponent<AudioSource>();
		if (clip != null) a.clip = Sound(clip, seconds);
		return a;
	}

	public static AudioSource Audio(GameObject go) {
		return Audio(go, null, 0);
	}

	/// <summary>A clip of this length; events are pairs of time and method name.</summary>
	public static AnimationClip Clip(string name, float length, bool loop, params object[] events) {
		AnimationClip c = new AnimationClip();
		c.name = name;
		c.length = length;
		c.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		for (int i = 0; i + 1 < events.Length; i += 2) {
			AnimationEvent e = new AnimationEvent();
			e.time = System.Convert.ToSingle(events[i]);
			e.functionName = (string)events[i + 1];
			c.AddEvent(e);
		}
		return c;
	}

	/// <summary>An Animation holding these clips; the first is the default clip.</summary>
	public static Animation Animation(GameObject go, params AnimationClip[] clips) {
		Animation a = go.GetComponent<Animation>();
		if (a == null) a = go.AddComponent<Animation>();
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		if (clips.Length > 0) a.clip = clips[0];
		return a;
	}

	/// <summary>An orthographic camera showing 2*size units in height, above cameras of lower depth.</summary>
	public static Camera Camera(string name, Transform parent, Vector3 localPos, float size, float depth) {
		GameObject go = Obj(name, parent, localPos.x, localPos.y, localPos.z);
		Camera c = go.AddComponent<Camera>();
		c.orthographicSize = size;
		c.depth = depth;
		return c;
	}

	/// <summary>A particle effect with a sound, as the mini-games' `effect`.</summary>
	public static GameObject Effect(string name, Transform parent, float x, float y, float z, string clip) {
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<ParticleEmitter>();
		Audio(go, clip, 1.5f);
		return go;
	}
}
