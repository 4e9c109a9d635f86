// Stand-in for Unity's engine (UnityEngine): Application (scene loads at the frame's end), AsyncOperation,
// PlayerPrefs (a key=value text file), Resources (the host's prefab builders), Debug, WWW and GUILayout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public enum SystemLanguage {
		Chinese,
		Dutch,
		English,
		French,
		German,
		Indonesian,
		Italian,
		Polish,
		Portuguese,
		Russian,
		Spanish,
		Swedish,
		Turkish,
		Unknown,
	}

	public static class Application {
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static bool isLoadingLevel {
			get { return Engine.pendingScene != null || Engine.asyncOp != null; }
		}

		public static void LoadLevel(string name) {
			Engine.pendingScene = name;
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.asyncOp = new AsyncOperation(name);
			return Engine.asyncOp;
		}

		public static void Quit() {
			Engine.quit = true;
		}

		public static void OpenURL(string url) {
			Engine.Print("url " + url);
		}
	}

	// reaches 0.9 at the end of its first frame; the scene loads once allowSceneActivation is true
	public class AsyncOperation {
		internal readonly string scene;
		public bool allowSceneActivation = true;

		internal AsyncOperation(string scene) {
			this.scene = scene;
		}

		public float progress { get; internal set; }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> s_values = new Dictionary<string, int>();
		static string s_path;

		internal static void Load(string path) {
			s_path = path;
			s_values.Clear();
			if (path == null || !File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				int eq = line.LastIndexOf('=');
				int value;
				if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
					s_values[line.Substring(0, eq)] = value;
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return s_values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			s_values[key] = value;
			if (s_path != null) {
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, int> kv in s_values) {
					lines.Add(kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture));
				}
				File.WriteAllLines(s_path, lines);
			}
		}

		public static bool HasKey(string key) {
			return s_values.ContainsKey(key);
		}
	}

	public static class Resources {
		// a new copy built by the host's builder for that path, not yet in the scene; null if none
		public static Object Load(string path, Type systemTypeInstance) {
			Func<GameObject> build;
			if (!Engine.prefabs.TryGetValue(path, out build)) {
				return null;
			}
			GameObject root;
			Engine.Build(build, out root);
			return systemTypeInstance.IsInstanceOfType(root) ? root : null;
		}
	}

	public static class Debug {
		static string Text(object message) {
			return message != null ? message.ToString() : "Null";
		}

		public static void Log(object message) {
			Engine.Print(Text(message));
		}

		public static void LogError(object message) {
			Engine.Print("error: " + Text(message));
		}
	}

	public class WWW {
		public static string EscapeURL(string s) {
			return System.Web.HttpUtility.UrlEncode(s);
		}
	}

	// OnGUI's drawing is printed; a button is clicked when the host's pass clicks its text
	public static class GUILayout {
		internal static string clicked;

		public static void Label(string text) {
			Engine.Print("gui label: " + text);
		}

		public static bool Button(string text) {
			Engine.Print("gui button: " + text);
			return text == clicked;
		}

		public static void BeginHorizontal() {
		}

		public static void EndHorizontal() {
		}
	}
}
