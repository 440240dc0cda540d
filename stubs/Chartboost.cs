// Stand-in for the Chartboost ad service, which can't be reached here: an interstitial is only
// written to stdout.
namespace ChartboostSDK {
	public enum CBLocation { Default }

	public static class Chartboost {
		public static void showInterstitial (CBLocation location) {
			UnityEngine.Debug.Log ("Chartboost: interstitial shown at " + location);
		}
	}
}
