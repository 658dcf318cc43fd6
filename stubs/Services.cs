// Stand-ins for the outside services the game calls: Unity Ads (UnityEngine.Advertisements), the
// Social API with its sign-in and leaderboard (UnityEngine, UnityEngine.SocialPlatforms), the
// UnityEngine.UI namespace and the Google Play Games plug-in's namespace. Plain: no ad network and
// no sign-in service; each call prints what it was given.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	// Supported on Android and iPhone; ready once initialized; an ad shown ends as Finished.
	public static class Advertisement {
		public static bool allowPrecache;
		public static bool isInitialized { get; private set; }
		public static bool isShowing {
			get { return false; }
		}
		public static bool isSupported {
			get { return Application.isMobilePlatform; }
		}
		public static void Initialize(string appId, bool testMode) {
			isInitialized = true;
		}
		public static bool isReady(string zoneId = null) {
			return isInitialized;
		}
		public static void Show(string zoneId, ShowOptions options) {
			Engine.Print("ad shown");
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Finished);
			}
		}
		internal static void Reset() {
			isInitialized = false;
			allowPrecache = false;
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	// No sign-in service here: signing in always fails.
	class LocalUser : ILocalUser {
		public bool authenticated {
			get { return false; }
		}
		public void Authenticate(Action<bool> callback) {
			callback(false);
		}
	}
}

namespace UnityEngine {

	public static class Social {
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Engine.Print("score reported: " + score + " to " + board);
			callback(false);
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Engine.Print("progress reported: " + achievementID + " " + progress);
			callback(false);
		}
		public static void ShowLeaderboardUI() {
			Engine.Print("leaderboard asked for");
		}
	}
}

namespace UnityEngine.UI {

	// Only the namespace is used.
	internal static class Namespace {
	}
}

namespace GooglePlayGames {

	// Only the namespace is used: nothing in it is called.
	internal static class Namespace {
	}
}
