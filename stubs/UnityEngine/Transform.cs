// Stand-in for Unity's engine (UnityEngine): Transform - local position, scale and z turn under a
// parent; world values follow the parents (their position, z turn and scale).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_parent;
		Vector3 m_position, m_scale = Vector3.one, m_euler;

		internal Transform() {
		}

		public Transform parent {
			get { return m_parent; }
			set {
				if (ReferenceEquals(value, m_parent)) {
					return;
				}
				Vector3 pos = position, scale = lossyScale;
				float z = WorldZ();
				if ((object)m_parent != null) {
					m_parent.children.Remove(this);
				}
				m_parent = value;
				if ((object)value != null) {
					value.children.Add(this);
				}
				position = pos;
				m_euler.z = z - ParentZ();
				Vector3 ps = (object)value != null ? value.lossyScale : Vector3.one;
				m_scale = new Vector3(Div(scale.x, ps.x, m_scale.x), Div(scale.y, ps.y, m_scale.y), Div(scale.z, ps.z, m_scale.z));
				if (gameObject.inScene) {
					List<GameObject> all = new List<GameObject>();
					Engine.Collect(gameObject, all);
					Engine.Refresh(all);
				}
			}
		}

		// leaves the parent without any message (the object is being destroyed)
		internal void Detach() {
			if ((object)m_parent != null) {
				m_position = position;
				m_parent.children.Remove(this);
				m_parent = null;
			}
		}

		public Vector3 localPosition {
			get { return m_position; }
			set { m_position = value; }
		}

		public Vector3 position {
			get { return (object)m_parent != null ? m_parent.TransformPoint(m_position) : m_position; }
			set { m_position = (object)m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		/// <summary>
		/// Write-only in this stub, unlike Unity, where localScale can also be read.
		/// </summary>
		public Vector3 localScale {
			set { m_scale = value; }
		}

		public Vector3 lossyScale {
			get {
				if ((object)m_parent == null) {
					return m_scale;
				}
				Vector3 p = m_parent.lossyScale;
				return new Vector3(m_scale.x * p.x, m_scale.y * p.y, m_scale.z * p.z);
			}
		}

		public Vector3 eulerAngles {
			// Only z is the world turn here; x and y are returned as the local angles, unlike
			// Unity, whose eulerAngles are all world angles.
			get { return new Vector3(Angle(m_euler.x), Angle(m_euler.y), Angle(WorldZ())); }
			set { m_euler = new Vector3(value.x, value.y, value.z - ParentZ()); }
		}

		public Quaternion rotation {
			set { eulerAngles = value.euler; }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			m_euler = new Vector3(m_euler.x + xAngle, m_euler.y + yAngle, m_euler.z + zAngle);
		}

		public void Rotate(Vector3 eulers) {
			Rotate(eulers.x, eulers.y, eulers.z);
		}

		/// <summary>
		/// Only the z turns and scales down the parent chain are applied and x and y turns are
		/// ignored, unlike Unity, which uses the full rotation.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			float sin, cos;
			SinCos(WorldZ(), out sin, out cos);
			float x = p.x * s.x, y = p.y * s.y;
			return position + new Vector3(x * cos - y * sin, x * sin + y * cos, p.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 w) {
			Vector3 d = w - position, s = lossyScale;
			float sin, cos;
			SinCos(WorldZ(), out sin, out cos);
			return new Vector3(Div(d.x * cos + d.y * sin, s.x, 0), Div(-d.x * sin + d.y * cos, s.y, 0), Div(d.z, s.z, 0));
		}

		internal float WorldZ() {
			return m_euler.z + ParentZ();
		}

		float ParentZ() {
			return (object)m_parent != null ? m_parent.WorldZ() : 0f;
		}

		static float Div(float a, float b, float fallback) {
			return b != 0f ? a / b : fallback;
		}

		static float Angle(float a) {
			a %= 360f;
			return a < 0f ? a + 360f : a;
		}

		// exact for quarter turns, so turned objects stay on the grid
		internal static void SinCos(float degrees, out float sin, out float cos) {
			float a = Angle(degrees);
			if (a % 90f == 0f) {
				int q = (int)(a / 90f) % 4;
				sin = q == 1 ? 1f : q == 3 ? -1f : 0f;
				cos = q == 0 ? 1f : q == 2 ? -1f : 0f;
				return;
			}
			double r = a * Math.PI / 180.0;
			sin = (float)Math.Sin(r);
			cos = (float)Math.Cos(r);
		}
	}
}
