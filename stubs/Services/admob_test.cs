// Stand-in for the game's AdMob wrapper (Google's ad service): prints what it is asked and keeps
// whether a video ad is loaded and whether the banner shows.
using UnityEngine;

public class admob_test : MonoBehaviour {
	public static admob_test instancia;

	bool m_videoLoaded, m_bannerShown;

	void Awake() {
		instancia = this;
	}

	void OnDestroy() {
		if (instancia == this) {
			instancia = null;
		}
	}

	public void CargarVideoAd() {
		m_videoLoaded = true;
		Engine.Print("AdMob: video ad loaded");
	}

	public void MostrarVideoAd() {
		if (!m_videoLoaded) {
			Engine.Print("AdMob: no video ad loaded");
			return;
		}
		m_videoLoaded = false;
		Engine.Print("AdMob: video ad shown");
	}

	public void CargarBanner() {
		m_bannerShown = true;
		Engine.Print("AdMob: banner shown");
	}

	public void HideBanner() {
		if (m_bannerShown) {
			m_bannerShown = false;
			Engine.Print("AdMob: banner hidden");
		}
	}
}
