// Stand-in for Unity's engine (UnityEngine): the plain components the scripts use - Animator (keeps
// the triggers set), audio (Play prints the clip and volume), renderers and TextMesh.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public class Animator : Behaviour {
		public float speed = 1f;
		public readonly List<string> triggers = new List<string>();

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void SetFloat(string name, float value) {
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
