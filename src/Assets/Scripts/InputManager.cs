using UnityEngine;

public class InputManager : MonoBehaviour {

	public static InputManager instance;

	public delegate void onTapEventHandler(Vector2 fingerPos);
	public delegate void onSwipeEventHandler(float velocity);

	public event onTapEventHandler onTapEvent;
	public event onSwipeEventHandler onSwipeEventUp;
	public event onSwipeEventHandler onSwipeEventDown;
	public event onSwipeEventHandler onSwipeEventLeft;
	public event onSwipeEventHandler onSwipeEventRight;

	void Awake(){
		instance = this;
	}

	void OnEnable() {
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
		FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
	}

	void OnDisable() {
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
		FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
	}

	void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		if (onTapEvent != null) {
			onTapEvent(fingerPos);
		}
	}

	void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity) {
		onSwipeEventHandler handler = null;
		switch (direction) {
		case FingerGestures.SwipeDirection.Up:
			handler = onSwipeEventUp;
			break;
		case FingerGestures.SwipeDirection.Down:
			handler = onSwipeEventDown;
			break;
		case FingerGestures.SwipeDirection.Left:
			handler = onSwipeEventLeft;
			break;
		case FingerGestures.SwipeDirection.Right:
			handler = onSwipeEventRight;
			break;
		}
		if (handler != null) {
			handler(velocity);
		}
	}
}
