using UnityEngine;
using System;

/// <summary>
/// Quick-race menu: league choice, race choice, and writing the chosen race into GameSettings.
/// Static copies let NextLevel run after this menu's scene is gone.
/// </summary>
public class RALVENIXQuickRaceSelection : MonoBehaviour {

	public UnityEngine.UI.Button mediumLeagueButton;
	public UnityEngine.UI.Button proLeagueButton;

	public enum RALVENIXQuickRaceLeague {
		BeginnerLeague,
		MediumLeague,
		ProLeague
	}

	/// <summary>
	/// Static so NextLevel, which has no instance, knows which league's race list to advance
	/// through.
	/// </summary>
	public static RALVENIXQuickRaceLeague LeagueSelected;

	public QuickRaceInfo[] BeginnerLeagueRaces;
	public QuickRaceInfo[] MediumLeagueRaces;
	public QuickRaceInfo[] ProLeagueRaces;

	/// <summary>
	/// Stored in PlayerPrefs, so progress survives restarts; 0 when the key has never been written.
	/// </summary>
	public static int BLStageUnlocked {
		get {
			return PlayerPrefs.GetInt ("RALVENIX_BLProgress", 0);
		}

		set {
			PlayerPrefs.SetInt ("RALVENIX_BLProgress", value);
		}
	}

	public static int MLStageUnlocked {
		get {
			return PlayerPrefs.GetInt ("RALVENIX_MLProgress", 0);
		}

		set {
			PlayerPrefs.SetInt ("RALVENIX_MLProgress", value);
		}
	}

	public static int PLStageUnlocked {
		get {
			return PlayerPrefs.GetInt ("RALVENIX_PLProgress", 0);
		}

		set {
			PlayerPrefs.SetInt ("RALVENIX_PLProgress", value);
		}
	}

	/// <summary>
	/// Filled in Start from the inspector arrays; NextLevel reads only these, so they stay null
	/// until a selection menu has started once.
	/// </summary>
	public static QuickRaceInfo[] BeginnerLeagueRaces_ST;
	public static QuickRaceInfo[] MediumLeagueRaces_ST;
	public static QuickRaceInfo[] ProLeagueRaces_ST;

	public GameObject raceSelection;
	public GameObject leagueSelection;
	public GameObject BLRaces;
	public GameObject MLRaces;
	public GameObject PLRaces;

	public MenuLogic m;
	public GameObject g;

	/// <summary>
	/// Every instance except one whose object name contains "freedrive" (any case) hides its league
	/// panels and then itself when the scene loads.
	/// </summary>
	void Awake () {
		if (!gameObject.name.ToLower ().Contains ("freedrive")) {
			if (BLRaces != null) {
				BLRaces.SetActive (false);
			}

			if (MLRaces != null) {
				MLRaces.SetActive (false);
			}

			if (PLRaces != null) {
				PLRaces.SetActive (false);
			}

			gameObject.SetActive (false);
		}
	}

	void OnEnable () {
		// Set while the menu is open and cleared in OnDisable, so the two must stay paired.
		G2WDR.ignoreEscape = true;

		leagueSelection.SetActive (true);

		if (raceSelection) {
			raceSelection.SetActive (false);
		}

		if (mediumLeagueButton) {
			mediumLeagueButton.interactable = RALVENIXHelper.IsQRMLUnlocked;
			// Each league button needs a child named "Locked"; Transform.Find returns null without
			// it and the call throws.
			mediumLeagueButton.transform.Find ("Locked").gameObject.SetActive (!RALVENIXHelper.IsQRMLUnlocked);
		}

		if (proLeagueButton) {
			proLeagueButton.interactable = RALVENIXHelper.IsQRPLUnlocked;
			proLeagueButton.transform.Find ("Locked").gameObject.SetActive (!RALVENIXHelper.IsQRPLUnlocked);
		}
	}

	void OnDisable () {
		G2WDR.ignoreEscape = false;
	}

	void Start () {
		BeginnerLeagueRaces_ST = BeginnerLeagueRaces;
		MediumLeagueRaces_ST = MediumLeagueRaces;
		ProLeagueRaces_ST = ProLeagueRaces;

		// Enumerable.Max throws on an empty array, so each league needs at least one race in the
		// inspector.
		Debug.LogError (
			"MAX OPPONENT COUNT: " +
			Mathf.Max (new int[] {
				System.Linq.Enumerable.Max (BeginnerLeagueRaces, r => r.opponentCount),
				System.Linq.Enumerable.Max (MediumLeagueRaces, r => r.opponentCount),
				System.Linq.Enumerable.Max (ProLeagueRaces, r => r.opponentCount)}));
	}

	public void SelectBL () {

		RALVENIXAnalyticsHelper.LogEvent ("Select QR - BL");

		RALVENIXAnalyticsHelper.LogFirebaseEvent (
			"select_chapter",
			new object[] {
				"chapter_name",
				"qr_bl"
			}
		);
		LeagueSelected = RALVENIXQuickRaceLeague.BeginnerLeague;
		ShowRaceSelection ();
	}

	public void SelectML () {
		RALVENIXAnalyticsHelper.LogEvent ("Select QR - ML");

		RALVENIXAnalyticsHelper.LogFirebaseEvent (
			"select_chapter",
			new object[] {
				"chapter_name",
				"qr_ml"
			}
		);
		LeagueSelected = RALVENIXQuickRaceLeague.MediumLeague;
		ShowRaceSelection ();
	}

	public void SelectPL () {
		
		RALVENIXAnalyticsHelper.LogEvent ("Select QR - PL");

		RALVENIXAnalyticsHelper.LogFirebaseEvent (
			"select_chapter",
			new object[] {
				"chapter_name",
				"qr_pl"
			}
		);
		LeagueSelected = RALVENIXQuickRaceLeague.ProLeague;
		ShowRaceSelection ();
	}

	public void ShowLeagueSelection () {
		leagueSelection.SetActive (true);
		raceSelection.SetActive (false);
	}

	public void ShowRaceSelection () {
		RALVENIXAnalyticsHelper.LogFirebaseEvent (
			"screen",
			new object[] {
				"screen_name",
				"level_select"
			}
		);

		leagueSelection.SetActive (false);



		// All three panels are hidden first so only the chosen league's list remains visible.
		BLRaces.SetActive (false);
		MLRaces.SetActive (false);
		PLRaces.SetActive (false);

		switch (LeagueSelected) {
		case RALVENIXQuickRaceLeague.BeginnerLeague:
			// Difficulty is 0, 3 or 6 for beginner, medium and pro.
			GameSettings.Instance.difficulty = 0f;
			BLRaces.SetActive (true);
			break;

		case RALVENIXQuickRaceLeague.MediumLeague:
			GameSettings.Instance.difficulty = 3f;
			MLRaces.SetActive (true);
			break;

		case RALVENIXQuickRaceLeague.ProLeague:
			GameSettings.Instance.difficulty = 6f;
			PLRaces.SetActive (true);
			break;
		default:
			break;
		}

		raceSelection.SetActive (true);
	}

	void ShowRaceInfo () {
	}

	/// <summary>
	/// Zero-based index into the selected league's array; OnSelectScene sets it and NextLevel
	/// advances it.
	/// </summary>
	public static int currentRace;

	/// <summary>
	/// raceNumInt is one-based: race 1 reads element 0. Values below 1 or above the league's length
	/// go out of range.
	/// </summary>
	public void OnSelectScene (string map, int raceNumInt) {
		currentRace = raceNumInt - 1;
		QuickRaceInfo selectedRace = null;
		string LeagueName = string.Empty;

		switch (LeagueSelected) {
		case RALVENIXQuickRaceLeague.BeginnerLeague:
			selectedRace = BeginnerLeagueRaces [RALVENIXQuickRaceSelection.currentRace];
			LeagueName = "BL";
			// Each league's first race tap is logged once; the flag goes to 1 before the event is
			// sent.
			if (RALVENIXDynamicConstants.ftue_tap_level_qr_bl == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_qr_bl = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"qr_bl",
						"chapter_played",
						raceNumInt.ToString()
					}
				);
			}
			break;
		case RALVENIXQuickRaceLeague.MediumLeague:
			selectedRace = MediumLeagueRaces [RALVENIXQuickRaceSelection.currentRace];
			LeagueName = "ML";
			if (RALVENIXDynamicConstants.ftue_tap_level_qr_ml == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_qr_ml = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"qr_ml",
						"chapter_played",
						raceNumInt.ToString()
					}
				);
			}
			break;
		case RALVENIXQuickRaceLeague.ProLeague:
			selectedRace = ProLeagueRaces [RALVENIXQuickRaceSelection.currentRace];
			LeagueName = "PL";
			if (RALVENIXDynamicConstants.ftue_tap_level_qr_pl == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_qr_pl = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"qr_pl",
						"chapter_played",
						raceNumInt.ToString()
					}
				);
			}
			break;
		default:
			break;
		}

		// A-to-B races are always one lap; other modes take the lap count from length.
		GameSettings.Instance.laps = (selectedRace.mode == GameMode.ABRace ? 1 : selectedRace.length);
		GameSettings.Instance.GameMode = selectedRace.mode;	
		// The player counts as a driver: 3 opponents give 4 drivers.
		GameSettings.Instance.NumberOfDrivers = selectedRace.opponentCount + 1;

		if (selectedRace.mode == GameMode.Knockout) {
			// Knockout sets one lap per opponent, overwriting the earlier lap value: 4 drivers
			// give 3 laps.
			GameSettings.Instance.laps = GameSettings.Instance.NumberOfDrivers - 1;
		}

		// In Jam and Collector, length sets the checkpoint count, not only the laps.
		if (selectedRace.mode == GameMode.Jam || selectedRace.mode == GameMode.Collector) {
			GameSettings.Instance.checkpointAmmount = selectedRace.length;
		}

		GameSettings.Instance.mapPath = map;
		// Quick races run on track 0, not on the track of the last career event.
		GameSettings.Instance.raceTrack = 0;

		GameSettings.Instance.GameType = GameType.QUickRace;
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.QuickRace;		

		m.OnShowMenu (g);

	}

	/// <summary>
	/// Returns false, loading nothing, when the current race is the league's last; otherwise moves
	/// to the next race and loads the loading scene.
	/// </summary>
	internal static bool NextLevel () {
		int currentLevel = 1;
		string map = "Greenfields";
		QuickRaceInfo nextRace = null;
		string LeagueName = string.Empty;

		switch (LeagueSelected) {
		case RALVENIXQuickRaceLeague.BeginnerLeague:
			if (RALVENIXQuickRaceSelection.currentRace == (BeginnerLeagueRaces_ST.Length - 1)) {
				return false;
			}
			// The pre-increment saves the new index, so repeated calls move through the league in
			// order.
			nextRace = BeginnerLeagueRaces_ST [++RALVENIXQuickRaceSelection.currentRace];
			LeagueName = "BL";
			break;
		case RALVENIXQuickRaceLeague.MediumLeague:
			if (RALVENIXQuickRaceSelection.currentRace == (MediumLeagueRaces_ST.Length - 1)) {
				return false;
			}
			nextRace = MediumLeagueRaces_ST [++RALVENIXQuickRaceSelection.currentRace];
			LeagueName = "ML";
			break;
		case RALVENIXQuickRaceLeague.ProLeague:
			if (RALVENIXQuickRaceSelection.currentRace == (ProLeagueRaces_ST.Length - 1)) {
				return false;
			}
			nextRace = ProLeagueRaces_ST [++RALVENIXQuickRaceSelection.currentRace];
			LeagueName = "PL";
			break;
		default:
			break;
		}

		currentLevel = RALVENIXQuickRaceSelection.currentRace;
		// The map comes from the race index mod 4: index 5 gives 1, which is Hawaii.
		switch (currentLevel % 4) {
		case 0:
			// This spelling differs from the "Greenfields" default, which every case above
			// overwrites.
			map = "GreenFields";
			break;

		case 1:
			map = "Hawaii";
			break;

		case 2:
			map = "SandDunes";
			break;

		case 3:
			map = "RedRock3";
			break;
		}
			
		// Unlike OnSelectScene, A-to-B races here use length as laps and are not forced to one.
		GameSettings.Instance.laps = nextRace.length;

		GameSettings.Instance.GameMode = nextRace.mode;	
		GameSettings.Instance.NumberOfDrivers = nextRace.opponentCount + 1;

		if (nextRace.mode == GameMode.Knockout) {
			GameSettings.Instance.laps = GameSettings.Instance.NumberOfDrivers - 1;
		}

		if (nextRace.mode == GameMode.Jam || nextRace.mode == GameMode.Collector) {
			GameSettings.Instance.checkpointAmmount = nextRace.length;
		}

		GameSettings.Instance.mapPath = map;
		GameSettings.Instance.raceTrack = 0;

		GameSettings.Instance.GameType = GameType.QUickRace;
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.QuickRace;

		UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadingScene");

		return true;
	}

	private static void SetupQR (string map, QuickRaceInfo currentRace) {
		GameSettings.Instance.laps = currentRace.length;

		GameSettings.Instance.GameMode = currentRace.mode;	
		GameSettings.Instance.NumberOfDrivers = currentRace.opponentCount + 1;

		if (currentRace.mode == GameMode.Jam) {
			GameSettings.Instance.targetScore = currentRace.length;
		}

		GameSettings.Instance.mapPath = map;

		GameSettings.Instance.GameType = GameType.QUickRace;
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.QuickRace;

		PlayerProfile.Instance.Save ();
	}

	public void OnGameModeFreeRide (string map) {
		
		// Per-map counter of free-drive plays, saved with Prime31 prefs and sent as a user
		// property.
		string key = "fd_" + map.FormatForFirebase () + "_played";
		int timesPlayed = Prime31.P31Prefs.getInt (key, 0) + 1;
		Prime31.P31Prefs.setInt (key, timesPlayed);
		RALVENIXAnalyticsHelper.LogFirebaseEvent (
			"select_chapter",
			new object[] {
				"chapter_name",
				"fd_" + map.ToLower (),
				"chapter_state",
				"unlocked"
			}
		);
		RALVENIXAnalyticsHelper.SetFirebaseUserProperty (key, timesPlayed);
		
		GameSettings.Instance.mapPath = map;
		OnSelect ();
		// Runs after OnSelect so free drive is always solo and in Freeride mode.
		GameSettings.Instance.NumberOfDrivers = 1;
		GameSettings.Instance.GameMode = GameMode.Freeride;
		CheckFTUEFreeRideMode (map);
	}

	public void OnSelect () {
		GameSettings.Instance.GameType = GameType.QUickRace;
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.QuickRace;
	}

	private void CheckFTUEFreeRideMode (string map) {
		// Names must match exactly and with case; any other map logs no first-use events.
		if (map == "GreenFields") {
			if (RALVENIXDynamicConstants.ftue_chapter_name_fd_greenfields == 0) {
				RALVENIXDynamicConstants.ftue_chapter_name_fd_greenfields = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_chapter_name",
					new object[] {
						"chapter_name",
						"fd_greenfields"
					}
				);
			}

			if (RALVENIXDynamicConstants.ftue_tap_level_fd_greenfields == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_fd_greenfields = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"fd_greenfields"
					}
				);
			}
		} else if (map == "Hawaii") {
			if (RALVENIXDynamicConstants.ftue_chapter_name_fd_hawaii == 0) {
				RALVENIXDynamicConstants.ftue_chapter_name_fd_hawaii = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_chapter_name",
					new object[] {
						"chapter_name",
						"fd_hawaii"
					}
				);
			}
			if (RALVENIXDynamicConstants.ftue_tap_level_fd_hawaii == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_fd_hawaii = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"fd_hawaii"
					}
				);
			}
		} else if (map == "SandDunes") {
			if (RALVENIXDynamicConstants.ftue_chapter_name_fd_sanddunes == 0) {
				RALVENIXDynamicConstants.ftue_chapter_name_fd_sanddunes = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_chapter_name",
					new object[] {
						"chapter_name",
						"fd_sanddunes"
					}
				);
			}
			if (RALVENIXDynamicConstants.ftue_tap_level_fd_sanddunes == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_fd_sanddunes = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"fd_sanddunes"
					}
				);
			}
		} else if (map == "RedRock3") {
			if (RALVENIXDynamicConstants.ftue_chapter_name_fd_redrocks == 0) {
				RALVENIXDynamicConstants.ftue_chapter_name_fd_redrocks = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_chapter_name",
					new object[] {
						"chapter_name",
						"fd_redrocks"
					}
				);
			}
			if (RALVENIXDynamicConstants.ftue_tap_level_fd_redrocks == 0) {
				RALVENIXDynamicConstants.ftue_tap_level_fd_redrocks = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent (
					"ftue_tap_level",
					new object[] {
						"chapter_name",
						"fd_redrocks"
					}
				);
			}
		}
	}
}
