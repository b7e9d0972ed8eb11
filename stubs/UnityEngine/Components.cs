// Stand-in for the Unity engine's components: cameras, renderers, colliders, rigidbodies, animation,
// audio and particles. Nothing is drawn or heard; art is a size, a sound is a name and a length.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along +z from its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float depth;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The camera is found by the name "Main Camera" among enabled cameras, unlike Unity, which
		/// returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.name == "Main Camera") return c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> found = new List<Camera>();
				foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
					if (c.enabled) found.Add(c);
				return found.ToArray();
			}
		}

		/// <summary>
		/// Only the camera's position is used and its rotation is ignored, unlike Unity, where the
		/// result also follows the camera's rotation and projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2,
				((w.y - c.y) / orthographicSize + 1) / 2, w.z - c.z);
		}

		/// <summary>
		/// The ray always points along +z from the camera's own depth, whatever the camera's
		/// rotation, unlike Unity, which uses the camera's forward direction.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(o, Vector3.forward);
		}

		internal override void CopyTo(Component clone)
		{
			base.CopyTo(clone);
			Camera c = (Camera)clone;
			c.orthographicSize = orthographicSize; c.depth = depth; c.cullingMask = cullingMask;
		}
	}

	public class Texture : Object { }

	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		public int width, height;
		internal byte[] data;

		/// <summary>
		/// The format and mipmap arguments are dropped and no pixel data is allocated, unlike
		/// Unity, whose texture keeps its format and pixels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	/// <summary>Blank placeholder art: a local size centred on the object.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Vector3 size;
		Material material;

		/// <summary>
		/// A new Material is made on first read when none is set, unlike Unity, which gives null
		/// for a renderer without a material.
		/// </summary>
		public Material sharedMaterial { get { return material ?? (material = new Material()); } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}

		internal override void CopyTo(Component clone)
		{
			Renderer r = (Renderer)clone;
			r.enabled = enabled; r.size = size; r.material = material;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}

		/// <summary>This collider alone, if enabled; a ray that starts inside it does not hit it.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled) return false;
			Bounds b = bounds;
			float enter = 0, exit = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(ray.origin, i), d = Axis(ray.direction, i), min = Axis(b.min, i), max = Axis(b.max, i);
				if (Mathf.Abs(d) < 1e-6f)
				{
					if (o < min || o > max) return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				enter = Mathf.Max(enter, t1);
				exit = Mathf.Min(exit, t2);
				if (enter > exit) return false;
			}
			if (enter <= 0 || enter > distance) return false;
			hitInfo = new RaycastHit { collider = this, distance = enter, point = ray.GetPoint(enter) };
			return true;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		internal override void CopyTo(Component clone)
		{
			Collider c = (Collider)clone;
			c.enabled = enabled; c.isTrigger = isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The size is scaled but not rotated, unlike Unity, whose world bounds enclose the rotated
		/// box.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}

		internal override void CopyTo(Component clone)
		{
			base.CopyTo(clone);
			((BoxCollider)clone).center = center; ((BoxCollider)clone).size = size;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2 * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
			}
		}

		internal override void CopyTo(Component clone)
		{
			base.CopyTo(clone);
			((SphereCollider)clone).center = center; ((SphereCollider)clone).radius = radius;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		Collider other;
		ContactPoint[] points;

		/// <summary>
		/// The one contact is placed at the other collider's position, unlike Unity, which reports
		/// the actual contact points.
		/// </summary>
		internal Collision(Collider other, Vector3 normal)
		{
			this.other = other;
			points = new ContactPoint[] { new ContactPoint { point = other.transform.position, normal = normal } };
		}

		public GameObject gameObject { get { return other.gameObject; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

	/// <summary>Moves by its velocity each frame; gravity where useGravity is on; no collision response.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float drag;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// There is no mass, so the force acts as if on a mass of 1, unlike Unity's default mode,
		/// which divides by the body's mass.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }

		/// <summary>
		/// The upwardsModifier and mode arguments are ignored, unlike Unity, which lifts the force
		/// by upwardsModifier and applies it according to the mode.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = transform.position - explosionPosition;
			float distance = d.magnitude;
			if (distance > explosionRadius) return;
			float scale = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			velocity += d.normalized * explosionForce * scale * Time.deltaTime;
		}

		internal void Move()
		{
			if (useGravity) velocity += Physics.gravity * Time.deltaTime;
			velocity = velocity * (1 / (1 + drag * Time.deltaTime));
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * Time.deltaTime;
		}

		internal override void CopyTo(Component clone)
		{
			Rigidbody r = (Rigidbody)clone;
			r.velocity = velocity; r.useGravity = useGravity; r.drag = drag; r.constraints = constraints;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> Live()
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled) found.Add(c);
			return found;
		}

		internal static void Step(Component[] now)
		{
			foreach (Component c in now)
				if (c is Rigidbody && !c.destroyed && c.gameObject.activeInHierarchy) ((Rigidbody)c).Move();
			Engine.Overlaps(Live());
		}

		/// <summary>The nearest enabled collider along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			RaycastHit hit;
			foreach (Collider c in Live())
				if (c.Raycast(ray, out hit, float.MaxValue)) hits.Add(hit);
			return hits.ToArray();
		}

		/// <summary>
		/// Each collider is tested by its axis-aligned bounds, unlike Unity, which tests the
		/// collider's own shape.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live())
			{
				Bounds b = c.bounds;
				Vector3 nearest = new Vector3(Math.Max(b.min.x, Math.Min(b.max.x, position.x)), Math.Max(b.min.y, Math.Min(b.max.y, position.y)), Math.Max(b.min.z, Math.Min(b.max.z, position.z)));
				if ((nearest - position).magnitude <= radius) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		internal Animation owner;
		internal float lastTime;
		internal bool fromStart;

		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip.length; } }

		internal AnimationState Copy(Animation to)
		{
			return new AnimationState { owner = to, clip = clip, name = name, speed = 1 };
		}
	}

	/// <summary>Named clips with a length and events; events are sent as messages as the time passes them.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip;
		public bool playAutomatically;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { owner = this, clip = clip, name = newName, speed = 1 });
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (clip != null) return Play(states.Find(s => s.clip == clip).name);
			return states.Count > 0 && Play(states[0].name);
		}

		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }

		/// <summary>
		/// The mode is ignored, and every other playing state stops.
		/// </summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
			if (!state.enabled || state.time >= state.length) state.fromStart = true;
			if (state.time >= state.length && state.clip.wrapMode != WrapMode.Loop) state.time = 0;
			state.enabled = true;
			state.lastTime = state.time;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal override void Tick()
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				if (s.time != s.lastTime) s.fromStart = false;
				float from = s.time, to = s.time + s.speed * Time.deltaTime;
				bool loop = s.clip.wrapMode == WrapMode.Loop;
				bool ends = !loop && to >= s.length;
				if (ends) to = s.length;
				s.time = to;
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if ((e.time > from || (e.time == from && s.fromStart)) && e.time <= to) gameObject.SendMessage(e.functionName);
				s.fromStart = false;
				if (loop && s.length > 0 && s.time >= s.length)
				{
					s.time -= s.length;
					foreach (AnimationEvent e in s.clip.events) if (e.time <= s.time) gameObject.SendMessage(e.functionName);
				}
				if (ends && s.enabled && s.time >= s.length) { s.enabled = false; s.time = 0; }
				s.lastTime = s.time;
			}
		}

		internal override void CopyTo(Component clone)
		{
			base.CopyTo(clone);
			Animation a = (Animation)clone;
			a.clip = clip;
			a.playAutomatically = playAutomatically;
			foreach (AnimationState s in states) a.states.Add(s.Copy(a));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays nothing: prints a line when a sound starts and keeps time for isPlaying.</summary>
	public class AudioSource : Behaviour
	{
		float endTime = -1;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool playOnAwake { get; set; }

		public bool isPlaying { get { return endTime >= 0 && (loop || Time.time < endTime); } }

		public void Play()
		{
			if (clip == null) return;
			Host.Print("[sound] " + name + " " + clip.name);
			endTime = Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Host.Print("[sound] " + name + " " + clip.name);
		}

		public void Stop() { endTime = -1; }

		internal override void CopyTo(Component clone)
		{
			base.CopyTo(clone);
			AudioSource a = (AudioSource)clone;
			a.clip = clip; a.loop = loop; a.volume = volume; a.playOnAwake = playOnAwake;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit;

		/// <summary>
		/// Emit and ClearParticles do nothing here, unlike Unity's emitter, which emits and clears
		/// particles.
		/// </summary>
		public void Emit() { }

		public void ClearParticles() { }

		internal override void CopyTo(Component clone) { ((ParticleEmitter)clone).emit = emit; }
	}

	public class TextMesh : Component
	{
		public string text;

		internal override void CopyTo(Component clone) { ((TextMesh)clone).text = text; }
	}
}
