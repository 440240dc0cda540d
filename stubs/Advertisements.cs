// Stand-in for the Unity Ads service, which can't be reached here: no ad is fetched. Initialize
// makes ads ready on a supported platform; Show writes what it shows to stdout, and a video always
// plays to its end.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isSupported = true;
		public static bool allowPrecache;
		static bool initialized;

		public static void Initialize (string appId, bool testMode) {
			initialized = true;
		}

		public static bool isReady (string zoneId = null) {
			return initialized && isSupported;
		}

		public static void Show () {
			Debug.Log ("Unity Ads: interstitial shown");
		}

		public static void Show (string zoneId, ShowOptions options) {
			Debug.Log ("Unity Ads: video " + zoneId + " played");
			options.resultCallback (ShowResult.Finished);
		}
	}
}
