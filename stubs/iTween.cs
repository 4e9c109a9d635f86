// Stand-in for iTween (Bob Berkebile's tweening plug-in): each tween is an iTween component on its object,
// run by its Update: it waits its delay, then moves a value, position, rotation or widget alpha over its time,
// sends onupdate with each value and oncomplete at the end, and removes itself (a pingPong loop never ends).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutSine, easeOutCubic, easeOutExpo, easeInOutExpo, easeInOutBack }
	public enum LoopType { none, pingPong }

	enum Kind { Value, MoveTo, MoveBy, RotateBy, FadeTo }

	static readonly List<iTween> s_running = new List<iTween>();

	Kind m_kind;
	Dictionary<string, object> m_args;
	string m_name;
	float m_time, m_delay, m_delayTimer, m_runningTime, m_percentage, m_lastRealTime;
	EaseType m_ease;
	LoopType m_loop;
	bool m_realTime, m_waiting, m_started, m_reverse, m_stopped;
	float m_from, m_to;
	Vector3 m_fromVec, m_toVec, m_applied;
	UIWidget[] m_widgets;
	float[] m_widgetFrom;

	public static Hashtable Hash(params object[] args) {
		if (args.Length % 2 != 0) {
			throw new System.ArgumentException("iTween.Hash needs an even number of arguments");
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Only floats are tweened: from and to are converted to float, unlike iTween, whose ValueTo
	/// also takes vectors, colours and rects.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Value);
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.MoveTo);
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		Launch(target, args, Kind.MoveBy);
	}

	public static void RotateBy(GameObject target, Hashtable args) {
		Launch(target, args, Kind.RotateBy);
	}

	public static void FadeTo(GameObject target, float alpha, float time) {
		Launch(target, Hash("alpha", alpha, "time", time), Kind.FadeTo);
	}

	public static void FadeTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.FadeTo);
	}

	public static void Stop() {
		foreach (iTween tween in s_running.ToArray()) {
			tween.Dispose();
		}
	}

	public static void StopByName(string name) {
		foreach (iTween tween in s_running.ToArray()) {
			if (tween.m_name == name) {
				tween.Dispose();
			}
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind) {
		Dictionary<string, object> clean = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in args) {
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Init(kind, clean);
	}

	void Init(Kind kind, Dictionary<string, object> args) {
		m_kind = kind;
		m_args = args;
		m_name = args.ContainsKey("name") ? (string)args["name"] : null;
		m_time = Float("time", 1f);
		m_delay = Float("delay", 0f);
		m_realTime = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		m_ease = ParseEnum(args.ContainsKey("easetype") ? args["easetype"] : null, EaseType.easeOutExpo);
		m_loop = ParseEnum(args.ContainsKey("looptype") ? args["looptype"] : null, LoopType.none);
		m_lastRealTime = Time.realtimeSinceStartup;
		m_waiting = true;
		s_running.Add(this);
	}

	void Update() {
		if (m_stopped) {
			return;
		}
		float delta = m_realTime ? Time.realtimeSinceStartup - m_lastRealTime : Time.deltaTime;
		m_lastRealTime = Time.realtimeSinceStartup;
		if (m_waiting) {
			m_delayTimer += delta;
			if (m_delayTimer < m_delay) {
				return;
			}
			m_waiting = false;
			delta = m_delayTimer - m_delay;
			if (!m_started) {
				m_started = true;
				TweenStart();
			}
		}
		if (m_reverse ? m_percentage > 0f : m_percentage < 1f) {
			Apply(m_percentage);
			m_runningTime += delta;
			float p = m_time > 0f ? m_runningTime / m_time : 1f;
			m_percentage = m_reverse ? 1f - p : p;
		} else {
			TweenComplete();
		}
	}

	void OnDestroy() {
		s_running.Remove(this);
	}

	void TweenStart() {
		if (m_kind != Kind.Value) {
			foreach (iTween other in s_running.ToArray()) {
				if (other != this && other.gameObject == gameObject && other.m_started && other.m_kind == m_kind) {
					other.Dispose();
				}
			}
		}
		switch (m_kind) {
		case Kind.Value:
			m_from = Float("from", 0f);
			m_to = Float("to", 0f);
			break;
		case Kind.MoveTo:
			m_fromVec = transform.position;
			m_toVec = new Vector3(Float("x", m_fromVec.x), Float("y", m_fromVec.y), Float("z", m_fromVec.z));
			break;
		case Kind.MoveBy:
		case Kind.RotateBy:
			m_toVec = new Vector3(Float("x", 0f), Float("y", 0f), Float("z", 0f));
			if (m_kind == Kind.RotateBy) {
				m_toVec = m_toVec * 360f;
			}
			m_applied = Vector3.zero;
			break;
		case Kind.FadeTo:
			m_to = Float("alpha", 0f);
			// Fades the alpha of UIWidgets on the object and its children, unlike iTween, whose
			// FadeTo fades renderer and GUI colours.
			m_widgets = GetComponentsInChildren<UIWidget>();
			m_widgetFrom = new float[m_widgets.Length];
			for (int i = 0; i < m_widgets.Length; ++i) {
				m_widgetFrom[i] = m_widgets[i].alpha;
			}
			break;
		}
	}

	void Apply(float percentage) {
		float k = percentage >= 1f ? 1f : percentage <= 0f ? 0f : Ease(m_ease, percentage);
		switch (m_kind) {
		case Kind.Value:
			float value = percentage >= 1f ? m_to : m_from + (m_to - m_from) * k;
			Send("onupdate", value);
			break;
		case Kind.MoveTo:
			Vector3 pos = percentage >= 1f ? m_toVec : m_fromVec + (m_toVec - m_fromVec) * k;
			transform.position = pos;
			break;
		case Kind.MoveBy:
		case Kind.RotateBy:
			Vector3 offset = m_toVec * k;
			if (m_kind == Kind.MoveBy) {
				transform.position += offset - m_applied;
			} else {
				transform.Rotate(offset - m_applied);
			}
			m_applied = offset;
			break;
		case Kind.FadeTo:
			for (int i = 0; i < m_widgets.Length; ++i) {
				if (m_widgets[i] != null) {
					m_widgets[i].alpha = percentage >= 1f ? m_to : m_widgetFrom[i] + (m_to - m_widgetFrom[i]) * k;
				}
			}
			break;
		}
	}

	void TweenComplete() {
		m_percentage = m_reverse ? 0f : 1f;
		Apply(m_percentage);
		if (m_loop == LoopType.none) {
			Send("oncomplete", null);
			Dispose();
			return;
		}
		m_reverse = !m_reverse;
		m_runningTime = 0f;
		m_delayTimer = 0f;
		m_waiting = true;
	}

	/// <summary>
	/// Callbacks never get a params argument and onstart is never sent, unlike iTween, which
	/// honours onstart, oncompleteparams and onupdateparams.
	/// </summary>
	void Send(string callback, object value) {
		if (!m_args.ContainsKey(callback)) {
			return;
		}
		GameObject receiver = m_args.ContainsKey(callback + "target") ? (GameObject)m_args[callback + "target"] : gameObject;
		if (receiver == null) {
			return;
		}
		if (value != null) {
			receiver.SendMessage((string)m_args[callback], value);
		} else {
			receiver.SendMessage((string)m_args[callback]);
		}
	}

	void Dispose() {
		m_stopped = true;
		s_running.Remove(this);
		if (this != null) {
			Destroy(this);
		}
	}

	float Float(string key, float fallback) {
		return m_args.ContainsKey(key) ? System.Convert.ToSingle(m_args[key]) : fallback;
	}

	static T ParseEnum<T>(object arg, T fallback) where T : struct {
		T result;
		if (arg is T) {
			return (T)arg;
		}
		return arg is string && System.Enum.TryParse((string)arg, true, out result) ? result : fallback;
	}

	static float Ease(EaseType ease, float v) {
		const float s = 1.70158f;
		switch (ease) {
		case EaseType.easeOutSine:
			return Mathf.Sin(v * Mathf.PI / 2f);
		case EaseType.easeOutCubic:
			v -= 1f;
			return v * v * v + 1f;
		case EaseType.easeOutExpo:
			return 1f - Mathf.Pow(2f, -10f * v);
		case EaseType.easeInOutExpo:
			v *= 2f;
			return v < 1f ? Mathf.Pow(2f, 10f * (v - 1f)) / 2f : (2f - Mathf.Pow(2f, -10f * (v - 1f))) / 2f;
		case EaseType.easeInOutBack:
			const float s2 = s * 1.525f;
			v *= 2f;
			if (v < 1f) {
				return v * v * ((s2 + 1f) * v - s2) / 2f;
			}
			v -= 2f;
			return (v * v * ((s2 + 1f) * v + s2) + 2f) / 2f;
		default:
			return v;
		}
	}
}
