// The host's scenes and prefabs: what the game's scene and prefab assets would hold, built with the
// engine's own calls. Each scene's builder and each prefab path is registered with the engine here.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public const string Boot = "boot";

		static readonly Type[] s_standIns = {
			typeof(UIWidget), typeof(UIProgressBar), typeof(UIButton), typeof(Localization), typeof(iTween),
			typeof(FingerGestures), typeof(admob_test), typeof(PlayHavenManager), typeof(GoogleAnalyticsV3),
		};

		public static void Register()
		{
			RegisterBoot();
			RegisterMenus();
			RegisterWorlds();
			RegisterLevel();
		}

		public static bool IsProjectScript(MonoBehaviour script)
		{
			Type type = script.GetType();
			foreach (Type standIn in s_standIns)
			{
				if (standIn.IsAssignableFrom(type))
					return false;
			}
			return type.Namespace == null;
		}

		static void Scene(string name, Action build)
		{
			Engine.RegisterScene(name, build);
		}

		static void Prefab(string path, Func<GameObject> build)
		{
			Engine.RegisterPrefab(path, build);
		}

		static readonly string[] s_qualitySuffixes = { "", "_MED", "_HI" };

		// a scene whose name the code gives with QualityManager's suffix
		static void QualityScene(string name, Action build)
		{
			foreach (string suffix in s_qualitySuffixes)
				Scene(name + suffix, build);
		}

		static void QualityPrefab(string path, Func<GameObject> build)
		{
			foreach (string suffix in s_qualitySuffixes)
				Prefab(path + suffix, build);
		}

		// a blank object, placed under its parent at that local position
		static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
		{
			return Obj(name, parent, x, y).AddComponent<T>();
		}

		// an NGUI button that calls that method of the target script, with its collider
		static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method, float x = 0, float y = 0)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<Collider>();
			UIButton button = go.AddComponent<UIButton>();
			button.target = target;
			button.method = method;
			return button;
		}

		static BoxCollider2D Trigger(GameObject parent, string name, string tag, float size = 0.3f)
		{
			GameObject go = Obj(name, parent);
			go.tag = tag;
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(size, size);
			return box;
		}

		static AudioClip Clip(string name, float length = 1.0f)
		{
			return new AudioClip(name, length);
		}
	}
}
