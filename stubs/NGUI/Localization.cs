// Stand-in for NGUI (Tasharen's UI plug-in): Localization, the game's strings by key. English comes from
// Localization.txt (copied beside the host); another language reads Localization_<Language>.txt, and a
// language without its file falls back to English. A key with no string returns the key itself.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour {
	public static Localization instance;

	const string c_defaultLanguage = "English";
	string m_language = c_defaultLanguage;
	Dictionary<string, string> m_strings;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	public string currentLanguage {
		get { return m_language; }
		set {
			if (string.IsNullOrEmpty(value) || value == m_language && m_strings != null) {
				return;
			}
			m_language = value;
			m_strings = Load(m_language);
		}
	}

	public string Get(string key) {
		if (m_strings == null) {
			m_strings = Load(m_language);
		}
		string val;
		return key != null && m_strings.TryGetValue(key, out val) ? val : key;
	}

	static Dictionary<string, string> Load(string language) {
		string path = FileFor(language);
		if (!File.Exists(path)) {
			Engine.Print("Localization: no strings for " + language + ", using " + c_defaultLanguage);
			path = FileFor(c_defaultLanguage);
		}
		Dictionary<string, string> strings = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(path)) {
			int eq = line.IndexOf('=');
			string trimmed = line.TrimStart();
			if (eq < 0 || trimmed.StartsWith("//")) {
				continue;
			}
			string key = line.Substring(0, eq).Trim();
			if (key.Length > 0) {
				strings[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
		return strings;
	}

	static string FileFor(string language) {
		string file = language == c_defaultLanguage ? "Localization.txt" : "Localization_" + language + ".txt";
		return Path.Combine(System.AppContext.BaseDirectory, file);
	}
}
