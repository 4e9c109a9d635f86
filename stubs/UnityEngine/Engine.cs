// Stand-in for Unity's engine (UnityEngine): the host-facing Engine that holds the scene, runs frames
// (Starts, Updates, triggers, coroutines, destroys, scene load), sends script messages and prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Runs the scripts' world for the host in place of Unity's player loop. The host registers
	/// scene and prefab builders and calls Reset, then drives time with Frame and input with
	/// SetFinger, PressKey and SetDeviceOrientation. Each Frame starts new scripts, runs Update,
	/// then handles trigger overlaps, coroutines, timed destroys and any pending scene load, in
	/// that order. Objects made while a builder runs wait in s_pending and enter the scene
	/// together, getting Awake and then OnEnable. Script messages are found by reflection and
	/// cached by type, name and argument count, and Print folds repeated lines into one with a
	/// count until Flush.
	/// </summary>
	public static class Engine {
		public static bool quit;
		public static string currentScene;
		public static Action<string> output = Console.WriteLine;

		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly List<GameObject> s_scene = new List<GameObject>();
		static readonly List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
		static readonly List<Routine> s_routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static HashSet<long> s_touching = new HashSet<long>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> s_pending;		// objects made while a builder runs: out of the scene
		static bool s_dirty, s_muted;
		static int s_frame;
		internal static int frame { get { return s_frame; } }
		static string s_last;
		static int s_count;
		internal static string pendingScene;
		internal static AsyncOperation asyncOp;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public int frame;
			public bool dead;
		}

		public static void Reset(string playerPrefsPath) {
			s_muted = true;
			Compact();
			foreach (GameObject go in s_scene.ToArray()) {
				if (go.transform.parent == null) {
					DestroyNow(go);
				}
			}
			s_muted = false;
			s_last = null;
			s_count = 0;
			s_scenes.Clear();
			prefabs.Clear();
			s_scene.Clear();
			s_scripts.Clear();
			s_routines.Clear();
			s_destroys.Clear();
			s_touching.Clear();
			s_pending = null;
			s_frame = 0;
			pendingScene = null;
			asyncOp = null;
			currentScene = null;
			quit = false;
			Time.Reset();
			Input.Reset();
			Random.Reset();
			Social.SignOut();
			PlayerPrefs.Load(playerPrefsPath);
		}

		public static void RegisterScene(string name, Action build) {
			s_scenes[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build) {
			prefabs[path] = build;
		}

		public static void LoadScene(string name) {
			Action build;
			pendingScene = null;
			asyncOp = null;
			if (!s_scenes.TryGetValue(name, out build)) {
				throw new ArgumentException("unknown scene " + name);
			}
			Compact();
			foreach (GameObject go in s_scene.ToArray()) {
				if (go.transform.parent == null && !go.keep) {
					DestroyNow(go);
				}
			}
			Print("scene " + name);
			currentScene = name;
			GameObject none;
			Enter(Build(() => { build(); return null; }, out none));
		}

		public static void Frame(float dt) {
			Compact();
			s_frame++;
			Time.Advance(dt);
			Input.BeginFrame();
			MonoBehaviour[] run = s_scripts.ToArray();
			foreach (MonoBehaviour s in run) {
				if (Running(s) && !s.started) {
					s.started = true;
					IEnumerator routine = Send(s, "Start", null, false) as IEnumerator;
					if (routine != null) {
						s.StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour s in run) {
				if (Running(s) && s.started) {
					Send(s, "Update", null, false);
				}
			}
			Triggers();
			Coroutines();
			Destroys();
			if (asyncOp != null) {
				asyncOp.progress = Mathf.Max(asyncOp.progress, 0.9f);
				if (asyncOp.allowSceneActivation) {
					asyncOp.progress = 1f;
					pendingScene = asyncOp.scene;
					asyncOp = null;
				}
			}
			Input.EndFrame();
			if (pendingScene != null) {
				LoadScene(pendingScene);
			}
		}

		public static void SetFinger(bool down, Vector2 screenPos) {
			Input.mousePosition = screenPos;
			Input.button = down;
		}

		public static void PressKey(KeyCode key) {
			Input.pressed.Add(key);
		}

		public static void SetDeviceOrientation(DeviceOrientation o) {
			Input.deviceOrientation = o;
		}

		public static void SetFocus(bool focus) {
			Compact();
			foreach (MonoBehaviour s in s_scripts.ToArray()) {
				if (Running(s)) {
					Send(s, "OnApplicationFocus", focus, true);
				}
			}
		}

		public static void Print(string line) {
			if (s_muted) {
				return;
			}
			line = line ?? "Null";
			if (line == s_last) {
				s_count++;
				return;
			}
			Flush();
			s_last = line;
			s_count = 1;
		}

		public static void Flush() {
			if (s_last != null) {
				string line = s_count > 1 ? s_last + " (x" + s_count + ")" : s_last;
				s_last = null;
				s_count = 0;
				output(line);
			}
		}

		public static List<GameObject> Objects() {
			Compact();
			return new List<GameObject>(s_scene);
		}

		// ---- object life ----

		// a new object, or a prefab copy given to Instantiate: in the scene now, or when the builder is done
		internal static void Arrived(GameObject go) {
			if (s_pending != null) {
				s_pending.Add(go);
			} else {
				Enter(new List<GameObject> { go });
			}
		}

		// runs a scene or prefab builder; what it makes stays out of the scene
		internal static List<GameObject> Build(Func<GameObject> build, out GameObject root) {
			List<GameObject> saved = s_pending;
			List<GameObject> made = s_pending = new List<GameObject>();
			try {
				root = build();
			} finally {
				s_pending = saved;
			}
			return made;
		}

		// puts objects (with their children) into the scene: Awake for all, then OnEnable
		static void Enter(List<GameObject> made) {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject go in made) {
				Transform p = go.transform.parent;
				if (!go.inScene && !go.dead && (p == null || p.gameObject.inScene)) {
					int from = all.Count;
					Collect(go, all);
					for (int i = from; i < all.Count; i++) {
						GameObject g = all[i];
						g.inScene = true;
						g.stamp = s_frame;
						s_scene.Add(g);
						foreach (Component c in g.components) {
							if (c is MonoBehaviour) {
								s_scripts.Add((MonoBehaviour)c);
							}
						}
					}
				}
			}
			Refresh(all);
		}

		internal static void Added(MonoBehaviour s) {
			s_scripts.Add(s);
			Sync(s, true, true);
		}

		internal static void Collect(GameObject go, List<GameObject> into) {
			into.Add(go);
			foreach (Transform child in go.transform.children) {
				Collect(child.gameObject, into);
			}
		}

		internal static void Refresh(List<GameObject> objs) {
			for (int pass = 0; pass < 2; pass++) {
				foreach (GameObject go in objs) {
					foreach (Component c in go.components.ToArray()) {
						if (c is MonoBehaviour) {
							Sync((MonoBehaviour)c, pass == 0, pass == 1);
						}
					}
				}
			}
		}

		static bool Live(MonoBehaviour s) {
			GameObject go = s.gameObject;
			return !s.dead && go.inScene && !go.dead && go.activeInHierarchy;
		}

		static bool Running(MonoBehaviour s) {
			return s.awoken && s.enabled && Live(s);
		}

		// brings a script's messages in line with its state: Awake once, then OnEnable / OnDisable
		internal static void Sync(MonoBehaviour s, bool awake, bool enable) {
			if (awake && !s.awoken && Live(s)) {
				s.awoken = true;
				Send(s, "Awake", null, false);
			}
			bool on = s.awoken && s.enabled && Live(s);
			if (on && enable && !s.enableSent) {
				s.enableSent = true;
				Send(s, "OnEnable", null, false);
			} else if (!on && s.enableSent) {
				s.enableSent = false;
				Send(s, "OnDisable", null, false);
			}
			if (!Live(s)) {
				foreach (Routine r in s_routines) {
					if (r.owner == (object)s) {
						r.dead = true;
					}
				}
			}
		}

		internal static void Destroy(Object obj, float delay) {
			s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void Destroys() {
			int i = 0;
			while (i < s_destroys.Count) {
				KeyValuePair<Object, float> d = s_destroys[i];
				if (d.Value <= Time.time) {
					s_destroys.RemoveAt(i);
					DestroyNow(d.Key);
				} else {
					i++;
				}
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.dead) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = obj as Component;
				if (c is Transform) {
					return;
				}
				if (c is MonoBehaviour) {
					MonoBehaviour s = (MonoBehaviour)c;
					if (s.enableSent) {
						s.enableSent = false;
						Send(s, "OnDisable", null, false);
					}
					if (s.awoken) {
						Send(s, "OnDestroy", null, false);
					}
				}
				if (c != null) {
					c.gameObject.components.Remove(c);
				}
				obj.dead = true;
				s_dirty = true;
				return;
			}
			go.transform.Detach();
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) {
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour s = c as MonoBehaviour;
					if (s != null && s.enableSent) {
						s.enableSent = false;
						Send(s, "OnDisable", null, false);
					}
				}
			}
			foreach (GameObject g in all) {
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour s = c as MonoBehaviour;
					if (s != null && s.awoken) {
						Send(s, "OnDestroy", null, false);
					}
				}
			}
			foreach (GameObject g in all) {
				foreach (Component c in g.components) {
					c.dead = true;
				}
				g.dead = true;
				g.inScene = false;
			}
			s_dirty = true;
		}

		static void Compact() {
			if (s_dirty) {
				s_dirty = false;
				s_scene.RemoveAll(g => g.dead);
				s_scripts.RemoveAll(s => s.dead);
			}
		}

		internal static GameObject Find(Predicate<GameObject> match) {
			Compact();
			foreach (GameObject go in s_scene) {
				if (!go.dead && go.activeInHierarchy && match(go)) {
					return go;
				}
			}
			return null;
		}

		// ---- messages ----

		// the method of that name, with one parameter if an argument is sent (else none), then any
		static MethodInfo Method(Type type, string name, bool hasArg) {
			string key = type.FullName + ":" + name + ":" + hasArg;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) {
				return found;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (int pass = 0; pass < 2 && found == null; pass++) {
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(flags)) {
						int n = m.GetParameters().Length;
						if (m.Name == name && !m.IsGenericMethodDefinition && (pass == 0 ? n == (hasArg ? 1 : 0) : n <= 1)) {
							found = m;
							break;
						}
					}
				}
			}
			s_methods[key] = found;
			return found;
		}

		// calls a script's method by name (any access level); an exception is printed, as Unity logs it
		internal static object Send(MonoBehaviour s, string name, object arg, bool hasArg) {
			MethodInfo m = Method(s.GetType(), name, hasArg);
			if (m == null) {
				return null;
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (!hasArg || arg == null) {
					arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				} else if (!pt.IsInstanceOfType(arg)) {
					arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
				}
				args = new object[] { arg };
			}
			try {
				return m.Invoke(s, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				StackFrame top = new StackTrace(inner).GetFrame(0);
				MethodBase where = top != null ? top.GetMethod() : null;
				string at = where != null && where.DeclaringType != null ? where.DeclaringType.Name + "." + where.Name : "?";
				Print(inner.GetType().Name + ": " + inner.Message + " (at " + at + ", in " + s.GetType().Name + "." + name + ")");
				return null;
			}
		}

		internal static void SendToScripts(GameObject go, string name, object arg, bool hasArg, bool runningOnly) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour s = c as MonoBehaviour;
				if (s != null && !s.dead && (!runningOnly || Running(s))) {
					Send(s, name, arg, hasArg);
				}
			}
		}

		// ---- coroutines ----

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			s_routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			r.frame = s_frame;
			try {
				if (!r.body.MoveNext()) {
					r.dead = true;
					return;
				}
			} catch (Exception e) {
				r.dead = true;
				Print(e.GetType().Name + ": " + e.Message + " (in coroutine of " + r.owner.GetType().Name + ")");
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wakeAt = wait != null ? Time.time + wait.seconds : Time.time;
		}

		static void Coroutines() {
			foreach (Routine r in s_routines.ToArray()) {
				if (r.dead) {
					continue;
				}
				if (!Live(r.owner)) {
					r.dead = true;
				} else if (r.frame < s_frame && r.wakeAt <= Time.time) {
					Step(r);
				}
			}
			s_routines.RemoveAll(r => r.dead);
		}

		// ---- physics ----

		struct Box {
			public BoxCollider2D c;
			public float x0, y0, x1, y1;
		}

		static Box Bounds(BoxCollider2D c) {
			Transform t = c.transform;
			Vector3 center = t.TransformPoint(c.center);
			Vector3 scale = t.lossyScale;
			float hx = Mathf.Abs(c.size.x * scale.x) / 2f, hy = Mathf.Abs(c.size.y * scale.y) / 2f;
			float sin, cos;
			Transform.SinCos(t.WorldZ(), out sin, out cos);
			// A rotated collider is replaced by the axis-aligned box that encloses it, so overlaps
			// and point hits are tested on that larger box rather than on the oriented shape
			// Unity's 2D physics uses: a 2 by 1 box turned 45 degrees spans about 2.12 on each
			// side.
			float ex = Mathf.Abs(cos) * hx + Mathf.Abs(sin) * hy, ey = Mathf.Abs(sin) * hx + Mathf.Abs(cos) * hy;
			return new Box { c = c, x0 = center.x - ex, y0 = center.y - ey, x1 = center.x + ex, y1 = center.y + ey };
		}

		static List<Box> Colliders(bool settledOnly) {
			Compact();
			List<Box> boxes = new List<Box>();
			foreach (GameObject go in s_scene) {
				if (go.dead || !go.activeInHierarchy || settledOnly && go.stamp >= s_frame) {
					continue;
				}
				foreach (Component c in go.components) {
					BoxCollider2D b = c as BoxCollider2D;
					if (b != null && b.enabled && !b.dead) {
						boxes.Add(Bounds(b));
					}
				}
			}
			return boxes;
		}

		static bool Usable(BoxCollider2D c) {
			return !c.dead && c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy;
		}

		// objects that entered the scene or became active during this frame join the next frame's pass,
		// after their Start (as Unity's physics step comes after Start and before Update)
		static void Triggers() {
			List<Box> boxes = Colliders(true);
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<long, bool>> events = new List<KeyValuePair<long, bool>>();
			Dictionary<int, BoxCollider2D> byId = new Dictionary<int, BoxCollider2D>();
			for (int i = 0; i < boxes.Count; i++) {
				Box a = boxes[i];
				byId[a.c.id] = a.c;
				for (int j = i + 1; j < boxes.Count; j++) {
					Box b = boxes[j];
					// Any two enabled box colliders on different objects whose boxes overlap get
					// messages here, whereas Unity also needs a Rigidbody2D on one of them.
					if (a.c.gameObject == (object)b.c.gameObject || a.x0 >= b.x1 || b.x0 >= a.x1 || a.y0 >= b.y1 || b.y0 >= a.y1) {
						continue;
					}
					long key = Math.Min(a.c.id, b.c.id) * (1L << 32) + Math.Max(a.c.id, b.c.id);
					now.Add(key);
					events.Add(new KeyValuePair<long, bool>(key, !s_touching.Contains(key)));
				}
			}
			s_touching = now;
			foreach (KeyValuePair<long, bool> e in events) {
				BoxCollider2D a = byId[(int)(e.Key >> 32)], b = byId[(int)(e.Key & 0xffffffff)];
				if (!Usable(a) || !Usable(b)) {
					continue;
				}
				// Only Enter and Stay are sent; a pair that stops overlapping just drops out of
				// s_touching, with no OnTriggerExit2D as Unity would send.
				string message = e.Value ? "OnTriggerEnter2D" : "OnTriggerStay2D";
				SendToScripts(a.gameObject, message, b, true, true);
				SendToScripts(b.gameObject, message, a, true, true);
			}
		}

		internal static Collider2D ColliderAt(Vector2 point) {
			foreach (Box b in Colliders(false)) {
				if (point.x >= b.x0 && point.x <= b.x1 && point.y >= b.y0 && point.y <= b.y1) {
					return b.c;
				}
			}
			return null;
		}
	}
}
