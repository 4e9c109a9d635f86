// Stand-in for FingerGestures (William Ravaine's touch gesture plug-in): a recogniser placed in the boot scene
// that reads the one finger (Input.GetMouseButton(0), Input.mousePosition) each frame and raises
// finger down, drag begin/move/end, and on release a tap or a swipe (direction, velocity in pixels per second).
using UnityEngine;

public class FingerGestures : MonoBehaviour {
	public enum SwipeDirection { Right, Left, Up, Down }

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);
	public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerTapEventHandler OnFingerTap;
	public static event SwipeEventHandler OnFingerSwipe;
	public static event FingerDragBeginEventHandler OnFingerDragBegin;
	public static event FingerDragMoveEventHandler OnFingerDragMove;
	public static event FingerDragEndEventHandler OnFingerDragEnd;

	const float c_dragThreshold = 5f;		// pixels before a press becomes a drag
	const float c_minSwipeDistance = 50f;	// pixels
	const float c_minSwipeVelocity = 100f;	// pixels per second

	bool m_down, m_dragging;
	Vector2 m_startPos, m_lastPos;
	float m_startTime;

	void Update() {
		// Only one finger, the mouse button, is read, always as index 0; the plug-in tracks
		// several touches with their own indexes.
		bool down = Input.GetMouseButton(0);
		Vector2 pos = Input.mousePosition;
		if (down && !m_down) {
			m_down = true;
			m_dragging = false;
			m_startPos = m_lastPos = pos;
			m_startTime = Time.realtimeSinceStartup;
			if (OnFingerDown != null) {
				OnFingerDown(0, pos);
			}
			return;
		}
		if (!m_down) {
			return;
		}
		Track(pos);
		if (down) {
			return;
		}
		m_down = false;
		if (m_dragging && OnFingerDragEnd != null) {
			OnFingerDragEnd(0, pos);
		}
		Vector2 move = pos - m_startPos;
		float distance = move.magnitude;
		float elapsed = Mathf.Max(Time.realtimeSinceStartup - m_startTime, 0.001f);
		if (!m_dragging) {
			if (OnFingerTap != null) {
				// Every tap here has a count of 1; the plug-in counts taps made in quick
				// succession.
				OnFingerTap(0, pos, 1);
			}
		} else if (distance >= c_minSwipeDistance && distance / elapsed >= c_minSwipeVelocity) {
			SwipeDirection direction;
			if (Mathf.Abs(move.x) >= Mathf.Abs(move.y)) {
				direction = move.x > 0f ? SwipeDirection.Right : SwipeDirection.Left;
			} else {
				direction = move.y > 0f ? SwipeDirection.Up : SwipeDirection.Down;
			}
			if (OnFingerSwipe != null) {
				OnFingerSwipe(0, m_startPos, direction, distance / elapsed);
			}
		}
	}

	void Track(Vector2 pos) {
		if (!m_dragging) {
			if ((pos - m_startPos).magnitude < c_dragThreshold) {
				return;
			}
			m_dragging = true;
			m_lastPos = pos;
			if (OnFingerDragBegin != null) {
				OnFingerDragBegin(0, pos, m_startPos);
			}
			return;
		}
		if (pos != m_lastPos) {
			Vector2 delta = pos - m_lastPos;
			m_lastPos = pos;
			if (OnFingerDragMove != null) {
				OnFingerDragMove(0, pos, delta);
			}
		}
	}
}
