// Stand-in for the Unity engine: what only the host program calls — registering scenes and
// resources, stepping frames, setting the pointer, seeding Random and printing.
using System;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Where printed lines go.</summary>
		public static Action<string> Output = Console.WriteLine;

		public static void Print(string line) { Output(line); }

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		/// <summary>make() is run on the first Resources.Load(path); what it builds stays an asset.</summary>
		public static void RegisterResource(string path, Func<Object> make) { Engine.makers[path] = make; }

		/// <summary>Forgets every object, scene and resource, and starts time and input anew.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.time = 0;
			Time.frameCount = 0;
			Input.Reset();
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		public static void Seed(int seed) { Random.Seed(seed); }

		/// <summary>One frame of 1/30 s.</summary>
		public static void Step() { Engine.Frame(); }

		public static void Wait(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>The pointer, in screen pixels, as the next frames read it.</summary>
		public static void SetPointer(Vector3 screen, bool down) { Input.Set(screen, down); }

		/// <summary>Where an object shows on screen: through the camera of the highest depth that sees it.</summary>
		public static Vector3? ScreenPointOf(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			Renderer r = go.GetComponent<Renderer>();
			Vector3 p = c != null && c.enabled ? c.bounds.center : r != null ? r.bounds.center : go.transform.position;
			Camera best = null;
			Vector3 result = Vector3.zero;
			foreach (Camera cam in Camera.allCameras)
			{
				if ((cam.cullingMask & (1 << go.layer)) == 0 || (best != null && best.depth >= cam.depth)) continue;
				Vector3 s = cam.WorldToScreenPoint(p);
				if (s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height || s.z <= 0) continue;
				best = cam;
				result = s;
			}
			if (best == null) return null;
			result.z = 0;
			return result;
		}
	}
}
