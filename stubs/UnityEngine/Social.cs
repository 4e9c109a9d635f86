// Stand-in for Unity's engine (UnityEngine): Social, the sign-in service - the local user signs in at
// once (the host can sign the player out); reports call back true while signed in; what is reported or
// shown is printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine {
	public static class Social {
		class LocalUser : ILocalUser {
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback) {
				if (!authenticated) {
					// Sign-in never fails in this stub, while Unity's platform sign-in may call
					// back false.
					authenticated = true;
					Engine.Print("Social: signed in");
				}
				if (callback != null) {
					callback(true);
				}
			}
		}

		static readonly LocalUser s_user = new LocalUser();

		public static ILocalUser localUser {
			get { return s_user; }
		}

		internal static void SignOut() {
			s_user.authenticated = false;
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (s_user.authenticated) {
				Engine.Print("Social: progress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if (callback != null) {
				callback(s_user.authenticated);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (s_user.authenticated) {
				Engine.Print("Social: score " + score + " on " + board);
			}
			if (callback != null) {
				callback(s_user.authenticated);
			}
		}

		public static void ShowLeaderboardUI() {
			Engine.Print("Social: leaderboards shown");
		}
	}
}
