// Stand-in for Unity's engine (UnityEngine): Input (keys, tilt and the one finger, all set by the
// host through Engine), Time (advanced by the host's frames) and Screen.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		Escape = 27,
	}

	public enum DeviceOrientation {
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		internal static bool button;

		public static Vector3 mousePosition { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.Portrait;

		internal static void Reset() {
			pressed.Clear();
			s_down.Clear();
			button = false;
			mousePosition = Vector3.zero;
			deviceOrientation = DeviceOrientation.Portrait;
		}

		// a key the host pressed is down during the next frame only
		internal static void BeginFrame() {
			s_down.Clear();
			s_down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame() {
			s_down.Clear();
		}

		public static bool GetKeyDown(KeyCode key) {
			return s_down.Contains(key);
		}

		// the phone has no keyboard axes: the tilt comes through deviceOrientation
		public static float GetAxis(string axisName) {
			return 0f;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && Input.button;
		}
	}

	public static class Time {
		static float s_timeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		public static float timeScale {
			get { return s_timeScale; }
			set { s_timeScale = Mathf.Max(0f, value); }
		}

		internal static void Reset() {
			deltaTime = time = realtimeSinceStartup = 0f;
			s_timeScale = 1f;
		}

		internal static void Advance(float dt) {
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 800;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}
