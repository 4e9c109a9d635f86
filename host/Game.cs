// The host's commands: touches, keys, tilts and focus fed to the stand-in engine, and what `show` prints;
// the device's screen and language come from $SCREEN (WxH) and $LANGUAGE (a SystemLanguage name).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Game
	{
		/// <summary>
		/// One frame of game time; Wait counts in these, and each command that leaves the switch by
		/// break ends with one such frame.
		/// </summary>
		public const float FrameTime = 1.0f / 30.0f;

		public static void Start(string playerPrefsPath)
		{
			Engine.Reset(playerPrefsPath);
			// With the default, "480x800" splits into width 480 and height 800.
			string[] screen = Setting("SCREEN", "480x800").Split('x');
			Screen.SetResolution(int.Parse(screen[0]), int.Parse(screen[1]), true);
			// A name that does not parse as a SystemLanguage gives Unknown; the match is
			// case-sensitive.
			Application.systemLanguage = Enum.TryParse(Setting("LANGUAGE", "English"), out SystemLanguage language)
				? language : SystemLanguage.Unknown;
			Scenes.Register();
			Engine.LoadScene(Scenes.Boot);
		}

		static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			// An unset variable and an empty one both give the fallback.
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static void Frames(int count)
		{
			// Stops early once the game has quit, so later commands then run no frames.
			for (int i = 0; i < count && !Engine.quit; i++)
				Engine.Frame(FrameTime);
		}

		public static void Wait(float seconds)
		{
			// Rounds to whole frames with at least one: wait 0.5 gives 15 frames, and wait 0.01
			// rounds to 0 but still runs 1.
			Frames(Mathf.Max(1, (int)Math.Round(seconds / FrameTime)));
		}

		public static void Run(string line)
		{
			// Repeated spaces collapse; a missing argument throws IndexOutOfRangeException, which
			// the reading loop prints as an error.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
			case "wait":
				Wait(Number(w[1]));
				// Returns rather than breaks, since Wait has already run its frames.
				return;
			case "down":
			case "move":
			case "up":
				// down and move hold the finger at the point and up lifts it there; the frame
				// after the switch lets scripts see the change.
				Engine.SetFinger(w[0] != "up", new Vector2(Number(w[1]), Number(w[2])));
				break;
			case "tap":
				// With two numbers it taps that screen point; otherwise it taps the named object's
				// position mapped through ScreenPosition.
				Vector2 pos = w.Length > 2 ? new Vector2(Number(w[1]), Number(w[2])) : ScreenPosition(Find(w[1]));
				// Bounds are inclusive, so a tap exactly on the right or top edge still goes
				// through; the message names the first argument even for coordinates.
				if (pos.x < 0 || pos.x > Screen.width || pos.y < 0 || pos.y > Screen.height)
				{
					Engine.Print("off screen: " + w[1]);
					break;
				}
				// Press, hold for one frame, release; the frame after the switch is the one in
				// which the release is seen.
				Engine.SetFinger(true, pos);
				Frames(1);
				Engine.SetFinger(false, pos);
				break;
			case "swipe":
				Swipe(w[1]);
				break;
			case "press":
				// Clicks the button directly without placing a touch, so its screen position plays
				// no part; Find may return an inactive object.
				UIButton button = Find(w[1]).GetComponent<UIButton>();
				if (button == null || !button.Click())
					Engine.Print("not pressed: " + w[1]);
				break;
			case "key":
				// Key names ignore case, so "escape" gives KeyCode.Escape; an unknown name throws.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				break;
			case "tilt":
				Engine.SetDeviceOrientation((DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), w[1], true));
				break;
			case "focus":
				Engine.SetFocus(w[1] == "on");
				break;
			case "load":
				Application.LoadLevel(w[1]);
				break;
			case "signout":
				Social.SignOut();
				break;
			case "click":
				// Takes the whole rest of the line rather than w[1], so a label with spaces stays
				// whole.
				GUILayout.clicked = line.Substring(line.IndexOf(' ') + 1);
				foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy))
					go.SendMessage("OnGUI");
				// Cleared afterwards so that later OnGUI calls, such as those made by show, see no
				// click.
				GUILayout.clicked = null;
				break;
			case "show":
				if (w.Length > 1)
					Show(Find(w[1]), "");
				else
					Show();
				// show only reads the scene and runs no frame.
				return;
			default:
				throw new ArgumentException("unknown command " + w[0]);
			}
			Frames(1);
		}

		static void Swipe(string direction)
		{
			// Starts at the screen centre, halved as integers: 480x800 gives (240, 400).
			Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
			Vector2 step = direction == "left" ? new Vector2(-80, 0) : direction == "right" ? new Vector2(80, 0)
				: direction == "up" ? new Vector2(0, 80) : direction == "down" ? new Vector2(0, -80)
				: throw new ArgumentException("unknown direction " + direction);
			Engine.SetFinger(true, from);
			Frames(1);
			// Three moves of 80 px, one per frame: left from (240, 400) passes 160 and 80 and ends
			// at 0, 240 px in all.
			for (int i = 1; i <= 3; i++)
			{
				Engine.SetFinger(true, from + step * i);
				Frames(1);
			}
			// The release is seen in the frame that Run adds afterwards.
			Engine.SetFinger(false, from + step * 3);
		}

		static float Number(string text)
		{
			// Invariant culture, so "1.5" parses the same whatever the host's locale.
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		public static GameObject Find(string name)
		{
			// An active object wins over an inactive one of the same name; an inactive one is used
			// only when no match is active, and no match at all throws.
			GameObject found = Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy)
				?? Engine.Objects().FirstOrDefault(o => o.name == name);
			if (found == null)
				throw new ArgumentException("no object " + name);
			return found;
		}

		public static Vector2 ScreenPosition(GameObject go)
		{
			Camera camera = Camera.main;
			// The view is 2 × orthographicSize units tall over Screen.height pixels: size 4 on 800
			// px gives 0.01 units per pixel, so an object 1 unit right of and 2 below the camera
			// lands at (340, 200) on a 480x800 screen.
			float unitsPerPixel = 2.0f * camera.orthographicSize / Screen.height;
			Vector3 offset = go.transform.position - camera.transform.position;
			return new Vector2(Screen.width / 2 + offset.x / unitsPerPixel, Screen.height / 2 + offset.y / unitsPerPixel);
		}

		static void Show()
		{
			foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy))
			{
				foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
				{
					// Only the game's own scripts are listed by type, name and position, but any
					// label's text is printed.
					if (Scenes.IsProjectScript(script))
						Engine.Print(script.GetType().Name + " " + go.name + " " + go.transform.position);
					if (script is UILabel label)
						Engine.Print("label " + go.name + ": " + label.text);
				}
				go.SendMessage("OnGUI");
			}
		}

		// the object and its active descendants, indented under their parent
		static void Show(GameObject go, string indent)
		{
			string line = indent + go.name + " " + go.transform.position;
			Vector3 turn = go.transform.eulerAngles;
			// The rotation is printed only when some angle is not exactly zero.
			if (!turn.Equals(Vector3.zero))
				line += " turn " + turn;
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget != null)
				line += " alpha " + widget.alpha.ToString("0.##", CultureInfo.InvariantCulture);
			if (widget is UILabel label)
				line += ": " + label.text;
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null)
				line += ": " + mesh.text;
			Engine.Print(line);
			// Children are filtered by activeSelf, so the tree under an inactive root found by
			// Find is still printed, while an inactive child and everything beneath it is skipped.
			foreach (Transform child in go.transform.children.Where(c => c.gameObject.activeSelf))
				Show(child.gameObject, indent + "  ");
		}
	}
}
