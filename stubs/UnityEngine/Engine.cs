// Stand-in for the Unity engine's player loop: object lifetime, lifecycle calls found by name,
// Invoke, messages, coroutines, destruction and scene loading. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>Live objects and components, in creation order.</summary>
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>While a scene or an asset is built, new components wait here to be woken.</summary>
		static List<Component> unwoken;
		static List<GameObject> building;

		class Pending { public MonoBehaviour target; public string method; public float time; public int frame; }
		class Routine { public MonoBehaviour owner; public IEnumerator it; }

		static List<Pending> invokes = new List<Pending>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static HashSet<long> overlaps = new HashSet<long>();

		internal static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); scenes.Clear(); makers.Clear(); assets.Clear();
			invokes.Clear(); routines.Clear(); doomed.Clear(); loads.Clear(); overlaps.Clear();
			unwoken = null; building = null;
		}

		internal static void Created(GameObject go)
		{
			if (building != null) building.Add(go);
			objects.Add(go);
		}

		internal static void Added(Component c)
		{
			components.Add(c);
			if (c.go.asset) return;
			if (unwoken != null) unwoken.Add(c);
			else Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			// No OnEnable is called after Awake, unlike Unity, which calls it for each enabled
			// behaviour.
			if (c is MonoBehaviour) Call(c, "Awake", null, false);
			else if (c is Animation && ((Animation)c).playAutomatically) ((Animation)c).Play();
		}

		/// <summary>Runs build() with waking held back; returns the objects it made.</summary>
		internal static List<GameObject> Build(Action build)
		{
			List<Component> outerWake = unwoken;
			List<GameObject> outerBuild = building;
			unwoken = new List<Component>();
			building = new List<GameObject>();
			List<Component> made = unwoken;
			List<GameObject> madeObjects = building;
			try { build(); }
			finally { unwoken = outerWake; building = outerBuild; }
			if (unwoken != null) unwoken.AddRange(made);
			if (building != null) building.AddRange(madeObjects);
			if (outerWake == null) foreach (Component c in made) if (!c.go.asset) Wake(c);
			return madeObjects;
		}

		internal static Object Load(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			Func<Object> make;
			if (!makers.TryGetValue(path, out make)) return null;
			List<Component> outerWake = unwoken;
			unwoken = new List<Component>();
			List<GameObject> made = Build(() => asset = make());
			unwoken = outerWake;
			foreach (GameObject go in made)
			{
				go.asset = true;
				objects.Remove(go);
				foreach (Component c in go.components) components.Remove(c);
			}
			assets[path] = asset;
			return asset;
		}

		internal static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Host.Print("[error] no scene " + name); return; }
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
			Build(build);
			Host.Print("[scene] " + name);
		}

		// ---- Messages and lifecycle --------------------------------------------------------

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) list.Add(m);
			return byName[name] = list.ToArray();
		}

		/// <summary>Calls a method of that name on c: with the argument when it takes one, else without.</summary>
		internal static bool Call(Component c, string name, object arg, bool hasArg)
		{
			if (!(c is MonoBehaviour)) return false;
			MethodInfo[] ms = Methods(c.GetType(), name);
			MethodInfo chosen = null;
			foreach (MethodInfo m in ms)
			{
				int n = m.GetParameters().Length;
				if (hasArg && n == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) { chosen = m; break; }
				if (n == 0 && chosen == null) chosen = m;
			}
			if (chosen == null) return false;
			try { chosen.Invoke(c, chosen.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { Error(e.InnerException); }
			return true;
		}

		internal static void Error(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Host.Print("[error] " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		static bool Runs(Component c)
		{
			return !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		/// <summary>
		/// FixedUpdate runs exactly once per frame on Time.deltaTime, unlike Unity, which runs it
		/// zero or more times at a fixed step. LateUpdate is never called here, unlike Unity.
		/// </summary>
		internal static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			Component[] now = components.ToArray();
			foreach (Component c in now)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.started && Runs(b)) { b.started = true; Call(b, "Start", null, false); }
			}
			foreach (Component c in now)
				if (c is MonoBehaviour && ((MonoBehaviour)c).started && Runs(c)) Call(c, "FixedUpdate", null, false);
			Physics.Step(now);
			foreach (Component c in now)
				if (c is MonoBehaviour && ((MonoBehaviour)c).started && Runs(c)) Call(c, "Update", null, false);
			foreach (Component c in now)
				if (!(c is MonoBehaviour) && Runs(c)) c.Tick();
			RunInvokes();
			RunRoutines();
			EndOfFrame();
		}

		internal static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			objects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
			while (loads.Count > 0)
			{
				KeyValuePair<string, bool> load = loads[0];
				loads.RemoveAt(0);
				LoadScene(load.Key, load.Value);
			}
		}

		// ---- Destroy ----------------------------------------------------------------------

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.destroyed = true;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp == null) { obj.destroyed = true; return; }
			if (comp is Transform && !comp.go.destroyed) return;
			comp.destroyed = true;
			comp.go.components.Remove(comp);
			if (comp is MonoBehaviour) Call(comp, "OnDestroy", null, false);
		}

		// ---- Instantiate ------------------------------------------------------------------

		internal static Transform TransformOf(Object o)
		{
			return o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
		}

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Transform src = TransformOf(original);
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> made = new List<Component>();
			List<Component> outerWake = unwoken;
			unwoken = made;
			GameObject root = CloneTree(src, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			unwoken = outerWake;
			root.name = src.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (unwoken != null) unwoken.AddRange(made);
			else foreach (Component c in made) Wake(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.gameObject.layer;
			go.activeSelf = src.gameObject.activeSelf;
			go.transform.SetParentLocal(parent);
			src.CopyTo(go.transform);
			map[src.gameObject] = go;
			map[src] = go.transform;
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.children) CloneTree(child, go.transform, map);
			foreach (Component c in go.components) if (!(c is Transform)) Added(c);
			return go;
		}

		/// <summary>Public fields are copied as the engine serializes them: references into the
		/// copied tree point at the copy, arrays, lists and plain data classes are copied.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			((Component)src).CopyTo((Component)dst);
			for (Type t = src.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			string ns = v.GetType().Namespace ?? "";
			if (v is Delegate || ns.StartsWith("System")) return v;
			object copy = memberwiseClone.Invoke(v, null);
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}

		// ---- Invoke and coroutines --------------------------------------------------------

		internal static void Invoke(MonoBehaviour target, string method, float time)
		{
			invokes.Add(new Pending { target = target, method = method, time = Time.time + time, frame = Time.frameCount });
		}

		internal static void CancelInvoke(MonoBehaviour target) { invokes.RemoveAll(p => p.target == (object)target); }

		static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray())
			{
				if (p.time > Time.time || p.frame >= Time.frameCount || !invokes.Contains(p)) continue;
				invokes.Remove(p);
				if (!p.target.destroyed) Call(p.target, p.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			try { return r.it.MoveNext(); }
			catch (Exception e) { Error(e); return false; }
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				WWW www = r.it.Current as WWW;
				// Only an unfinished WWW holds a coroutine back, and any other yielded value
				// resumes it the next frame, so WaitForSeconds does not wait its seconds as it
				// does in Unity. Coroutines also keep running while their object is inactive,
				// unlike Unity, which stops them.
				if (r.owner.destroyed || (www != null && !www.isDone)) { if (r.owner.destroyed) routines.Remove(r); continue; }
				if (!Step(r)) routines.Remove(r);
			}
		}

		// ---- Physics overlaps -------------------------------------------------------------

		internal static void Overlaps(List<Collider> colliders)
		{
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					if (!ba.Intersects(bb)) continue;
					long key = ((long)System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) << 32) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
					now.Add(key);
					if (overlaps.Contains(key)) continue;
					// Only enter messages are sent. A pair that stays overlapped sends nothing
					// more, and one that separates sends nothing, unlike Unity's Stay and Exit
					// messages.
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision(b, Normal(ba, bb)));
						b.gameObject.SendMessage("OnCollisionEnter", new Collision(a, Normal(bb, ba)));
					}
				}
			overlaps = now;
		}

		/// <summary>The contact normal on a, along the axis of least overlap, pointing away from b.</summary>
		static Vector3 Normal(Bounds a, Bounds b)
		{
			// Only the x and y axes are weighed, so z overlap never decides the normal.
			Vector3 d = a.center - b.center;
			float ox = a.extents.x + b.extents.x - Mathf.Abs(d.x);
			float oy = a.extents.y + b.extents.y - Mathf.Abs(d.y);
			if (ox < oy) return new Vector3(d.x < 0 ? -1 : 1, 0, 0);
			return new Vector3(0, d.y < 0 ? -1 : 1, 0);
		}
	}
}
