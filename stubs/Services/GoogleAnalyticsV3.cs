// Stand-in for the Google Analytics V3 plug-in: prints the session start and each screen logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void StartSession() {
		Engine.Print("GoogleAnalytics: session started");
	}

	public void LogScreen(string title) {
		Engine.Print("GoogleAnalytics: screen " + title);
	}
}
