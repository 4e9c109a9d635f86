/*
 * Picks an art quality tier once from the Android screen size and keeps this instance across
 * scenes; getQualitySuffix maps the tier to a name suffix.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {
	public enum Qualities { Low, Medium, High}
	public static QualityManager instance = null;

	public Qualities m_quality;

	string[] qualitySuffixes = {"", "_MED", "_HI"};

	void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			int w = DisplayMetricsAndroid.WidthPixels;
			// If the width is not positive, the inspector value stays. 1024x768 (1.33, wider than
			// 320) gives Medium; 480x320 (1.5) gives Low; 1280x720 (1.78) gives Medium.
			if(w > 0) {
				float apsect = w/(float)DisplayMetricsAndroid.HeightPixels;
				if(apsect < 1.34) { // 4:3
					if( w <= 320) { // mdpi
						m_quality = Qualities.Low;
					} else {
						m_quality = Qualities.Medium;
					}
				} else if (apsect < 1.51) { // 3:2
					m_quality = Qualities.Low;
				} else { // 16:9
					m_quality = Qualities.Medium;
				}
			}
		} else {
			gameObject.SetActive(false);
		}
	}

	public string getQualitySuffix() {
		return qualitySuffixes[(int)m_quality];
	}
}
