// Stand-in for Unity's engine (UnityEngine): colliders (2D boxes are triggers, checked each frame by
// Engine), Physics2D point picking and the orthographic Camera.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		public Vector2 center;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// only picking a point is used (direction Vector2.zero): the hit is a collider whose box holds it
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			return new RaycastHit2D { collider = Engine.ColliderAt(origin) };
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				GameObject go = Engine.Find(o => o.CompareTag("MainCamera") && o.GetComponent<Camera>() != null);
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel,
				c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
		}
	}
}
