/*
 * Drives the game through Example the way stdin would, with one test per job and then the branches
 * the jobs rest on. Each test starts a scene through the local Start, which clears the captured
 * output, builds the scene, runs an optional setup and then sends Awake. Frames then feeds input
 * lines one at a time. Assertions read the scene through FindObjectOfType, the v1 to v9 fields of
 * Ads, DBManager funds, PlayerPrefs and the console text. GameObject.scene, Application, Input,
 * CFInput.ctrl, PlayerPrefs and Advertisement are static and shared, and Example.Start resets only
 * the scene and the level-load state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The stand-ins hold static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, then the branches they rest on, all run through the
/// example's scenes and frames.
/// </summary>
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own writer.
	/// </summary>
	StringWriter output = new StringWriter ();

	public JobTests () {
		// Debug.Log, GUI.Label, Camera.Render and Example's status lines all write to Console, so
		// all of them land here.
		System.Console.SetOut (output);
		// isSupported is static and some tests turn it off, so it is reset here to keep that from
		// reaching the next test.
		Advertisement.isSupported = true;
	}

	// A new game at the scene, awakened after setUp; returns what that start wrote.
	string Start (string scene, System.Action setUp = null) {
		// Frames keep appending after this, so a later output.ToString() holds the start's lines
		// as well as the frames' lines.
		output.GetStringBuilder ().Clear ();
		Example.Start (scene);
		// Example.Start has just made a fresh DBManager, so a selection or purchase made here is
		// in place before any script awakens, and none carries over from an earlier start.
		setUp?.Invoke ();
		Example.Send ("Awake");
		return output.ToString ();
	}

	static void Frames (params string[] lines) {
		foreach (string line in lines)
			Example.Frame (line);
	}

	/// <summary>
	/// A load rebuilds the scene with a new Ads, so the lookup is made on each use instead of being
	/// cached.
	/// </summary>
	static Ads ads {
		get { return Object.FindObjectOfType<Ads> (); }
	}

	static GameObject Car (int i) {
		return (GameObject) typeof (Ads).GetField ("v" + i).GetValue (ads);
	}

	static void Select (string id) {
		SIS.DBManager.SetSelected (id);
	}

	[Fact]
	public void CarSetUpWiresNineCarsAndShowsTheSelectedOne () {
		Start ("Level 1", () => Select ("vehicle3"));
		Skidmarks skidmarks = Object.FindObjectOfType<Skidmarks> ();
		GameObject bar = Object.FindObjectOfType<EnergyBar> ().gameObject;
		for (int i = 1; i <= 9; i++) {
			Assert.Same (skidmarks, Car (i).GetComponent<CarDynamics> ().skidmarks);
			Assert.Same (bar, Car (i).GetComponentInChildren<DashBoard> ().bar);
			// Example.Car leaves every car active, so only the selected car is expected to stay
			// active after Awake.
			Assert.Equal (i == 3, Car (i).activeSelf);
		}
		Assert.NotNull (skidmarks);
		Start ("Level 2");
		// The fresh DBManager has no selection here, and vehicle1 is expected as the default.
		Assert.Equal (new[] { 1 }, Enumerable.Range (1, 9).Where (i => Car (i).activeSelf));
	}

	[Fact]
	public void CarSetUpUsesTheTaggedCarAndSkipsMenuAndStore () {
		Start ("Level 3", () => Select ("vehicle6"));
		GameObject tagged = GameObject.FindGameObjectWithTag ("Car");
		// Build makes one tagged car for Level 3 and sets no v field, so all nine fields are
		// expected to point at that car.
		Assert.All (Enumerable.Range (1, 9), i => Assert.Same (tagged, Car (i)));
		Assert.NotNull (tagged.GetComponent<CarDynamics> ().skidmarks);
		Assert.NotNull (tagged.GetComponentInChildren<DashBoard> ().bar);
		// Menu and Store get only Ads and DBManager; Send logs anything a script throws as "Error:
		// ...", which this catches.
		Assert.DoesNotContain ("Error", Start ("Menu") + Start ("Store"));
	}

	[Fact]
	public void EachLoadPushesOneOfTheFourTips () {
		string[] tips = { "Support Us, Rate it", "More Miles, More Cars", "Like it?, Rate Us", "Watch Video, earn Miles" };
		Assert.Single (Start ("Menu").Split ('\n'), line => tips.Any (tip => line == "ScoreFlash: " + tip));
	}

	[Fact]
	public void StoreShowsTheUnityAdsInterstitial () {
		Assert.Contains ("Unity Ads: interstitial shown", Start ("Store"));
		Assert.DoesNotContain ("interstitial", Start ("Level 1"));
	}

	[Fact]
	public void StoreInterstitialFallsBackToChartboostAndKeepsToNoAds () {
		Assert.Contains ("Chartboost: interstitial shown at Default", Start ("Store", () => ads.AmazonMarketAds = true));
		// isReady needs both initialized and isSupported, so the video ad reports not ready here.
		Assert.Contains ("Chartboost: interstitial shown at Default", Start ("Store", () => Advertisement.isSupported = false));
		// The constructor has already run for this test, so the flag is restored by hand.
		Advertisement.isSupported = true;
		Assert.DoesNotContain ("interstitial", Start ("Store", () => SIS.DBManager.SetPurchased ("no_ads")));
		// An inactive DBManager is skipped by FindObjectOfType, so GetInstance finds nothing.
		Assert.Contains ("Unity Ads: interstitial shown", Start ("Store", () => SIS.DBManager.GetInstance ().gameObject.SetActive (false)));
	}

	[Fact]
	public void PurchaseFlagsFollowThePurchases () {
		Start ("Level 1");
		Assert.Equal (0, PlayerPrefs.GetInt ("NoTimeLimit") + PlayerPrefs.GetInt ("NoBump"));
		Start ("Level 1", () => {
			SIS.DBManager.SetPurchased ("no_time");
			SIS.DBManager.SetPurchased ("no_bump");
		});
		Assert.Equal (1, PlayerPrefs.GetInt ("NoTimeLimit"));
		Assert.Equal (1, PlayerPrefs.GetInt ("NoBump"));
	}

	[Fact]
	public void EscapeGoesBackToMenuAndQuitsFromThere () {
		Start ("Level 1");
		// At 0.25 progress a frame, a load started in the Escape frame reaches 1.0 on the fourth
		// frame and is built then.
		Frames ("Escape", "", "", "");
		Assert.Equal ("Menu", Application.loadedLevelName);
		Assert.False (Application.quitting);
		Frames ("Escape");
		Assert.True (Application.quitting);
	}

	[Theory]
	[InlineData ("Q", "Store")]
	[InlineData ("RateUs", "Store")]
	[InlineData ("R", "Level 1")]
	public void KeysLoadTheStoreOrReload (string key, string scene) {
		Start ("Level 1");
		Ads before = ads;
		// Held down after the first frame, the key or button starts one load, not one a frame.
		Frames (key, "hold " + key, "hold " + key, "hold " + key);
		// On "hold Q", Input.pressed is "hold Q" and Input.held is "Q", so a down check fails
		// while GetButton("Q") still holds.
		Assert.Equal (scene, Application.loadedLevelName);
		// A different Ads shows the scene was rebuilt, not just renamed.
		Assert.NotSame (before, ads);
	}

	[Fact]
	public void WheelOnSwapsTheStickAndTheZones () {
		Start ("Level 1");
		TouchStick stick = CFInput.ctrl.GetStick ("Walk");
		TouchZone left = CFInput.ctrl.GetZone ("LEFT"), right = CFInput.ctrl.GetZone ("RIGHT");
		Frames ("WheelOn");
		Assert.True (stick.Enabled () && stick.shown && !left.shown && !right.shown);
		Frames ("WheelOn");
		Assert.True (!stick.Enabled () && !stick.shown && left.shown && right.shown);
	}

	[Fact]
	public void FlipRightsTheSelectedCarAndAsksForRepair () {
		Start ("Level 1", () => Select ("vehicle5"));
		Frames ("Flip");
		Assert.Equal (Quaternion.identity, Car (5).transform.rotation);
		Assert.True (Car (5).GetComponent<CarDamage> ().repair);
		// Car 1 keeps the upside-down rotation from Example.Car, so only the selected car was
		// righted.
		Assert.Equal (new Quaternion (0, 0, 1, 0), Car (1).transform.rotation);
	}

	[Fact]
	public void FlipRightsACarWithoutCarDamage () {
		// Example.Car gives vehicle2 no CarDamage.
		Start ("Level 1", () => Select ("vehicle2"));
		Frames ("Flip");
		Assert.Equal (Quaternion.identity, Car (2).transform.rotation);
		// The text covers the start as well as the frame, so an exception logged in either fails
		// this.
		Assert.DoesNotContain ("Error", output.ToString ());
	}

	[Fact]
	public void DeleteSwitchesTheTraffic () {
		Start ("Level 1");
		Frames ("Delete");
		Assert.False (ads.trafficManagerControl.activeSelf);
		Assert.Contains ("ScoreFlash: Traffic Disabled", output.ToString ());
		Frames ("Delete");
		Assert.True (ads.trafficManagerControl.activeSelf);
		Assert.Contains ("ScoreFlash: Traffic Enabled", output.ToString ());
	}

	[Fact]
	public void AmpersandStepsTheDriveMode () {
		Start ("Level 1", () => Select ("vehicle9"));
		// The transmission starts at AWD, the enum's zero value, so the steps wrap back to AWD on
		// the third press.
		foreach (Drivetrain.Transmissions mode in new[] { Drivetrain.Transmissions.RWD, Drivetrain.Transmissions.FWD, Drivetrain.Transmissions.AWD }) {
			Frames ("Ampersand");
			Assert.Equal (mode, Car (9).GetComponent<Drivetrain> ().transmission);
			Assert.Contains ("ScoreFlash: " + mode + " - ", output.ToString ());
		}
	}

	[Fact]
	public void FinishedVideoPays250Coins () {
		Start ("Level 1");
		Frames ("video");
		// GetFunds answers 0 for a missing currency, and the Show stub always reports Finished, so
		// 250 is the whole reward.
		Assert.Equal (250, SIS.DBManager.GetFunds ("coins"));
	}

	[Fact]
	public void VideoPaysNothingWhenNotReadyOrWithoutDBManager () {
		Start ("Level 1");
		Advertisement.isSupported = false;
		Frames ("video");
		Assert.Contains ("ScoreFlash: No Videos To Show", output.ToString ());
		Advertisement.isSupported = true;
		GameObject store = SIS.DBManager.GetInstance ().gameObject;
		store.SetActive (false);
		Frames ("video");
		// The DBManager is reactivated so that the GetFunds call below can find it again.
		store.SetActive (true);
		Assert.Equal (0, SIS.DBManager.GetFunds ("coins"));
	}

	[Theory]
	[InlineData ("Level 2", 1000, "You need 1km")]
	[InlineData ("Level 3", 1500, "You need 1.5km")]
	public void RegionsNeedTheirCoins (string region, int coins, string message) {
		Start ("Menu");
		// For Level 2 this leaves 999 coins, one short of the price.
		SIS.DBManager.IncreaseFunds ("coins", coins - 1);
		Frames ("load " + region);
		Assert.Contains ("ScoreFlash: " + message, output.ToString ());
		Assert.Null (Application.loading);
		SIS.DBManager.IncreaseFunds ("coins", 1);
		Frames ("load " + region);
		Assert.Equal (region, Application.loading.levelName);
	}

	[Fact]
	public void OtherScenesLoadFreelyAndAnEmptyNameLoadsNothing () {
		Start ("Menu");
		// "load" passes Substring(4).Trim(), an empty name, to LoadScene.
		Frames ("load");
		Assert.Null (Application.loading);
		Frames ("load Store");
		Assert.Equal ("Store", Application.loading.levelName);
	}

	[Fact]
	public void LoadingScreenShowsTheProgressUntilTheNewScene () {
		Start ("Level 1");
		// Over these three frames progress goes 0.25, 0.5 and 0.75, and OnGUI runs after each
		// step; the frame at 818 reaches 1.0 and builds Store.
		Frames ("load Store", "", "");
		string shown = output.ToString ();
		Assert.True (shown.Contains ("GUI: WAIT") && shown.Contains ("GUI: LOADING"));
		Assert.True (shown.IndexOf ("GUI: 25%") < shown.IndexOf ("GUI: 50%") && shown.IndexOf ("GUI: 50%") < shown.IndexOf ("GUI: 75%"));
		Assert.Equal ("Level 1", Application.loadedLevelName);
		Frames ("");
		Assert.Equal ("Store", Application.loadedLevelName);
	}

	[Fact]
	public void MirrorsHideOnTheFirstPressThenFlip () {
		Start ("Level 1");
		ActivateMirrors mirrors = Object.FindObjectOfType<ActivateMirrors> ();
		Frames ("DisableMirrors");
		Assert.False (mirrors.lf.activeSelf || mirrors.rt.activeSelf);
		Frames ("DisableMirrors");
		Assert.True (mirrors.lf.activeSelf && mirrors.rt.activeSelf);
	}

	[Fact]
	public void MirrorCameraRendersOnceAFrame () {
		Start ("Level 1");
		Frames ("", "", "");
		// The start's Awake output is counted too, so exactly three lines means each frame
		// rendered once and the start rendered none.
		Assert.Equal (3, output.ToString ().Split ('\n').Count (line => line == "Camera MLeft rendered"));
	}

	[Fact]
	public void DeathZoneSendsACarToTheMenuAndNothingElse () {
		Start ("Level 1");
		GameObject zone = Object.FindObjectOfType<InstantDeathCollider> ().gameObject;
		// The zone's own collider belongs to no car, so no load is expected to start.
		zone.SendMessage ("OnTriggerEnter", zone.GetComponent<Collider> ());
		Assert.Null (Application.loading);
		// "crash" passes the Body collider, a child of the first active car, found through
		// GetComponentInChildren.
		Frames ("crash");
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ResetAddsATriggerBoxColliderOnlyWhereThereIsNone () {
		Start ("Level 1");
		Collider zone = Object.FindObjectOfType<InstantDeathCollider> ().GetComponent<Collider> ();
		// Example.Build sent Reset right after adding the component.
		Assert.True (zone is BoxCollider && zone.isTrigger);
		GameObject wall = new GameObject ("Wall");
		Collider own = wall.AddComponent<BoxCollider> ();
		wall.AddComponent<InstantDeathCollider> ().gameObject.SendMessage ("Reset");
		// Single shows that Reset added no second collider to an object that already had one.
		Assert.Same (own, wall.GetComponents<Collider> ().Single ());
		Assert.False (own.isTrigger);
	}
}
