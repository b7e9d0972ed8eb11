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
		ResetStatics(typeof(MainGameScript).Assembly);
		ResetStatics(typeof(PackedSprite).Assembly);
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

	public static void Run(params string[] commands) {
		foreach (string c in commands) Commands.Run(c);
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	public static bool Printed(string text) {
		return Lines.Exists(l => l.Contains(text));
	}

	static void ResetStatics(Assembly assembly) {
		foreach (Type t in assembly.GetTypes()) {
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
	}
}
