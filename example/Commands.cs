using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's typed commands (tap, press, move, release, wait, show) and how it opens a scene.
/// </summary>
public static class Commands {

	static Vector3 pointer;
	static bool down;

	/// <summary>
	/// Loads the scene as the editor plays it; a scene other than main gets the two scenes that the
	/// loading screen always adds, so that a treatment can finish.
	/// </summary>
	public static void Open(string scene) {
		pointer = Vector3.zero;
		down = false;
		Application.LoadLevel(scene);
		Host.Step();
		if (scene != "main") {
			Application.LoadLevelAdditive("recoveredanimation");
			Application.LoadLevelAdditive("backbutton");
			Host.Step();
		}
	}

	/// <summary>Runs one typed line; false once it is `quit`.</summary>
	public static bool Run(string line) {
		string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		Vector3 p;
		float seconds;
		switch (w[0]) {
		case "quit":
			return false;
		case "wait":
			Host.Wait(Number(w[1]));
			break;
		case "release":
			Frame(pointer, false);
			break;
		case "tap":
			if (Target(w, out p, out seconds)) {
				Frame(p, true);
				Frame(p, false);
			}
			break;
		case "press":
			if (Target(w, out p, out seconds)) Frame(p, true);
			break;
		case "move":
			if (Target(w, out p, out seconds)) {
				Vector3 from = pointer;
				int frames = Math.Max(1, (int)Math.Round(seconds * 30));
				for (int i = 1; i <= frames; i++) Frame(from + (p - from) * ((float)i / frames), down);
			}
			break;
		case "show":
			Show(string.Join(" ", w, 1, w.Length - 1));
			break;
		default:
			Host.Print("unknown command " + w[0]);
			break;
		}
		return true;
	}

	static void Frame(Vector3 p, bool isDown) {
		pointer = p;
		down = isDown;
		Host.SetPointer(p, isDown);
		Host.Step();
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static bool IsNumber(string s) {
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	/// <summary>X Y [S], or NAME [S]: a screen point and the seconds a move takes.</summary>
	static bool Target(string[] w, out Vector3 p, out float seconds) {
		p = pointer;
		seconds = 0;
		if (w.Length >= 3 && IsNumber(w[1]) && IsNumber(w[2])) {
			p = new Vector3(Number(w[1]), Number(w[2]), 0);
			if (w.Length > 3) seconds = Number(w[3]);
			return true;
		}
		int end = w.Length;
		if (end > 2 && IsNumber(w[end - 1]) && GameObject.Find(string.Join(" ", w, 1, end - 1)) == null) {
			seconds = Number(w[end - 1]);
			end--;
		}
		string name = string.Join(" ", w, 1, end - 1);
		GameObject go = GameObject.Find(name);
		Vector3? at = go == null ? null : Host.ScreenPointOf(go);
		if (at == null) {
			Host.Print(go == null ? "no object " + name : "not on screen " + name);
			return false;
		}
		p = at.Value;
		return true;
	}

	/// <summary>One line: position, active, renderer, sprite animation and frame, sound, clip.</summary>
	static void Show(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Host.Print("no object " + name);
			return;
		}
		string line = name + " at " + go.transform.position + (go.active ? " active" : " inactive");
		Renderer r = go.GetComponent<Renderer>();
		line += " renderer " + (r == null ? "none" : r.enabled ? "on" : "off");
		PackedSprite s = go.GetComponent<PackedSprite>();
		if (s != null && s.GetCurAnim() != null) line += " sprite " + s.GetCurAnim().name + " " + s.GetCurAnim().GetCurPosition();
		foreach (AudioSource a in go.GetComponents<AudioSource>()) {
			if (a.isPlaying) line += " sound " + a.clip.name;
		}
		Animation anim = go.GetComponent<Animation>();
		if (anim != null) {
			foreach (AnimationState state in anim) {
				if (state.enabled) line += " clip " + state.name;
			}
		}
		Host.Print(line);
	}
}
