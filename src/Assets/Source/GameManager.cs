/*
 * Keeps the current gravity direction as a unit vector, the list of characters that react to it,
 * and the pause state. Update runs the orientation logic only when the current world is 5. There
 * it picks an orientation from the input axes or the device tilt and hands it to setOrientation,
 * which updates gravity and notifies each registered character. Characters must call
 * registerCharacter to receive onChangeGravity.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public enum Orientation : int {portrait, landscapeRight, portraitUpsideDown, landscapeLeft};
	public static GameManager instance;
	public static float gravityValue = 3800f;

	[HideInInspector]
	public Vector2 m_gravity;
	Orientation m_orientation = Orientation.portrait;

	List<Character> m_levelCharacters;

	bool m_paused;
	/// <summary>
	/// This is the last device orientation acted on, so a tilt overrides the keyboard only on the
	/// frame it changes.
	/// </summary>
	DeviceOrientation m_unityOrientation = DeviceOrientation.Portrait;

	public Orientation getOrientation() {
		return m_orientation;
	}

	public bool isPaused() {
		return m_paused;
	}

	void Awake() {
		instance = this;
		m_gravity = new Vector2(0, -1);
		m_levelCharacters = new List<Character>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(LevelManager.instance.m_world == 5) {
			float h = Input.GetAxis("Horizontal");
			float v = Input.GetAxis("Vertical");
			Orientation newDeviceOrientation = m_orientation;
			// Horizontal input wins over vertical; with no input the current orientation is kept.
			if(h > 0) {
				newDeviceOrientation = Orientation.landscapeRight;
			} else if(h < 0) {
				newDeviceOrientation = Orientation.landscapeLeft;
			} else if(v < 0) {
				newDeviceOrientation = Orientation.portrait;
			} else if(v > 0) {
				newDeviceOrientation = Orientation.portraitUpsideDown;
			}
			DeviceOrientation dor = Input.deviceOrientation;
			if(m_unityOrientation != dor) {
				// Other device states, such as face up, leave both the recorded orientation and
				// the candidate unchanged.
				switch (dor) {
				case DeviceOrientation.Portrait:
					m_unityOrientation = dor;
					newDeviceOrientation = Orientation.portrait;
					break;
				case DeviceOrientation.PortraitUpsideDown:
					m_unityOrientation = dor;
					newDeviceOrientation = Orientation.portraitUpsideDown;
					break;
				case DeviceOrientation.LandscapeLeft:
					m_unityOrientation = dor;
					newDeviceOrientation = Orientation.landscapeLeft;
					break;
				case DeviceOrientation.LandscapeRight:
					m_unityOrientation = dor;
					newDeviceOrientation = Orientation.landscapeRight;
					break;
				}
			}
			setOrientation(newDeviceOrientation);
		}
	}

	public void setOrientation(Orientation newOrientation) {
		// A repeated call with the same orientation returns before the tutorial is closed or any
		// character is notified.
		if(m_orientation == newOrientation) {
			return;
		}
		m_orientation = newOrientation;

		TutorialManager.instance.closeTutorial(Tutorial.CloseType.ChangeGravity);
		
		if(newOrientation == Orientation.portrait) {
			m_gravity.x = 0;
			m_gravity.y = -1;
		} else if(newOrientation == Orientation.landscapeRight) {
			m_gravity.x = 1;
			m_gravity.y = 0;
		} else if(newOrientation == Orientation.portraitUpsideDown) {
			m_gravity.x = 0;
			m_gravity.y = 1;
		} else if(newOrientation == Orientation.landscapeLeft) {
			m_gravity.x = -1;
			m_gravity.y = 0;
		}
		foreach(Character c in m_levelCharacters) {
			c.onChangeGravity();
		}
	}

	public void registerCharacter(Character character) {
		m_levelCharacters.Add(character);
	}
	
	public void unregisterCharacter(Character character) {
		m_levelCharacters.Remove(character);
	}
								 
	public void pauseGame() {
		m_paused = true;
		// Setting timeScale to 0 freezes scaled time for the whole game, not just for this object.
		Time.timeScale = 0;
	}

	public void resumeGame() {
		m_paused = false;
		Time.timeScale = 1;
	}
}
