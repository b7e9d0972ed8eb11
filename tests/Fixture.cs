using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens a scene as the host does, on a fresh engine with the game's statics reset, a new save folder
/// and a seeded Random; runs typed commands and keeps the printed lines.
/// </summary>
public static class Play {
	public static readonly List<string> Lines = new List<string>();
	public static string Folder;

	public static string DataFile { get { return Path.Combine(Folder, "gameData.xml"); } }

	/// <summary>keepFolder: start again with the same save folder, as a second start of the game.</summary>
	public static void Open(string scene, bool keepFolder = false) {
		Host.Reset();
		ResetStatics();
		if (!keepFolder || Folder == null) {
			Folder = Path.Combine(Path.GetTempPath(), "hospital-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
		}
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
		Lines.Clear();
		Host.Output = Lines.Add;
		Host.Seed(1);
		Game.Register();
		Commands.Open(scene);
	}

	/// <summary>Opens a treatment for this animal, with the treated patient (id 0) saved in a ward.</summary>
	public static void OpenTreatment(string scene, MiniGameAnimal animal = MiniGameAnimal.Bear) {
		Open("empty");
		DataStore.GetInstance().AnimalType = animal;
		File.WriteAllText(DataFile, "<gameData><u/><s/><f/><onWard><Animal0 patientId=\"0\" wardId=\"1\" sitId=\"0\" type=\""
			+ animal + "\" gameType=\"" + scene + "\"/></onWard><l floor=\"0\"/><t/></gameData>");
		Commands.Open(scene);
	}

	/// <summary>The treatment ended: recovery shown, the back button gone, the cure saved, no error.</summary>
	public static void AssertCured() {
		Assert.True(Printed("show True True"));
		Assert.DoesNotContain("patientId", File.ReadAllText(DataFile));
		Assert.Null(Find("backbutton"));
		Assert.False(Printed("[error]"));
	}

	/// <summary>The current sprite animation of an object.</summary>
	public static UVAnimation Anim(string name) {
		return Find(name).GetComponent<PackedSprite>().GetCurAnim();
	}

	public static void Run(params string[] commands) {
		foreach (string c in commands) Commands.Run(c);
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	public static bool Printed(string text) {
		return Lines.Exists(l => l.Contains(text));
	}

	static Dictionary<FieldInfo, object> initial;

	/// <summary>The game's and the plugins' statics back to what they were before the first test ran.</summary>
	static void ResetStatics() {
		if (initial == null) {
			initial = new Dictionary<FieldInfo, object>();
			foreach (Assembly assembly in new[] { typeof(MainGameScript).Assembly, typeof(PackedSprite).Assembly }) {
				foreach (Type t in assembly.GetTypes()) {
					if (t.ContainsGenericParameters) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, pair.Value);
	}
}
