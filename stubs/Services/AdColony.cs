// Stand-in for the AdColony video-ad service: prints what it is asked; once configured a video is
// always available, and showing one reports it finished and shown.
using UnityEngine;

public static class AdColony {
	public delegate void VideoFinishedDelegate(bool ad_was_shown);

	public static VideoFinishedDelegate OnVideoFinished;

	static bool s_configured;

	public static void Configure(string app_version, string app_id, params string[] zone_ids) {
		s_configured = true;
		Engine.Print("AdColony: configure " + app_version + " app " + app_id + " zones " + string.Join(",", zone_ids));
	}

	public static bool IsVideoAvailable(string zone_id) {
		return s_configured;
	}

	public static bool ShowVideoAd(string zone_id) {
		if (!s_configured) {
			Engine.Print("AdColony: not configured, no video for zone " + zone_id);
			return false;
		}
		Engine.Print("AdColony: video ad shown, zone " + zone_id);
		if (OnVideoFinished != null) {
			OnVideoFinished(true);
		}
		return true;
	}
}
