/*
 * Sets up each driving scene's vehicles, ads and purchase-based settings in Awake, then handles
 * keyboard and on-screen buttons every frame. Awake wires the nine vehicle slots to the scene's
 * Skidmarks and EnergyBar, hides them all, and re-enables the slot whose SIS selection ranks
 * highest, falling back to v1. Update repeats that vehicle9-down-to-vehicle1 order, so the flip
 * and drivetrain keys target the slot Awake activated while the selection is unchanged. Scene
 * changes go through LoadScene, which gates two levels by coin balance and starts loadAsync; OnGUI
 * watches the AsyncOperation that loadAsync stores to draw the loading overlay.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Advertisements;
using ChartboostSDK;

public class Ads : MonoBehaviour {
	bool notimelimit = false;

	/// <summary>
	/// Nine vehicle slots. When v1 is unset, Awake points all nine at the one object tagged Car, so
	/// every later vN reference reaches that car.
	/// </summary>
	public GameObject trafficManagerControl, v1, v2, v3, v4, v5, v6, v7, v8, v9;
	/// <summary>
	/// Static, so the count survives scene loads; Awake increments it and then resets it, and the
	/// ad checks compare against the reset value.
	/// </summary>
	public static int adCount = 0;
	/// <summary>
	/// When true, a Chartboost interstitial is shown in the Store scene instead of a Unity ad, even
	/// if the Unity ad is ready.
	/// </summary>
	public bool AmazonMarketAds = false;

	public Font fontD;

	/// <summary>
	/// Set by loadAsync and left in place; OnGUI draws the loading overlay whenever it is non-null.
	/// </summary>
	private AsyncOperation operation;

	void Start () {
	}

	void Awake () {
		// Menu and Store skip vehicle wiring; every other scene name is treated as a driving
		// level.
		if (!(Application.loadedLevelName == "Menu") && !(Application.loadedLevelName == "Store")){
			// Only v1 is tested, so v2 to v9 must be assigned whenever v1 is.
			if (v1 != null) {
				v1.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v2.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v3.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v4.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v5.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v6.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v7.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v8.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v9.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();

				// The dashboards are looked up while the cars are still active, because
				// GetComponentInChildren skips inactive objects by default; after the
				// SetActive(false) block below it would find no DashBoard.
				v1.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v2.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v3.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v4.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v5.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v6.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v7.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v8.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
				v9.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;

				// All cars start hidden; the selection chain further down re-enables one of them.
				v1.SetActive (false);
				v2.SetActive (false);
				v3.SetActive (false);
				v4.SetActive (false);
				v5.SetActive (false);
				v6.SetActive (false);
				v7.SetActive (false);
				v8.SetActive (false);
				v9.SetActive (false);
			}
			else{
				// The chained assignment gives all nine slots the same reference, so the later
				// SetActive, Flip and drivetrain code work on the single tagged car.
				v1 = v2 = v3 = v4 = v5 = v6 = v7 = v8 = v9 = GameObject.FindGameObjectWithTag("Car");
				v1.GetComponent<CarDynamics> ().skidmarks = FindObjectOfType<Skidmarks> ();
				v1.GetComponentInChildren<DashBoard> ().bar = FindObjectOfType<EnergyBar> ().gameObject;
			}
		}
		// allowPrecache lets the SDK fetch ads ahead of time; on unsupported platforms
		// initialization is skipped.
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		} else {
			Debug.Log ("Platform not supported");
		}

		// Integer Random.Range excludes its maximum, so tip is 1, 2, 3 or 4; 4 lands in default,
		// giving each message a one-in-four chance.
		int tip = Random.Range (1,5);
		switch (tip) {
		case 1:
			ScoreFlash.Push("Support Us, Rate it");
			break;
		case 2:
			ScoreFlash.Push("More Miles, More Cars");
			break;
		case 3:
			ScoreFlash.Push("Like it?, Rate Us");
			break;
		default:
			ScoreFlash.Push("Watch Video, earn Miles");
			break;
		}

		// Trace: adCount starts at 0, becomes 1 here, meets the >= 1 test and returns to 0, so the
		// adCount <= 0 checks below pass on every Awake.
		adCount ++;
		Debug.Log ("Awake: " + adCount);
		if (adCount >= 1) {
			adCount = 0;
		}

		// When no DBManager exists, selections and purchases are not consulted and the else branch
		// below is used instead.
		if (SIS.DBManager.GetInstance ()) {
			// The empty Store and Menu branches end the chain, so no vehicle is activated in
			// scenes where the slots were not wired.
			if (Application.loadedLevelName == "Store") {
			}else if (Application.loadedLevelName == "Menu") {
			} else if (SIS.DBManager.isSelected ("vehicle9")) {
				// Checks run from vehicle9 down, so if several are selected the highest number
				// wins; v1 is shown when none match.
				v9.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle8")) {
				v8.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle7")) {
				v7.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle6")) {
				v6.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle5")) {
				v5.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle4")) {
				v4.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle3")) {
				v3.SetActive (true);
			} else if (SIS.DBManager.isSelected ("vehicle2")) {
				v2.SetActive (true);
			} else {
				v1.SetActive (true);
			}
			// Once no_ads is purchased, no interstitial is shown.
			if (!SIS.DBManager.isPurchased ("no_ads")) {
				// Interstitials appear only on entering the Store scene; in driving levels this
				// test fails even though adCount is 0.
				if (adCount <= 0 && Application.loadedLevelName == "Store"){
					// If Unity Ads has nothing ready, Chartboost is tried whatever AmazonMarketAds
					// says.
					if (Advertisement.isReady ()) {
						if(!AmazonMarketAds)
							Advertisement.Show ();
						else
							Chartboost.showInterstitial(CBLocation.Default);
					} else {
						Chartboost.showInterstitial(CBLocation.Default);
					}
				}
			} else {
				Debug.Log ("No ads");
			}
			// Purchase flags are rewritten into PlayerPrefs as 1 for purchased and 0 otherwise on
			// every Awake, so the stored values follow the current purchase state.
			if (!SIS.DBManager.isPurchased ("no_time")) {
				PlayerPrefs.SetInt ("NoTimeLimit", 0);
				Debug.Log ("Time Limit");
			} else {
				PlayerPrefs.SetInt ("NoTimeLimit", 1);
				Debug.Log ("No Time Limit");
			}
			if (!SIS.DBManager.isPurchased ("no_bump")) {
				PlayerPrefs.SetInt ("NoBump", 0);
				Debug.Log ("Bump Protection is OFF");
			} else {
				PlayerPrefs.SetInt ("NoBump", 1);
				Debug.Log ("Bump Protection is ON");
			}
		} else {
			// With no selection available, v1 is shown in driving scenes and the interstitial
			// logic runs without a no_ads check.
			if (Application.loadedLevelName == "Store") {
			}else if (Application.loadedLevelName == "Menu") {
			} else if(v1 != null) {
				v1.SetActive (true);
			}
			if (adCount <= 0 && Application.loadedLevelName == "Store"){
				if (Advertisement.isReady ()) {
					if(!AmazonMarketAds)
						Advertisement.Show ();
					else
						Chartboost.showInterstitial(CBLocation.Default);
				} else {
					Chartboost.showInterstitial(CBLocation.Default);
				}
			}
			Debug.Log ("No DBManager");
		}
	}

	/// <summary>
	/// Several handlers below can fire in the same frame; calling LoadScene does not stop the rest
	/// of the method from running.
	/// </summary>
	public void Update () {

		// GetKeyUp fires once on release; leaving a level goes to Menu, while Escape on Menu
		// quits.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if(Application.loadedLevelName != "Menu") {
				LoadScene("Menu");
			} else {
				Application.Quit();
			}
		}

		if (CFInput.GetKeyDown (KeyCode.Q)) {
			LoadScene("Store");
		}

		// Reloading the current scene by name restarts it, and Awake runs again for the new
		// instance.
		if (CFInput.GetKeyDown (KeyCode.R)) {
			LoadScene(Application.loadedLevelName);
		}
		// GetButtonDown is true only on the frame the button goes down, so a held button loads once.
		if (CFInput.GetButtonDown ("RateUs")) {
			LoadScene("Store");
		}
		// Toggles between steering modes: enabling the Walk stick hides the LEFT and RIGHT zones,
		// disabling it shows them again, so only one mode is visible at a time.
		if (CFInput.GetButtonDown ("WheelOn")) {
			if (!CFInput.ctrl.GetStick ("Walk").Enabled()) {
				CFInput.ctrl.GetStick ("Walk").Enable();
				CFInput.ctrl.GetStick ("Walk").Show();
				CFInput.ctrl.GetZone ("LEFT").Hide();
				CFInput.ctrl.GetZone ("RIGHT").Hide();
			} else {
				CFInput.ctrl.GetStick ("Walk").Disable();
				CFInput.ctrl.GetStick ("Walk").Hide ();
				CFInput.ctrl.GetZone ("LEFT").Show ();
				CFInput.ctrl.GetZone ("RIGHT").Show ();
			}
		}
		// Only rotation is reset, so the car is set upright where it lies; its position is kept.
		if (CFInput.GetButtonDown ("Flip")) {
			if (SIS.DBManager.isSelected ("vehicle9")) {
				// Quaternion.identity is the upright rotation.
				v9.transform.rotation = Quaternion.identity;
				// CarDamage is optional; when present, its repair flag is raised alongside the
				// flip.
				if (v9.GetComponent<CarDamage> () != null) {
					v9.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle8")) {
				v8.transform.rotation = Quaternion.identity;
				if (v8.GetComponent<CarDamage> () != null) {
					v8.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle7")) {
				v7.transform.rotation = Quaternion.identity;
				if (v7.GetComponent<CarDamage> () != null) {
					v7.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle6")) {
				v6.transform.rotation = Quaternion.identity;
				if (v6.GetComponent<CarDamage> () != null) {
					v6.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle5")) {
				v5.transform.rotation = Quaternion.identity;
				if (v5.GetComponent<CarDamage> () != null) {
					v5.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle4")) {
				v4.transform.rotation = Quaternion.identity;
				if (v4.GetComponent<CarDamage> () != null) {
					v4.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle3")) {
				v3.transform.rotation = Quaternion.identity;
				if (v3.GetComponent<CarDamage> () != null) {
					v3.GetComponent<CarDamage> ().repair = true;
				}
			} else if (SIS.DBManager.isSelected ("vehicle2")) {
				v2.transform.rotation = Quaternion.identity;
				if (v2.GetComponent<CarDamage> () != null) {
					v2.GetComponent<CarDamage> ().repair = true;
				}
			} else {
				v1.transform.rotation = Quaternion.identity;
				if (v1.GetComponent<CarDamage> () != null) {
					v1.GetComponent<CarDamage> ().repair = true;
				}
			}
			Debug.Log ("Flip");
		}

		if (CFInput.GetKeyDown (KeyCode.Delete)) {
			// activeSelf is read after the toggle, so the message describes the new state.
			trafficManagerControl.SetActive (!trafficManagerControl.activeSelf);
			if (trafficManagerControl.activeSelf)
				ScoreFlash.Push ("Traffic Enabled - it is going to be busy!");
			else
				ScoreFlash.Push ("Traffic Disabled - Don't feel alone?");
		}
		// Cycles the selected car's drivetrain from AWD to RWD to FWD and back to AWD; any other
		// current value also goes to AWD.
		if (CFInput.GetKeyDown (KeyCode.Ampersand)) {
			if (SIS.DBManager.isSelected ("vehicle9")) {
				// The transmission field is written along with SetTransmission, so the next press
				// compares against the mode just applied.
				if (v9.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v9.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v9.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v9.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v9.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v9.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v9.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v9.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle8")) {
				if (v8.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v8.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v8.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v8.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v8.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v8.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v8.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v8.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle7")) {
				if (v7.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v7.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v7.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v7.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v7.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v7.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v7.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v7.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle6")) {
				if (v6.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v6.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v6.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v6.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v6.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v6.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v6.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v6.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle5")) {
				if (v5.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v5.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v5.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v5.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v5.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v5.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v5.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v5.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle4")) {
				if (v4.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v4.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v4.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v4.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v4.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v4.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v4.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v4.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle3")) {
				if (v3.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v3.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v3.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v3.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v3.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v3.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v3.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v3.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else if (SIS.DBManager.isSelected ("vehicle2")) {
				if (v2.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v2.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v2.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v2.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v2.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v2.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v2.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v2.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			} else {
				if (v1.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.AWD) {
					v1.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.RWD);
					v1.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.RWD;
					ScoreFlash.Push ("RWD - Rear Wheel Drive is ON");
				} else if (v1.GetComponent<Drivetrain> ().transmission == Drivetrain.Transmissions.RWD) {
					v1.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.FWD);
					v1.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.FWD;
					ScoreFlash.Push ("FWD - Front Wheel Drive is ON");
				} else {
					v1.GetComponent<Drivetrain> ().SetTransmission (Drivetrain.Transmissions.AWD);
					v1.GetComponent<Drivetrain> ().transmission = Drivetrain.Transmissions.AWD;
					ScoreFlash.Push ("AWD - All Wheel Drive is ON");
				}
			}
		}
	}

	public void ShowRewardedAd() {
		ShowOptions options = new ShowOptions ();
		// pause asks Unity Ads to pause the game while the video plays; the outcome arrives later
		// through HandleShowResultWithReward.
		options.pause = true;
		options.resultCallback = HandleShowResultWithReward;

		// If the zone has no ad ready, nothing is shown and no callback runs; only a message is
		// pushed.
		if (Advertisement.isReady ("rewardedVideoZone")) {
			Advertisement.Show ("rewardedVideoZone", options);
		} else {
			ScoreFlash.Push ("No Videos To Show, Try again Later!");
		}
	}

	/// <summary>
	/// Only Finished pays out; Skipped and Failed only log.
	/// </summary>
	private void HandleShowResultWithReward(ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully completed. Rewarding the player...");
			// The 250 coins are credited only if a DBManager instance exists; otherwise the reward
			// is dropped.
			if (SIS.DBManager.GetInstance ()) {
				SIS.DBManager.IncreaseFunds ("coins", 250);
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Single entry point for scene changes; null or empty names are ignored, and two levels need a
	/// minimum coin balance before loading starts.
	/// </summary>
	public void LoadScene(string sceneName)
	{
		if(!string.IsNullOrEmpty(sceneName))
		{
			if(sceneName == "Level 2" ) {
				// Coins double as distance, so 1000 is shown as 1km. Example: with 1200 coins
				// Level 2 loads but Level 3 (1500) is refused. The balance is only read; nothing
				// is spent.
				if(SIS.DBManager.GetFunds("coins") < 1000) {
					ScoreFlash.Push ("You need 1km to drive this region!");
					return;
				}
				StartCoroutine(loadAsync (sceneName));
			} else if (sceneName == "Level 3") {
				if(SIS.DBManager.GetFunds("coins") < 1500) {
					ScoreFlash.Push ("You need 1.5km to drive this region!");
					return;
				}
				StartCoroutine(loadAsync (sceneName));
			} else {
				StartCoroutine(loadAsync (sceneName));
			}
		}
	}
	
	/// <summary>
	/// Stores the AsyncOperation in a field so OnGUI can show progress, then logs progress each
	/// frame until the load reports done.
	/// </summary>
	IEnumerator loadAsync(string levelName){
		this.operation = Application.LoadLevelAsync(levelName);
		while (!this.operation.isDone) {
			// Yielding a plain value, here a bool, resumes the coroutine on the next frame, so the
			// loop polls once per frame.
			yield return this.operation.isDone;
			Debug.Log ("loading progress: " + operation.progress);
		}
		Debug.Log ("load done");
	}

	/// <summary>
	/// While operation is set, draws three left-aligned white labels near screen centre: WAIT on
	/// top, LOADING 50 pixels below it, and the percentage 50 pixels below that.
	/// </summary>
	void OnGUI(){
		GUIStyle style = new GUIStyle();

		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.UpperLeft;
		GUI.skin.font = fontD;

		if(this.operation != null) {
			// progress runs from 0 to 1, is scaled to percent and formatted with N0, which drops
			// decimals: 0.456 becomes 46%.
			GUI.Label (new Rect (Screen.width / 2 - 50, Screen.height / 2, Screen.width, 50), string.Format("{0:N0}%", (this.operation.progress * 100)), style);
			GUI.Label (new Rect (Screen.width / 2 - 50, Screen.height / 2 - 50, Screen.width, 50), "LOADING", style);
			GUI.Label (new Rect (Screen.width / 2 - 50, Screen.height / 2 - 100, Screen.width, 50), "WAIT", style);
		}
	}
}
