// Stand-in for the Unity engine (not the engine itself): time, input, screen, application, saved
// preferences, log and gizmos, as the game's scripts call them; the host sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class Time {
		internal static float timeValue, deltaTimeValue, realtime;
		internal static int frame;
		public static float timeScale = 1f;
		public static float time { get { return timeValue; } }
		public static float deltaTime { get { return deltaTimeValue; } }
		public static float realtimeSinceStartup { get { return realtime; } }
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		internal static List<string> pendingKeys = new List<string>();
		internal static List<Touch> pendingTouches = new List<Touch>();
		static List<string> keysUp = new List<string>();
		static Touch[] current = new Touch[0];

		internal static void BeginFrame() {
			keysUp = new List<string>(pendingKeys);
			pendingKeys.Clear();
			current = pendingTouches.ToArray();
			pendingTouches.Clear();
		}
		public static bool GetKeyUp(string name) { return keysUp.Contains(name); }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
	}

	public static class Screen {
		internal static int widthValue = 1024, heightValue = 768;
		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
	}

	public enum RuntimePlatform { WindowsWebPlayer, IPhonePlayer }
	public enum NetworkReachability { ReachableViaLocalAreaNetwork }

	public static class Application {
		internal static RuntimePlatform platformValue = RuntimePlatform.IPhonePlayer;
		internal static string loadedLevelNameValue = "";
		internal static bool isLoadingLevelValue;
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static RuntimePlatform platform { get { return platformValue; } }
		public static bool isWebPlayer { get { return platformValue == RuntimePlatform.WindowsWebPlayer; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		public static bool isLoadingLevel { get { return isLoadingLevelValue; } }
		/// <summary>
		/// Always reports a local-network connection, while Unity reports the device's actual
		/// reachability.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		// What the web page would receive.
		public static void ExternalEval(string script) { Engine.Output.WriteLine("[page] eval: " + script); }
		/// <summary>
		/// These print what the page would receive, instead of running script in the page or
		/// opening a browser as Unity's web player does.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args) {
			Engine.Output.WriteLine("[page] call: " + functionName + "(" + string.Join(", ", args) + ")");
		}
		public static void OpenURL(string url) { Engine.Output.WriteLine("[page] open: " + url); }
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public static class Resources {
		/// <summary>
		/// Does nothing in this stub, while Unity frees assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Output.WriteLine(message); }
		public static void LogWarning(object message) { Engine.Output.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Engine.Output.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in the file that the host names, read at first use and written at each Set.</summary>
	public static class PlayerPrefs {
		internal static string file;
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (file != null && File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}
		/// <summary>
		/// Rewrites the whole file on every Set, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, string value) {
			Values[key] = value;
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
			File.WriteAllLines(file, lines);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			string v; int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	/// <summary>Gizmos are drawn only in the editor: a draw is recorded, not shown.</summary>
	public static class Gizmos {
		public static Color color = Color.white;
		public static List<string> drawn = new List<string>();
		public static void DrawWireCube(Vector3 center, Vector3 size) { drawn.Add("WireCube " + center + " " + size); }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { drawn.Add("Icon " + center + " " + name); }
	}
}
