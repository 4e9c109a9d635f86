// Stand-in for NGUI (Tasharen's UI plug-in): Localization, the game's strings by key. English comes from
// Localization.txt (copied beside the host); the game has no other language's strings, so every other
// language falls back to English. A key with no string returns the key itself.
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
		if (language != c_defaultLanguage) {
			Engine.Print("Localization: no strings for " + language + ", using " + c_defaultLanguage);
		}
		Dictionary<string, string> strings = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Localization.txt"))) {
			int eq = line.IndexOf('=');
			strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return strings;
	}
}
