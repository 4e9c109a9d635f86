// Stand-in for the Flurry analytics service (Android plug-in): prints the session start and each event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid {
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) {
		Engine.Print("Flurry: session started (key " + apiKey + ")");
	}

	public static void logEvent(string eventName) {
		Engine.Print("Flurry: event " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters) {
		Engine.Print("Flurry: event " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
