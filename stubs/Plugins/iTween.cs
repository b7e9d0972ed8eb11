// Stand-in for the tweening library iTween: MoveTo (position or path), MoveFrom, ScaleTo and AudioTo.
// Each tween is an iTween component on the tweened object, advanced linearly in its Update; a new tween
// stops a running one of the same kind on that object, without its oncomplete. At the end
// "oncomplete" is sent to "oncompletetarget" (default: the tweened object) with "oncompleteparams".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	enum Kind { Move, Scale, Audio }

	Kind kind;
	Vector3[] points;	// Move and Scale: from the start through to the end
	float fromVolume, toVolume;
	float time, elapsed;
	Hashtable args;

	/// <summary>A Hashtable of the key/value pairs given one after another.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Moves to "position", or along "path" from where the object is.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.position;
		Vector3[] path = args["path"] as Vector3[];
		Vector3[] points;
		if (path == null) points = new Vector3[] { from, (Vector3)args["position"] };
		else
		{
			points = new Vector3[path.Length + 1];
			points[0] = from;
			path.CopyTo(points, 1);
		}
		Add(target, Kind.Move, points, args);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	/// <summary>Jumps to "position" and moves back to where the object was.</summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Vector3 home = target.transform.position;
		Vector3 from = (Vector3)args["position"];
		target.transform.position = from;
		Add(target, Kind.Move, new Vector3[] { from, home }, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Add(target, Kind.Scale, new Vector3[] { target.transform.localScale, scale }, Hash("time", time));
	}

	/// <summary>Fades the target's AudioSource to "volume".</summary>
	public static void AudioTo(GameObject target, Hashtable args)
	{
		iTween t = Add(target, Kind.Audio, null, args);
		t.fromVolume = target.GetComponent<AudioSource>().volume;
		t.toVolume = args.Contains("volume") ? Convert.ToSingle(args["volume"]) : t.fromVolume;
	}

	/// <summary>Stops every tween; none of them completes.</summary>
	public static void Stop()
	{
		foreach (iTween t in (iTween[])FindObjectsOfType(typeof(iTween))) t.Cancel();
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Cancel();
	}

	/// <summary>A new tween on target; a running one of the same kind there stops.</summary>
	static iTween Add(GameObject target, Kind kind, Vector3[] points, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>()) if (running.kind == kind) running.Cancel();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.points = points;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
		return t;
	}

	void Cancel()
	{
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = time > 0 ? Mathf.Min(elapsed / time, 1) : 1;
		if (kind == Kind.Audio) GetComponent<AudioSource>().volume = fromVolume + (toVolume - fromVolume) * p;
		else if (kind == Kind.Scale) transform.localScale = At(p);
		else transform.position = At(p);
		if (p < 1) return;
		Cancel();
		if (args.Contains("oncomplete"))
		{
			GameObject to = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			to.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	/// <summary>The point at fraction p of the way along the points, by length.</summary>
	Vector3 At(float p)
	{
		float total = 0;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		float left = p * total;
		for (int i = 1; i < points.Length; i++)
		{
			float d = Vector3.Distance(points[i - 1], points[i]);
			if (left <= d && d > 0) return points[i - 1] + (points[i] - points[i - 1]) * (left / d);
			left -= d;
		}
		return points[points.Length - 1];
	}
}
