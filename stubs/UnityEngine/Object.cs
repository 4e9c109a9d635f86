// Stand-in for Unity's engine (UnityEngine): the object model - Object, GameObject, Component,
// Behaviour, MonoBehaviour (coroutines), and the attribute and yield types the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's object model: each Object has an id and a dead flag, and a destroyed one
	/// equals null and converts to false. GameObject enters the scene through Engine when made, and
	/// it passes activation, enabling and new scripts to Engine.
	/// </summary>
	public class Object {
		static int s_ids;
		internal readonly int id = ++s_ids;
		internal bool dead;
		string m_name = "";

		public virtual string name {
			get { return m_name; }
			set { m_name = value; }
		}

		static bool Alive(Object o) {
			return !ReferenceEquals(o, null) && !o.dead;
		}

		public static implicit operator bool(Object o) {
			return Alive(o);
		}

		// a destroyed object equals null, as in Unity
		public static bool operator ==(Object a, Object b) {
			bool aa = Alive(a), ba = Alive(b);
			return aa && ba ? ReferenceEquals(a, b) : aa == ba;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object ? this == (Object)other : other == null && !Alive(this);
		}

		public override int GetHashCode() {
			return id;
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		// only a new copy from Resources.Load (not yet in the scene) can be put in the scene
		public static Object Instantiate(Object original) {
			if (ReferenceEquals(original, null)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			if (go == null || go.inScene || go.transform.parent != null) {
				throw new NotSupportedException("Instantiate takes a new copy from Resources.Load, not " + original);
			}
			// The argument itself enters the scene and is returned; unlike Unity's Instantiate, no
			// clone is made.
			Engine.Arrived(go);
			return go;
		}

		public static void Destroy(Object obj, float t = 0f) {
			if (Alive(obj)) {
				Engine.Destroy(obj, t);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) {
				go.keep = true;
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keep;
		internal int stamp;
		bool m_active = true;
		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Arrived(this);
		}

		public bool activeSelf {
			get { return m_active; }
		}

		public bool activeInHierarchy {
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (m_active == value) {
				return;
			}
			m_active = value;
			if (inScene) {
				List<GameObject> all = new List<GameObject>();
				Engine.Collect(this, all);
				if (value) {
					foreach (GameObject go in all) {
						go.stamp = Engine.frame;
					}
				}
				Engine.Refresh(all);
			}
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			if (!typeof(Component).IsAssignableFrom(type) || type == typeof(Transform) || type.IsAbstract) {
				throw new ArgumentException("AddComponent: cannot add " + type.Name);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene && c is MonoBehaviour) {
				Engine.Added((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T && !c.dead) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T && !c.dead) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		// self and children, depth first, on active objects only (as Unity's default)
		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<GameObject> objs = new List<GameObject>();
			Engine.Collect(this, objs);
			List<T> found = new List<T>();
			foreach (GameObject go in objs) {
				if (go.activeInHierarchy) {
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		// calls the method of that name (public or private) on each script of the object, if it is active
		public void SendMessage(string methodName, object value = null) {
			if (activeInHierarchy) {
				// A method name that no script has is skipped silently here, whereas Unity's
				// SendMessage by default logs an error when there is no receiver.
				Engine.SendToScripts(this, methodName, value, value != null, false);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Renderer renderer {
			get { return gameObject.GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) {
					return;
				}
				m_enabled = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.inScene) {
					Engine.Sync((MonoBehaviour)this, true, true);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, enableSent, started;

		public Coroutine StartCoroutine(string methodName) {
			System.Reflection.MethodInfo m = null;
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
				| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			for (Type t = GetType(); m == null && t != null; t = t.BaseType) {
				m = t.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
			}
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				throw new MissingMethodException(GetType().Name, methodName);
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Engine.StartRoutine(this, routine);
			return new Coroutine();
		}
	}

	public sealed class Coroutine {
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}
}
