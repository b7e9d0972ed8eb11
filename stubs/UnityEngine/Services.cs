// Stand-in for the Unity engine's services: application, scene loading, input, screen, time, log,
// resources, device information and WWW downloads.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { English }

	public enum iPhoneGeneration { Unknown }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static bool isLoadingLevel { get { return Engine.loads.Count > 0; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>PERSISTENT_DATA_PATH, else a folder "hospital" in the user's local application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hospital");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Takes effect at the end of the frame: every object not kept is destroyed.</summary>
		public static void LoadLevel(string name) { Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, false)); }

		public static void LoadLevelAdditive(string name) { Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, bool>(name, true)); }

		public static void OpenURL(string url) { Host.Print("[url] " + url); }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return 1f / 30; } }
		public static int frameCount { get; internal set; }
	}

	/// <summary>The pointer as the host sets it; one touch while it is down.</summary>
	public static class Input
	{
		static Vector3 nextPosition, position;
		static bool nextDown, down, wasDown;

		public static bool multiTouchEnabled { get; set; }

		public static Vector3 mousePosition { get { return position; } }

		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static int touchCount { get { return down ? 1 : 0; } }

		public static bool GetMouseButton(int button) { return button == 0 && down; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down && !wasDown; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && !down && wasDown; }

		internal static void Set(Vector3 screen, bool isDown) { nextPosition = screen; nextDown = isDown; }

		internal static void NextFrame()
		{
			wasDown = down;
			down = nextDown;
			position = nextPosition;
		}

		internal static void Reset() { nextPosition = position = Vector3.zero; nextDown = down = wasDown = false; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Resources
	{
		/// <summary>What the host registered under this path, or null.</summary>
		public static Object Load(string path) { return Engine.Load(path); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return "PC"; } }
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}

	/// <summary>A real HTTP GET (HttpClient honours the http_proxy setting).</summary>
	public class WWW
	{
		readonly Task<byte[]> download;

		/// <summary>A client per download, so that each takes the proxy set at that time.</summary>
		public WWW(string url)
		{
			download = new HttpClient().GetByteArrayAsync(url);
		}

		public bool isDone { get { return download.IsCompleted; } }

		public string error
		{
			get
			{
				if (!download.IsCompleted) return null;
				return download.IsFaulted ? download.Exception.InnerException.Message : null;
			}
		}

		byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public void LoadImageIntoTexture(Texture2D tex) { tex.data = bytes; }
	}
}
