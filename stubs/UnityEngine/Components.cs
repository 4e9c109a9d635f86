// Stand-in for Unity's engine (UnityEngine): the plain components the scripts use - Animator (keeps
// what is set), audio (Play prints the clip and volume), renderers and TextMesh.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public class Animator : Behaviour {
		public float speed = 1f;
		public readonly List<string> triggers = new List<string>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void SetFloat(string name, float value) {
			m_floats[name] = value;
		}

		public float GetFloat(string name) {
			float value;
			return m_floats.TryGetValue(name, out value) ? value : 0f;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;

		public void Play() {
			if (!mute) {
				Engine.Print("play " + (clip != null ? clip.name : "nothing") + " " + volume.ToString("0.##", CultureInfo.InvariantCulture));
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
	}

	public class TextMesh : Component {
		public string text = "";
	}
}
