/*
 * Runs one race scene from setup to results. Awake builds the terrain, vehicles and spawn points,
 * Start creates the game-mode component and enters the Starting state, and Update moves through
 * countdown, racing, ending and ended each frame. GameStateChanged is the only place that raises
 * GameStateChangedHandler. Each mode component subscribes to it when it is created, so state
 * changes reach the mode logic through that event. At the end, UpdateResults ranks the drivers,
 * pays coins, advances career or quick-race unlocks and fills the results UI; the level-end
 * handlers then lead to replay, next level, level select or menu. Pausing and restarting work
 * through Time.timeScale plus real-time waits, and actions picked from the pause menu wait in
 * popupConfirmAction until OnPopupYes runs them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Unity calls Awake, then OnEnable, then Start on this component, and the code depends on that
/// order. Awake sets the static instance and creates the player vehicle and camera. Play, run from
/// Start, needs that camera, and the mode builders it calls subscribe through Instance.
/// </summary>
public class GameLogic : MonoBehaviour {

	public Text levelClearedText;

	public GameObject referenceTerrain;
	public GameObject navMeshAgentPrefab;


    /// <summary>
    /// Set in Awake and read through Instance. The mode builders, UpdateResults and RestartGame all
    /// reach this object through it, so nothing may use Instance before this object's Awake has
    /// run.
    /// </summary>
    [HideInInspector] static GameLogic instance;
	TerrainManager terrainManager;
	GameMode gameMode;
	
    GameState gameState;
	DriverPlayer playerVehicle;
	public GameObject CurrentCheckpoint;
	
	public static GameLogic Instance { get { return instance; } }
	public TerrainManager TerrainManager { get { return terrainManager; } }
	public GameMode GameMode { get { return gameMode; } }
    public GameState GameState { get { return gameState; } }
	public DriverPlayer PlayerVehicle { get { return playerVehicle; } }
	
	/// <summary>
	/// Straight-line distance from the player to its current target. Update recomputes it each
	/// frame while racing, and the Racing branch shows it through PlayerProfile.GetDistance.
	/// </summary>
	public float Distance;
	/// <summary>
	/// Sum of the straight distances between consecutive checkpoints, built by CreateRace,
	/// CreateKnockout and CreateABRace. UpdatePositionsLabel multiplies differences in
	/// DistanceTraveled by it to show each driver's gap to the leader.
	/// </summary>
	public float trackLength;

	/// <summary>
	/// Seconds left before the start; RefreshCountDown lowers it each frame. The value 4 gives the
	/// voiced 3, 2, 1, GO sequence, and RestartGame resets it to 4 for every new attempt.
	/// </summary>
	float countDown = 4;
	
	public GameObject groundParticleSystem;
	public GameObject waterParticleSystem;

	public GameObject WorldArrow, GUIArrow, GUIArrowTarget, RTCam;

	public GameObject Compass;
	
	public GameObject CameraChangedButton;
	public UnityEngine.UI.Image CountDownPanel;
	public UnityEngine.UI.Text CountDownLabel;
	public UnityEngine.UI.Image ResultsPanel;
	public UnityEngine.UI.Text ResultsScoreLabel;
	public UnityEngine.UI.Image[] ResultsStars;
	public UnityEngine.UI.Image PreResultsPanel;
	public UnityEngine.UI.Text PreResultsPanelStateLabel;	
	public UnityEngine.UI.Text stLabel, placeLabel;


	public UnityEngine.UI.Image ResultsShield;
	public UnityEngine.UI.Image ResultsShield2;

	public UnityEngine.UI.Image PausePanel;


	public UnityEngine.UI.Button PauseButton;

	public UnityEngine.UI.Text DistanceLabel;
	public UnityEngine.UI.Image CompassPanel;
	public UnityEngine.UI.Text PositionsLabel;
	public UnityEngine.UI.Text TopInfoLabel;

	public UnityEngine.UI.Image RewardPanel;
	public UnityEngine.UI.RawImage RewardImage;
	public UnityEngine.UI.Image RewardImage2;
	public UnityEngine.UI.Text RewardText;
	public UnityEngine.UI.Text RewardText2;
	public UnityEngine.UI.Button RewardButton;
	
	public UnityEngine.UI.Button Rescue;
	
	public PositionLabel[] positionLabels;
	public ResultsPositionLabel[] resultsPositionLabels;

	public UnityEngine.UI.Text playerSpeed;
	GameObject playerSpeedPanel;
	
	public UnityEngine.UI.Image IngameMessage;
	public UnityEngine.UI.Text IngameMessageText;
	public UnityEngine.UI.Image WrongCheckpoint;

	public UnityEngine.UI.Text ResultTitle;
	public UnityEngine.UI.Text ResultLabel;
	public UnityEngine.UI.Text ResultsPosition, ResultsPosition2, ResultsPosition3,ResultsPosition4;
	public GameObject ResultsCareerItemsHolder;
	public UnityEngine.UI.Image[] ResultsCareerBadges;
	public UnityEngine.UI.Image[] ResultsQuickRaceImages;
	public UnityEngine.UI.Text ResultsCareerRewardText;
	public UnityEngine.UI.Button ResultsCareerRewardDoubler;
	public UnityEngine.UI.Button ResultsRestartButton;
	
	Animator ResultsCareerRewardTextAnimator;
	
	/// <summary>
	/// Coins paid for the last finish, in career or quick race. It is zeroed every Starting frame
	/// and set in UpdateResults, and DoubleReward adds the same amount once more when a rewarded
	/// video succeeds.
	/// </summary>
	int CareerRewad;
	
	public MenuSound GUISounds;

	public VoiceEmitter Voices;
	List<FMOD.Studio.EventInstance> emitters = new List<FMOD.Studio.EventInstance>();

	/// <summary>
	/// Every driver in the race: AI opponents first in creation order, the player last.
	/// SpawnVehicles places entry i on spawnPoints[i], and RestartGame resets each entry's score,
	/// lap and position.
	/// </summary>
	public List<Driver> vehicles = new List<Driver>();
	/// <summary>
	/// Children of one randomly chosen spawn group, filled by SetupSpawnPoints. It must hold at
	/// least as many entries as vehicles, because SpawnVehicles indexes it by vehicle index.
	/// </summary>
	List<Transform> spawnPoints = new List<Transform>();

	public string GroundSoundEvent = "event:/CarSounds/Ground";
	public float GroundSoundType = 0.1f;

	public float WaterLevel = 0.1f;

	/// <summary>
	/// Drivers in the order they crossed the line. UpdateResults appends every driver still missing
	/// so that each one gets a results row, and RestartGame clears the list.
	/// </summary>
	public List<Driver> finished = new List<Driver>();

	/// <summary>
	/// The event called when the game's state will be changed
	/// </summary>
	public event GameStateChangedHandler GameStateChangedHandler;
	
	GameObject playArea;

	private SoundManager soundManager;

	private CarCamera carCamera;

	public string playerNameShort = string.Empty;
	public string playerNameShorter = string.Empty;
	/// <summary>
	/// Key and value pairs returned by UnlockItemsForCareerEvent after a podium career finish.
	/// OnRewardNextButton takes them from the end of the list, one per call, until it is empty.
	/// </summary>
	List<KeyValuePair<string, string>> rewards = new List<KeyValuePair<string, string>>();
	public GameObject feedbackPanel;
	
	public GameObject optionsPanel;
	public GameObject optionsCanvas;
	public bool isOptionsFromLE { get; set; }
	
	public Text removeAdsDollarCost;
	public Text comboDollarCost;
	public GameObject comboButton;
	public GameObject removeAdsButton;


	float defaultTimeScale = 1;
	
	public Text lblOpponentEliminated;

    /// <summary>
    /// Whole-second value of countDown recorded on the previous countdown frame. RefreshCountDown
    /// compares against it so each voice cue is played once, when its one-second band is first
    /// entered.
    /// </summary>
    int countdownlastnumber = 4;


	/// <summary>
	/// Static count sent as ingame_reset_button_tap in end_level events. SetupSpawnPoints and
	/// restartCoroutine set it back to zero, so it covers only the current attempt.
	/// </summary>
	public static int resetCount = 0;

	/// <summary>
	/// Driver and value pairs behind the live standings. UpdatePositionsLabel sorts this list in
	/// place every frame, and UpdateResults reads its current order to append unfinished drivers.
	/// </summary>
	public List<KeyValuePair<Driver, float>> Positions;
	public GameObject StartCamera;
	public Font fnt;

	SpriteRenderer CompassTargetIndicator;
	Sprite CompasstargetSprite;
	Sprite CompasstargetSpriteArrow;

	bool videoLoaded;
	/// <summary>
	/// Set by HandleCareer when the final career event was finished on the podium. It keeps Next
	/// usable although no later stage can unlock.
	/// </summary>
	bool waslast;

	public Button nextButton;
	public GameObject rateUsPopup;

	/// <summary>
	/// Guards the one-time HUD teardown in the Ended branch of Update. It is cleared again while
	/// Starting, so a restarted race tears the HUD down once more at its end.
	/// </summary>
	bool gameendedonce;
	bool isRestartFromPause;

	/// <summary>
	/// Static label saying how the next level was started, for example "Pause", "Interim Win" or
	/// "Replay EndScreen Lose". StartGA sends it with the start events and then empties it.
	/// </summary>
	public static string startSource;

	/// <summary>
	/// Career event being played, set in CreateVehicles and again in CreateCareerGameMode. Outside
	/// career it is never assigned here, and GetCatchupFactor relies on that.
	/// </summary>
	CareerSettings.sCareerEvent CurrentCareerEvent;

	/// <summary>
	/// Time.timeSinceLevelLoad at the last restart. end_level events subtract it, so level_time
	/// covers only the current attempt and not earlier retries in the same scene.
	/// </summary>
	float restartedAt;
	/// <summary>
	/// True only on the resume-from-loading path. The StartGame reached through restartCoroutine
	/// then skips StartGA, which OnResumeFromLoading has already called.
	/// </summary>
	bool isFromLoading;

	public int currentRaceTrack;
	public Text playerPosiText;

	/// <summary>
	/// Seconds accumulated by UpdatePositionsLabel. During the first 6 seconds, race standings are
	/// ordered by object name instead of by progress.
	/// </summary>
	float timeSinceStart;

	public GameObject lePanel;
	public GameObject YoYoPanel;
	public Text Coins;
	public GameObject blip;
	public GameObject dailyRewardButton;
	public GameObject h2pPanel;
	public EventSystem evSys;
	public GameObject controlsPanel;
	public Image[] lefthandimages;
	public Image[] righthandimages;
	public GameObject DRParentContainer;
	public Transform DRPrefab;
	public GameObject shop;

	/// <summary>
	/// Scratch lists for the score tie-break in UpdatePositionsLabel. They are kept as fields and
	/// cleared each call instead of being allocated every frame.
	/// </summary>
	List<KeyValuePair<Driver, float>> Positions_sublist = new List<KeyValuePair<Driver, float>>();
	List<KeyValuePair<Driver, float>> Positions_temp = new List<KeyValuePair<Driver, float>>();

	string levelStr = string.Empty;

	/// <summary>
	/// Keeps the EventSystem off for the first second after enabling, so UI taps are ignored while
	/// the scene settles; EnableEVS switches it back on through Invoke after 1 second.
	/// </summary>
	void OnEnable(){
		evSys.gameObject.SetActive (false);
		Invoke ("EnableEVS", 1.00f);

		// The fixed prices from RALVENIXDynamicConstants are shown first. If the store has
		// returned product data, each price found there replaces its label; a missing price falls
		// back to the constant with a space after the dollar sign.
		removeAdsDollarCost.text = "$"+RALVENIXDynamicConstants.RemoveAdsDollarCost;
		comboDollarCost.text = "$"+RALVENIXDynamicConstants.ComboDollarCost;

		if (InAppManager.Instance.Skus != null) {
			// combo
			string comboPrice = RALVENIXHelper.GetStorePrice (InAppManager.Instance.Skus, "com.ralnovan.rhcc.combo");
			if (!string.IsNullOrEmpty (comboPrice))
				comboDollarCost.text = comboPrice;
			else
				comboDollarCost.text = "$ "+RALVENIXDynamicConstants.ComboDollarCost;

			// remove ads
			string removeAdPrice = RALVENIXHelper.GetStorePrice (InAppManager.Instance.Skus, "com.ralnovan.rhcc.removeads");
			if (!string.IsNullOrEmpty (removeAdPrice))
				removeAdsDollarCost.text = removeAdPrice;
			else
				removeAdsDollarCost.text = "$ "+RALVENIXDynamicConstants.RemoveAdsDollarCost;
		}	
	}

	void EnableEVS(){
		evSys.gameObject.SetActive (true);
	}

	/// <summary>
	/// Builds the game-mode component for the current game type, which ends by setting the Starting
	/// state. It then resets the compass sprites and hides the in-race HUD until RefreshCountDown
	/// shows it again. Needs the player vehicle and its camera from Awake, since GameStateChanged
	/// uses both.
	/// </summary>
	internal void Play(){
        if (!RALVENIXDynamicConstants.InGameBannerEnabled)
        {
            RALVENIXAdHelper.HideBanner();
        }

        countdownlastnumber = 4;
        // Career events take lap and checkpoint counts from CareerSettings; every other game type
        // takes them from GameSettings.
        if (GameSettings.Instance.GameType == GameType.Career) {
			CreateCareerGameMode ();
		} else {
			CreateGameMode();
		}

		CompassTargetIndicator = GUIArrowTarget.GetComponent<SpriteRenderer>();
		
		// Collector targets use the geo icons and all other modes the gate icons. Update switches
		// between the plain sprite and the arrow sprite depending on where the target lies.
		CompasstargetSpriteArrow = (gameMode == GameMode.Collector) ? Resources.Load<Sprite>("compass_icon_geoarrow") : Resources.Load<Sprite>("compass_icon_gatearrow");
		
		CompasstargetSprite = (gameMode == GameMode.Collector) ? Resources.Load<Sprite>("compass_icon_geo") : Resources.Load<Sprite>("compass_icon_gate");
		
		CompassTargetIndicator.sprite = CompasstargetSprite;
		
		RewardPanel.gameObject.SetActive(false);
		PausePanel.gameObject.SetActive(false);
		PauseButton.gameObject.SetActive(false);
		PositionsLabel.gameObject.SetActive(false);

        timeSinceStart = 0;

        playerSpeedPanel = playerSpeed.transform.parent.gameObject;
		playerSpeedPanel.SetActive(false);
		playerPosiText.transform.parent.gameObject.SetActive(false);
		TopInfoLabel.transform.parent.gameObject.SetActive(false);

		RTCam.transform.parent.gameObject.SetActive(true);
		
		WrongCheckpoint.gameObject.SetActive(false);
		IngameMessage.gameObject.SetActive(false);
        // Only career preloads a reward video here, so the coin doubler can be offered at the end;
        // restartCoroutine loads one for later attempts when none is ready.
        if (GameSettings.Instance.GameType == GameType.Career)
        {
            LoadRewardVideo();
        }
		
	}

	/// <summary>
	/// Applies the GameSettings quality choices to the main camera: a global shader keyword pair,
	/// the Bloom component, two rain objects and the Camera_Effects child. Each missing component
	/// or child is skipped by its null check.
	/// </summary>
	void SetupQuality () {
	
		// Exactly one keyword of the pair is enabled at any time, so shaders built with the
		// SIMPLE_ON/SIMPLE_OFF keyword pair pick a single variant.
		if (GameSettings.Instance.ShaderQuality == QualityShader.QS_Simple) {
			
            Shader.EnableKeyword("SIMPLE_OFF");
            Shader.DisableKeyword("SIMPLE_ON");
		}
		else {
			
			Shader.EnableKeyword("SIMPLE_ON");
			Shader.DisableKeyword("SIMPLE_OFF");
		}
		
		
		
		// Bloom is off for QP_None, on without flare for QP_WithoutFlare, and on with flare for
		// every other setting.
		Bloom Postfx = Camera.main.GetComponent<Bloom>();
		if (Postfx) {
			
			switch(GameSettings.Instance.PosteffectQuality) {
				
			case QualityPosteffect.QP_None:
				
				Postfx.enabled = false;
				
				break;
				
			case QualityPosteffect.QP_WithoutFlare:
				
				Postfx.enabled = true;
				Postfx.enableFlare = false;
				
				break;
			
			default:
				
				Postfx.enabled = true;
				Postfx.enableFlare = true;
				
				break;
			}
		}
		
		//RAIN
		Transform rain = Camera.main.transform.Find("Rain");
		Transform rainColl = Camera.main.transform.Find("Rain_coll");
		// QR_Simple shows the Rain child, QR_Best shows Rain_coll instead, and any other rain
		// setting hides both.
		if (GameSettings.Instance.RainQuality == QualityRain.QR_Simple) {
			
			if (rain)
			{
				rain.gameObject.SetActive(true);
			}
			
			if (rainColl)
			{
				rainColl.gameObject.SetActive(false);
			}
		}
		else if (GameSettings.Instance.RainQuality == QualityRain.QR_Best) {
			
			if (rain)
			{
				rain.gameObject.SetActive(false);
			}
			
			if (rainColl)
			{
				rainColl.gameObject.SetActive(true);
			}
		}
		else {
			
			if (rain)
			{
				rain.gameObject.SetActive(false);
			}
			
			if (rainColl)
			{
				rainColl.gameObject.SetActive(false);
			}
		}
		
		//SAND STORM
		Transform camEffs = Camera.main.transform.Find("Camera_Effects");
		if (GameSettings.Instance.SandstormQuality == QualitySandStorm.QS_Off) {
			
			if (camEffs)	
				camEffs.gameObject.SetActive(true);
			
		}
		else {
			
			if (camEffs)
				camEffs.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the combo button once the combo is owned and shows the remove-ads button only while
	/// ShowAds is 1. Awake calls it, and ComboPurchaseHandler calls it again after a successful
	/// purchase.
	/// </summary>
	public void UpdatePurchaseUI(){
		comboButton.SetActive (!PlayerProfile.Instance.ComboPurchased);
		removeAdsButton.SetActive (PlayerProfile.Instance.ShowAds == 1);
	}
	
	/// <summary>
	/// Sets the frame rate, quality and music, then builds the whole race world, so Start can run
	/// Play on complete data.
	/// </summary>
	void Awake() {
		
		UpdatePurchaseUI ();

		RALVENIXHelper.LetterboxIFiPhoneX (Camera.main);
		
		
		// Limits rendering to 60 frames per second and stops the screen from dimming during play.
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		SetupQuality();

		currentRaceTrack = GameSettings.Instance.raceTrack;

		soundManager = GameObject.Find("soundmanager").GetComponent<SoundManager>();
		if (soundManager != null)
		{
			soundManager.PlayRandomMusicFromPool();
		}
		StartCoroutine(AddLocalizer());
		// The instance must be set before SetupTerrainAndVehicles and before Start, because the
		// mode builders and later code reach this object through Instance.
		instance = this;
		gameMode = GameSettings.Instance.GameMode;
		// Creates terrain, vehicles and spawn positions. The top-label setup just below reads
		// playerVehicle, which exists only after this call.
		SetupTerrainAndVehicles();
		
		if (gameMode == GameMode.Freeride) {
			TopInfoLabel.transform.parent.gameObject.SetActive(false);
		}
		else if (gameMode == GameMode.Jam) {
			TopInfoLabel.text = "Gates: "+playerVehicle.Score+"/"+GameSettings.Instance.targetScore;
		}
		else if (gameMode == GameMode.ABRace) {
			// Progress is shown as a whole percent clamped to 0 to 100. For example, a
			// DistanceTraveled of 0.437 becomes 44%, and a negative value becomes 0%.
			TopInfoLabel.text = Mathf.Clamp(Mathf.RoundToInt(Mathf.Max(0.0f, playerVehicle.DistanceTraveled) * 100.0f), 0, 100) + "%";
		}
		else if (gameMode == GameMode.Collector) {
			TopInfoLabel.text = "Score: "+playerVehicle.Score+"/"+GameSettings.Instance.targetScore;
		}
		else if (gameMode == GameMode.Race || gameMode == GameMode.Knockout) {
			// The lap number is capped at the total. A player on lap 4 of a 3-lap race, after
			// crossing the line, still reads "Laps: 3/3".
			TopInfoLabel.text = "Laps: "+(playerVehicle.currentLap > GameSettings.Instance.laps ?GameSettings.Instance.laps : playerVehicle.currentLap)+"/"+GameSettings.Instance.laps;
		}
		// One live standings row and one results row per driver. Rows beyond NumberOfDrivers, and
		// all rows in Freeride, are hidden.
		for (int i = 0; i < positionLabels.Length; ++i) {
			positionLabels[i].gameObject.SetActive(i < GameSettings.Instance.NumberOfDrivers && !(gameMode == GameMode.Freeride));
		}
		for (int i = 0; i < resultsPositionLabels.Length; ++i) {
			resultsPositionLabels[i].gameObject.SetActive(i < GameSettings.Instance.NumberOfDrivers && !(gameMode == GameMode.Freeride));
		}
		CountDownPanel.GetComponent<Animator>().SetTrigger("default1");
		PreResultsPanel.gameObject.SetActive(false);
		
		// Restores Time.timeScale in case a previous scene was left with the game paused at 0.
		Time.timeScale = defaultTimeScale;
		Input.multiTouchEnabled = true;
		
		RewardImage2.gameObject.SetActive(false);

		ResultsCareerRewardTextAnimator = ResultsCareerRewardText.gameObject.GetComponent<Animator>();
		
		// Creates one DRPrefab instance under DRParentContainer for this scene.
		Instantiate(DRPrefab, DRParentContainer.transform);
	}
	
	/// <summary>
	/// The order matters: spawn offsets depend on the terrain's player area, and SpawnVehicles
	/// needs both the vehicle list and the spawn list filled.
	/// </summary>
	void SetupTerrainAndVehicles() {
		
		CreateTerrain();
		CreateVehicles();
		SetupSpawnPoints();
		SpawnVehicles();
	}

	/// <summary>
	/// Waits five real seconds, which still pass with timeScale at 0, and then resumes the game.
	/// </summary>
	IEnumerator TestResume(){
		yield return new WaitForSecondsRealtime (5.0f);
		OnResume ();
	}

	/// <summary>
	/// Adds the Localizer component and then yields for one frame.
	/// </summary>
	IEnumerator AddLocalizer(){
		this.gameObject.AddComponent<Localizer>();
		yield return null;
	}
	
	/// <summary>
	/// Play runs first so the mode component and the Starting state exist; StartGA then logs the
	/// level start with the current startSource.
	/// </summary>
	void Start() {
        RALVENIXHelper.LevelLaunchCount++;
		Play();
		StartGA ();
		string[] chapterParts = RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType);

		// Each chapter part gets a trailing underscore before the parts are joined, so the parts
		// "a" and "b" become "a_b_".
		for (int i = 0; i < chapterParts.Length; i++) {
			chapterParts [i] = chapterParts [i] + "_";
		}
		levelStr = string.Concat (chapterParts);
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen", "screen_name", "start_screen");
	}
	
	/// <summary>
	/// videoLoaded becomes true only when the ad callback reports success. restartCoroutine checks
	/// it after each attempt to decide whether to load another video.
	/// </summary>
	void LoadRewardVideo(){
		videoLoaded = false;
		AdvertManager.Instance.LoadRewardVideo(delegate(bool succes) {
            if (succes) {
				videoLoaded = true;
			}
		});
	}

	
	/// <summary>
	/// Returns "st", "nd" and "rd" for exactly 1, 2 and 3; every other number, including 0, 11 and
	/// 21, gets "th".
	/// </summary>
	string PositionPostfix(int pos) {
		string ret = "th";
		
		switch (pos) {
		case 1:
			ret = "st";
			break;
		case 2:
			ret = "nd";
			break;
		case 3:
			ret = "rd";
			break;
		default:
			ret = "th";
			break;
		}
		
		return ret;
	}
	
	 /// <summary>
	 /// Does nothing when no unlock rewards remain; otherwise it shows the next one through
	 /// OnRewardNextButton.
	 /// </summary>
	 public void UpdateRewards() {
		if (rewards.Count == 0) {
			return;
		}
		
		OnRewardNextButton ();
	}
	
    /// <summary>
    /// Ranks all drivers for the current mode, fills the results rows and finds the player's place;
    /// _myPosition stays 0 if the player is not found. It then plays the voice lines, pays coins,
    /// advances unlocks and logs analytics. The Ending branch of Update calls it once per race.
    /// </summary>
    public void UpdateResults() {
		CameraChangedButton.SetActive(false);

        // Sorting Positions first fixes the order in which drivers who have not finished are
        // appended to finished below.
        UpdatePositionsLabel();
        int _myPosition = 0;
		
		
		if (gameMode == GameMode.Race){
			List<KeyValuePair<Driver, float>> _positions = new List<KeyValuePair<Driver, float>>();
			foreach(KeyValuePair<Driver, float> pair in Positions){
				_positions.Add(new KeyValuePair<Driver, float>(pair.Key, pair.Key.time));
			}
			
			for (int i = 0; i < _positions.Count; ++i)
			{
				if(_positions[i].Key.isRacing){
					if (!_positions[i].Key.Equals(playerVehicle))
					{
						float estimatedTime = playerVehicle.time * (1.0f + playerVehicle.DistanceTraveled - 0.0f - _positions[i].Key.DistanceTraveled);
						
						_positions[i].Key.time = estimatedTime;
					}
				}
			}
			
			_positions.Sort(delegate(KeyValuePair<Driver, float> firstPair, KeyValuePair<Driver, float> nextPair) {
				return firstPair.Value.CompareTo(nextPair.Value);
			});
			
			
			// Drivers still racing are appended after the real finishers, in current standings
			// order, so every driver gets a results row.
			if (finished.Count < vehicles.Count) {
				for (int i = 0; i < Positions.Count; ++i)
				{
					if(!finished.Contains(Positions[i].Key)){
						finished.Add(Positions[i].Key);
					}
				}
			}
			
			
			// RacePosition is only a starting value; the loop below replaces it with the player's
			// row index plus one in finished.
			_myPosition = Instance.PlayerVehicle.RacePosition;
			
			
			for (int i = 0; i < finished.Count; ++i) {
				
				// Finish time split into minutes and seconds: 125.5 seconds gives 2 minutes and
				// 5.5 seconds, printed as "02:05.500".
				int minutes = Mathf.FloorToInt(finished[i].time / 60.0f);
				float seconds = Mathf.Clamp( finished[i].time - (minutes*60),0, 60.0f);
				string timeFormat="{0:00}:{1:00.000}";
				string timeText = string.Format(timeFormat, minutes, seconds);
				
				// The fifth argument is 3, 2 and 1 for rows 0, 1 and 2, and 0 for every later row.
				resultsPositionLabels[i].SetValues(finished[i].identifier, timeText,finished[i].carName, (i+1)+".",3-i>0?3-i:0, finished[i].Equals(playerVehicle), GameSettings.Instance.GameType == GameType.Career);
				if (finished[i].Equals(playerVehicle)) {
					
					_myPosition = i+1;
                    if (GameSettings.Instance.NumberOfDrivers > 1)
                    {
                        // Only when more than one driver raced does the player's row increase
                        // RacesWon.
                        PlayerProfile.Instance.RacesWon++;
                    }
				}
			}
			
			// The number of stars shown is 4 minus the position: 3 for first, 2 for second, 1 for
			// third, and none for fourth or lower.
			for (int i = 0; i < ResultsStars.Length; ++i) {
				ResultsStars[i].gameObject.SetActive(i < (4-_myPosition));
			}
			
		} else if(gameMode == GameMode.ABRace){
			// An AB race is ranked exactly like a circuit race; the top label is set to 100%
			// because the race is over.
			TopInfoLabel.text = "100%";
			List<KeyValuePair<Driver, float>> _positions = new List<KeyValuePair<Driver, float>>();
			foreach(KeyValuePair<Driver, float> pair in Positions){
				_positions.Add(new KeyValuePair<Driver, float>(pair.Key, pair.Key.time));
			}
			
			for (int i = 0; i < _positions.Count; ++i)
			{
				
				if(_positions[i].Key.isRacing){
					
					if (!_positions[i].Key.Equals(playerVehicle))
					{
						float estimatedTime = playerVehicle.time * (1.0f + playerVehicle.DistanceTraveled - 0.0f - _positions[i].Key.DistanceTraveled);
						
						_positions[i].Key.time = estimatedTime;
					}
				}
			}
			
			_positions.Sort(delegate(KeyValuePair<Driver, float> firstPair, KeyValuePair<Driver, float> nextPair) {
				return firstPair.Value.CompareTo(nextPair.Value);
			});
			
			
			if (finished.Count < vehicles.Count) {
				for (int i = 0; i < Positions.Count; ++i)
				{
					if(!finished.Contains(Positions[i].Key)){
						finished.Add(Positions[i].Key);
					}
				}
			}
			
			
			_myPosition = Instance.PlayerVehicle.RacePosition;
			
			for (int i = 0; i < finished.Count; ++i) {
				
				
				
				int minutes = Mathf.FloorToInt(finished[i].time / 60.0f);
				float seconds = Mathf.Clamp( finished[i].time - (minutes*60),0, 60.0f);
				string timeFormat="{0:00}:{1:00.000}";
				string timeText = string.Format(timeFormat, minutes, seconds);
				
				resultsPositionLabels[i].SetValues(finished[i].identifier, timeText,finished[i].carName, (i+1)+".",3-i>0?3-i:0, finished[i].Equals(playerVehicle), GameSettings.Instance.GameType == GameType.Career);
				if (finished[i].Equals(playerVehicle)) {
					
					_myPosition = i+1;
                    if (GameSettings.Instance.NumberOfDrivers > 1)
                    {
                        PlayerProfile.Instance.RacesWon++;
                    }
				}
			}
			
			for (int i = 0; i < ResultsStars.Length; ++i) {
				ResultsStars[i].gameObject.SetActive(i < (4-_myPosition));
			}
			
		} else if(gameMode == GameMode.Jam || gameMode == GameMode.Collector) {
			
			// Score modes rank by score, highest first, before ties are broken below.
			List<KeyValuePair<Driver, int>> _positions = new List<KeyValuePair<Driver, int>>();
			
			foreach(Driver v in vehicles) {
				_positions.Add(new KeyValuePair<Driver, int>(v, v.Score));
			}
			
			_positions.Sort(delegate(KeyValuePair<Driver, int> firstPair, KeyValuePair<Driver, int> nextPair) {
				return nextPair.Value.CompareTo(firstPair.Value);
			});
			
			// Ties are broken within each block of equal scores by lastPickupTime, earliest first.
			// For example, with scores 5, 5 and 3 and pickup times 40 and 32 for the two fives,
			// the driver at 32 ranks first. Each pass copies one whole block into sortedPos_temp
			// and moves i to that list's length; a block always holds at least the driver at i, so
			// the loop always advances.
			int tempScore = 0;
			List<KeyValuePair<Driver, int>> sortedPos_sublist = new List<KeyValuePair<Driver, int>>();
			List<KeyValuePair<Driver, int>> sortedPos_temp = new List<KeyValuePair<Driver, int>>();
			
			int i = 0;
			
			while (i < _positions.Count) {
				
				tempScore = _positions[i].Key.Score;
				
				sortedPos_sublist.Clear ();
				
				for (int j = i; j < _positions.Count; j++) {
					if (_positions [j].Key.Score == tempScore) {
						sortedPos_sublist.Add (_positions[j]);
					} else {
						break;
					}
				}
				
				
				if (sortedPos_sublist.Count > 1) {
					
					sortedPos_sublist.Sort(delegate(KeyValuePair<Driver, int> firstPair, KeyValuePair<Driver, int> nextPair) {
						return firstPair.Key.lastPickupTime.CompareTo(nextPair.Key.lastPickupTime);
					});
					
				}
				
				sortedPos_temp.AddRange(sortedPos_sublist);
				
				i = sortedPos_temp.Count;
			}
			
			
			_positions = sortedPos_temp;
			
			
			
			for (int j = 0; j < _positions.Count; ++j) {
				tempScore = _positions[j].Key.Score;
				resultsPositionLabels[j].SetValues(_positions[j].Key.identifier, tempScore.ToString(), _positions[j].Key.carName, (j+1)+".", 3-j>0?3-j:0, _positions[j].Key.Equals(playerVehicle), GameSettings.Instance.GameType == GameType.Career);
				if (_positions[j].Key.Equals(playerVehicle)) {
					if (GameSettings.Instance.NumberOfDrivers > 1) {
						// Gates in Jam, or pins in Collector, are added to the lifetime totals
						// only in races with opponents.
						if(gameMode==GameMode.Jam)
						{
							PlayerProfile.Instance.GatesCollected += tempScore;
						}
						else
							PlayerProfile.Instance.PinsCollected += tempScore;
					}
                    _myPosition = j+1;
				}
			}
			
			Debug.Log("JAMMMMMMMMMMMMM: "+_myPosition);
			
			for (int star = 0; star < ResultsStars.Length; ++star) {
				ResultsStars[star].gameObject.SetActive(star < (4-_myPosition));
			}
			
		} else if (GameSettings.Instance.GameMode == GameMode.Knockout) {
			
			// Knockout rows follow score order; the first row is labelled WINNER and every other
			// row KO.
			_myPosition = Instance.PlayerVehicle.RacePosition;
			
			List<KeyValuePair<Driver, int>> _positions = new List<KeyValuePair<Driver, int>>();
			foreach(Driver v in vehicles) {
				_positions.Add(new KeyValuePair<Driver, int>(v, v.Score));
			}
			
			_positions.Sort(delegate(KeyValuePair<Driver, int> firstPair, KeyValuePair<Driver, int> nextPair) {
				return nextPair.Value.CompareTo(firstPair.Value);
			});
			
			for (int j = 0; j < _positions.Count; ++j) {
				
				string scoreLabel = "KO";
				
				if (j == 0) scoreLabel = "WINNER";
				
				if (_positions[j].Key == PlayerVehicle) {
					_myPosition =j+1;
				}
				
				resultsPositionLabels[j].SetValues(_positions[j].Key.identifier, scoreLabel, _positions[j].Key.carName, (j+1)+".", 3-j>0?3-j:0, _positions[j].Key.Equals(playerVehicle), GameSettings.Instance.GameType == GameType.Career);
				if (_positions[j].Key.Equals(playerVehicle) && GameSettings.Instance.NumberOfDrivers > 1) {
					PlayerProfile.Instance.RacesWon++;
				}
			}
			
			for (int i = 0; i < ResultsStars.Length; ++i) {
				ResultsStars[i].gameObject.SetActive(i < (4-_myPosition));
			}
		}


		// Places 1 to 3 hear Congratulations at 1.5 seconds, then the place call at 3 seconds.
		// Places 4 to 6 hear only the place call, and any other value, including 0, plays nothing.
		switch (_myPosition) {
			case 1:
				Voices.PlayEvent(eVoices.Congratulations, 1.5f);
				Voices.PlayEvent(eVoices.You_Win, 3);
				break;
			case 2:
				Voices.PlayEvent(eVoices.Congratulations, 1.5f);
				Voices.PlayEvent(eVoices.Second, 3);
				break;
			case 3:
				Voices.PlayEvent(eVoices.Congratulations, 1.5f);
				Voices.PlayEvent(eVoices.Third, 3);
				break;
			case 4:
				Voices.PlayEvent(eVoices.Fourth, 3);
				break;
			case 5:
				Voices.PlayEvent(eVoices.Fifth, 3);
				break;
			case 6:
				Voices.PlayEvent(eVoices.Sixth, 3);
				break;
			default:
				break;
		}

		// posi keeps the final position for WinLose, InterimGA, ShowRateUsIfNeeded and the
		// level-end events, which run after this method.
		posi = _myPosition;
        // Position 0 shows the localized loss text and hides the ordinal suffix and place labels.
        // Otherwise the "format." keys run from 1 to 4, and every place above 3 uses "format.4",
        // so fifth place reads "format.4".
        PreResultsPanelStateLabel.text = _myPosition == 0 ? Locale.Get("ig.preresults.state.value.loss") : "" + _myPosition;
		stLabel.text = Locale.Get("format."+ (_myPosition > 3 ? 4 : _myPosition));
		stLabel.gameObject.SetActive (_myPosition != 0);
		placeLabel.gameObject.SetActive (_myPosition != 0);
		PreResultsPanelStateLabel.transform.parent.GetComponent<Image>().enabled = _myPosition != 0;
		
        // HandleCareer runs before HandleQR because both can set nextButton.interactable; for
        // quick races the value set by HandleQR is the one that stays.
        HandleCareer(_myPosition);
        HandleQR(_myPosition);

		ResultsPosition.text = _myPosition.ToString ();
		ResultsPosition3.text = _myPosition.ToString ();
		ResultsPosition2.text = Locale.Get("format."+ (_myPosition > 3 ? 4 : _myPosition));	
		ResultsPosition4.text = Locale.Get("format."+ (_myPosition > 3 ? 4 : _myPosition));
		if (GameSettings.Instance.GameType == GameType.Career)
        {
			// The reward is added to the coin balance at once; a successful rewarded video later
			// adds the same amount again through DoubleReward.
			CareerRewad = GetCareerReward(_myPosition);
			PlayerProfile.Instance.Coins += CareerRewad;
			// HandleCareer has already moved LastPlayedCareerLevel to the following event on a
			// podium finish when one exists, and left it on the current event after a loss. The
			// win branch therefore logs it as it is, while the loss branch adds 1, so that both
			// name the event just played.
			if (_myPosition <= 3)
            {
				RALVENIXAnalyticsHelper.LogEvent("End Level-Career:" + PlayerProfile.Instance.LastPlayedCareerLevel, "Time", Time.timeSinceLevelLoad);
				RALVENIXAnalyticsHelper.LogEvent("Win Level-Career:" + PlayerProfile.Instance.LastPlayedCareerLevel, "Position", _myPosition);
				RALVENIXAnalyticsHelper.LogEvent("Win Level-Career:" + PlayerProfile.Instance.LastPlayedCareerLevel, "Star", Mathf.Clamp(4 - _myPosition, 0, 3).ToString());
				RALVENIXAnalyticsHelper.LogEvent("Win Level-Career:" + PlayerProfile.Instance.LastPlayedCareerLevel, "Closing Coins Balance", PlayerProfile.Instance.Coins.ToString());
				RALVENIXAnalyticsHelper.LogEvent("Win Level-Career:" + PlayerProfile.Instance.LastPlayedCareerLevel, "Car used", (PlayerProfile.Instance.PlayerVehicleIndex + 1).ToString() + ":" + GameSettings.Instance.AllVehicle[PlayerProfile.Instance.PlayerVehicleIndex].Name);
			}
			else
			{
				RALVENIXAnalyticsHelper.LogEvent("End Level-Career:" + (PlayerProfile.Instance.LastPlayedCareerLevel + 1), "Time", Time.timeSinceLevelLoad);
				RALVENIXAnalyticsHelper.LogEvent("Lose Level-Career:" + (PlayerProfile.Instance.LastPlayedCareerLevel + 1), "Closing Coins Balance", PlayerProfile.Instance.Coins.ToString());
			}

			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen", "screen_name", "end_screen");


			// The chapter strings from GetChapterStringFirebase are read at index 1 for the
			// chapter name and at index 3 for the level. Stars are clamped to 0 to 3, so fifth
			// place logs 0 stars.
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("end_level", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "closing_coin_balance", PlayerProfile.Instance.Coins, "end_reason", _myPosition <= 3 ? "win" : "lose", "stars", Mathf.Clamp (4 - _myPosition, 0, 3), "level_time", Time.timeSinceLevelLoad - restartedAt, "car_used", Extensions.FormatForFirebase (GameSettings.Instance.AllVehicle [PlayerProfile.Instance.PlayerVehicleIndex].Name) + "_" + (PlayerProfile.Instance.PlayerVehicleIndex + 1), "ingame_reset_button_tap", resetCount, "coins_earned", CareerRewad);

			// The ftue flag changes from 0 to 1 on the first career finish logged, so this event
			// is sent only once.
			if (RALVENIXDynamicConstants.ftue_end_level_career == 0) {
				RALVENIXDynamicConstants.ftue_end_level_career = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "career");
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", (GameSettings.Instance.currentCareerEvent + 1).ToString ());
			}

            ResultsCareerRewardText.text = CareerRewad.ToString();
			
			// The doubler button appears only when there is a nonzero reward and a rewarded video
			// is ready to play.
			if (CareerRewad > 0 && IronSource.Agent.isRewardedVideoAvailable())
			{
				ResultsCareerRewardDoubler.gameObject.SetActive(true);
			}
			else
			{
				ResultsCareerRewardDoubler.gameObject.SetActive(false);
			}
			
			if (_myPosition <= 3) {
				
				// Achievements are reported only for podium finishes of career events 1, 5, 25, 35
				// and 50, counted from one.
				switch (GameSettings.Instance.currentCareerEvent+1) {
				case 1:
					SocialHelper.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_1", 100.0);
					break;
				case 5 :
					SocialHelper.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_2", 100.0);
					break;
				case 25 :
					SocialHelper.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_3", 100.0);
					break;
				case 35:
					SocialHelper.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_4", 100.0);
					break;
				case 50:
					SocialHelper.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_5", 100.0);
					break;
				default:
					break;
				}
			}
			
		} else if (GameSettings.Instance.GameType  == GameType.QUickRace) {
			
			// Quick-race coins come from the per-league tables, indexed by the current race.
			// Unlike career, the amount is also added to RALVENIXHelper.EarnedCoins.
			CareerRewad = GetQRReward(_myPosition, RALVENIXQuickRaceSelection.LeagueSelected);
			if (CareerRewad > 0 && IronSource.Agent.isRewardedVideoAvailable()) {
				ResultsCareerRewardDoubler.gameObject.SetActive(true);
			}
			else {
				ResultsCareerRewardDoubler.gameObject.SetActive(false);
			}
			PlayerProfile.Instance.Coins += CareerRewad;
            RALVENIXHelper.EarnedCoins += CareerRewad;
			ResultsCareerRewardText.text = CareerRewad.ToString();
			
			string cLeague = string.Empty;
			int cLvl = 0;
			
			// Only the league code chosen in this switch reaches the event names; the level number
			// logged is always currentRace + 1.
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				
				cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
				cLeague = "BL";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				
				cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
				cLeague = "ML";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				
				cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
				cLeague = "PL";
				
				break;
			}

			cLvl = RALVENIXQuickRaceSelection.currentRace + 1;

			RALVENIXAnalyticsHelper.LogEvent("End Level-QuickRace-"+cLeague+":"+cLvl);
			RALVENIXAnalyticsHelper.LogEvent("End Level-QuickRace-"+cLeague+":"+cLvl, "Time", Time.timeSinceLevelLoad);
			if (_myPosition <= 3) {
				RALVENIXAnalyticsHelper.LogEvent("Win Level-QuickRace-"+cLeague+":"+cLvl, "Position", _myPosition);
				RALVENIXAnalyticsHelper.LogEvent("Win Level-QuickRace-"+cLeague+":"+cLvl, "Star", Mathf.Clamp(4-_myPosition, 0, 3).ToString());
				RALVENIXAnalyticsHelper.LogEvent("Win Level-QuickRace-"+cLeague+":"+cLvl, "Coins Earned", CareerRewad.ToString());
				RALVENIXAnalyticsHelper.LogEvent("Win Level-QuickRace-"+cLeague+":"+cLvl, "Closing Coins Balance", PlayerProfile.Instance.Coins.ToString());
				RALVENIXAnalyticsHelper.LogEvent("Win Level-QuickRace-"+cLeague+":"+cLvl, "Car used", (PlayerProfile.Instance.PlayerVehicleIndex+1).ToString()+":"+GameSettings.Instance.AllVehicle[PlayerProfile.Instance.PlayerVehicleIndex].Name);
			} else {
				RALVENIXAnalyticsHelper.LogEvent("Lose Level-QuickRace-"+cLeague+":"+cLvl, "Closing Coins Balance", PlayerProfile.Instance.Coins.ToString());
			}


			RALVENIXAnalyticsHelper.LogFirebaseEvent ("end_level", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "closing_coin_balance", PlayerProfile.Instance.Coins, "end_reason", _myPosition <= 3 ? "win" : "lose", "stars", Mathf.Clamp (4 - _myPosition, 0, 3), "level_time", Time.timeSinceLevelLoad - restartedAt, "car_used", Extensions.FormatForFirebase (GameSettings.Instance.AllVehicle [PlayerProfile.Instance.PlayerVehicleIndex].Name) + "_" + (PlayerProfile.Instance.PlayerVehicleIndex + 1), "ingame_reset_button_tap", resetCount, "coins_earned", CareerRewad);
			CheckFTUEQuickRace ();
		}

		RALVENIXAnalyticsHelper.LogEvent("Total Coins Earned", "Level", CareerRewad.ToString());
		RALVENIXAnalyticsHelper.LogEvent("Coins Earned levelWise", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.GameType)+":Coins Earned", CareerRewad.ToString());
		
		// The shield is tinted gold, silver or bronze for places 1 to 3, and made fully
		// transparent for any other place.
		switch (_myPosition) {
			case 1:
				ResultsShield.color = new Color(1.0f, 0.89411765f, 0.0f, 1.0f); //GOLD
				ResultsShield2.color = new Color(1.0f, 0.89411765f, 0.0f, 1.0f); //GOLD
				break;
			case 2:
				ResultsShield.color = new Color(0.8039216f, 0.8039216f, 0.8039216f, 1.0f); //SILVER
				ResultsShield2.color = new Color(0.8039216f, 0.8039216f, 0.8039216f, 1.0f); //SILVER
				break;
			case 3:
				ResultsShield.color = new Color(0.9019608f, 0.61960787f, 0.18431373f, 1.0f); //BRONZE COLOR
				ResultsShield2.color = new Color(0.9019608f, 0.61960787f, 0.18431373f, 1.0f); //BRONZE COLOR
				break;
			default:
				ResultsShield.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				ResultsShield2.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				break;
		}

		
		UpdateEntryFee();

		Dictionary<string, string> finishEventParams = new Dictionary<string, string> ();
		string FBEventString;
		if (GameSettings.Instance.GameType == GameType.Career)
		{
			FBEventString = "Finish Career Event";
			finishEventParams.Add ("Career Event", CurrentCareerEvent._EventName);
		} else {
			FBEventString = "Finish Quick Race";
		}
		finishEventParams.Add ("GameMode", gameMode.ToString ());
		finishEventParams.Add ("Player Car", GameSettings.Instance.PlayerVehicle.Name);
		finishEventParams.Add ("pos", _myPosition.ToString());

		// The reward row's layout group is switched off now and switched back on 0.25 seconds
		// later through EnableHLG.
		HorizontalLayoutGroup hlg = ResultsCareerRewardText.transform.parent.GetComponent<HorizontalLayoutGroup> ();
		if (hlg != null) {
			hlg.enabled = false;
			Invoke ("EnableHLG", 0.25f);
		}
	}

	/// <summary>
	/// Sends each first-finish event once, by Freeride map name or by quick-race league, switching
	/// its flag from 0 to 1. Map names not listed here log nothing.
	/// </summary>
	void CheckFTUEQuickRace () {
		if (GameSettings.Instance.GameMode == GameMode.Freeride) {
			if (GameSettings.Instance.mapPath == "GreenFields") {
				//FD_GREENFIELDS
				if (RALVENIXDynamicConstants.ftue_end_level_fd_greenfields == 0) {
					RALVENIXDynamicConstants.ftue_end_level_fd_greenfields = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "fd_greenfields");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", "fd_greenfields");
				}
			} else if (GameSettings.Instance.mapPath == "Hawaii") {
				//FD_HAWAII
				if (RALVENIXDynamicConstants.ftue_end_level_fd_hawaii == 0) {
					RALVENIXDynamicConstants.ftue_end_level_fd_hawaii = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "fd_hawaii");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", "fd_hawaii");
				}
			} else if (GameSettings.Instance.mapPath == "SandDunes") {
				//FD_SANDSTORM
				if (RALVENIXDynamicConstants.ftue_end_level_fd_sanddunes == 0) {
					RALVENIXDynamicConstants.ftue_end_level_fd_sanddunes = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "fd_sanddunes");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", "fd_sanddunes");
				}
			} else if (GameSettings.Instance.mapPath == "RedRock3") {
				//FD_REDROCKS
				if (RALVENIXDynamicConstants.ftue_end_level_fd_redrocks == 0) {
					RALVENIXDynamicConstants.ftue_end_level_fd_redrocks = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "fd_redrocks");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", "fd_redrocks");
				}
			}
		} else {
			//QR_BL
			if (RALVENIXQuickRaceSelection.LeagueSelected == RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague) {
				if (RALVENIXDynamicConstants.ftue_end_level_qr_bl == 0) {
					RALVENIXDynamicConstants.ftue_end_level_qr_bl = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "qr_bl");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
				}
			} else if (RALVENIXQuickRaceSelection.LeagueSelected == RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague) {
				//QR_ML
				if (RALVENIXDynamicConstants.ftue_end_level_qr_ml == 0) {
					RALVENIXDynamicConstants.ftue_end_level_qr_ml = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "qr_ml");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
				}
			} else {
				//QR_PL
				if (RALVENIXDynamicConstants.ftue_end_level_qr_pl == 0) {
					RALVENIXDynamicConstants.ftue_end_level_qr_pl = 1;
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_name", "qr_pl");
					RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_end_level", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
				}
			}
		}
	}

	/// <summary>
	/// Saves quick-race progress and decides whether Next is usable. A podium finish (positions 1
	/// to 3) always enables it, while a worse finish enables it only when a later race in the
	/// league is already unlocked.
	/// </summary>
	void HandleQR(int pos) {
		bool proceedToNext = false;
		if (GameSettings.Instance.GameType == GameType.QUickRace && pos < 4) {
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				// A new stage unlocks only when the race just won is the furthest unlocked one,
				// and is neither the last entry of the reward table nor the last race of the list.
				// For example, BLStageUnlocked 2, currentRace 2 and a podium finish give 3, while
				// replaying race 0 changes nothing.
				if (RALVENIXQuickRaceSelection.currentRace == RALVENIXQuickRaceSelection.BLStageUnlocked) 
				{
					if (RALVENIXQuickRaceSelection.currentRace != RALVENIXDynamicConstants.QRBLRewardCoins1stPlace.Length - 1) {
						if (RALVENIXQuickRaceSelection.currentRace != RALVENIXQuickRaceSelection.BeginnerLeagueRaces_ST.Length - 1) {
							RALVENIXQuickRaceSelection.BLStageUnlocked = Mathf.Max (RALVENIXQuickRaceSelection.BLStageUnlocked, RALVENIXQuickRaceSelection.currentRace + 1);
						}
					}
				}
				// A podium on the last beginner race unlocks the medium league; the medium case
				// below unlocks the pro league the same way.
				if (RALVENIXQuickRaceSelection.currentRace == RALVENIXQuickRaceSelection.BeginnerLeagueRaces_ST.Length - 1) {
					RALVENIXHelper.IsQRMLUnlocked = true;
				}
				proceedToNext = true;

				break;
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				if (RALVENIXQuickRaceSelection.currentRace == RALVENIXQuickRaceSelection.MLStageUnlocked) 
				{
					if (RALVENIXQuickRaceSelection.currentRace != RALVENIXDynamicConstants.QRMLRewardCoins1stPlace.Length - 1) {
						if (RALVENIXQuickRaceSelection.currentRace != RALVENIXQuickRaceSelection.MediumLeagueRaces_ST.Length - 1) {
							RALVENIXQuickRaceSelection.MLStageUnlocked = Mathf.Max (RALVENIXQuickRaceSelection.MLStageUnlocked, RALVENIXQuickRaceSelection.currentRace + 1);
						}
					}
				}
				if (RALVENIXQuickRaceSelection.currentRace == RALVENIXQuickRaceSelection.MediumLeagueRaces_ST.Length - 1) {
					RALVENIXHelper.IsQRPLUnlocked = true;
				}
				proceedToNext = true;
				break;
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				if (RALVENIXQuickRaceSelection.currentRace == RALVENIXQuickRaceSelection.PLStageUnlocked) 
				{
					if (RALVENIXQuickRaceSelection.currentRace != RALVENIXDynamicConstants.QRPLRewardCoins1stPlace.Length - 1) {
						if (RALVENIXQuickRaceSelection.currentRace != RALVENIXQuickRaceSelection.ProLeagueRaces_ST.Length - 1) {
							RALVENIXQuickRaceSelection.PLStageUnlocked = Mathf.Max (RALVENIXQuickRaceSelection.PLStageUnlocked, RALVENIXQuickRaceSelection.currentRace + 1);
						}
					}
				}
				proceedToNext = true;
				break;
			}
			// The stars stored are 4 minus the position, so first place stores 3 and third place
			// stores 1.
			PlayerProfile.Instance.SetStarForQR (RALVENIXQuickRaceSelection.LeagueSelected, RALVENIXQuickRaceSelection.currentRace, 4 - pos);
			PlayerProfile.Instance.Save ();
		}


		if (GameSettings.Instance.GameType == GameType.QUickRace && pos >= 4) {
			int unlockState = 0;
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				unlockState = RALVENIXQuickRaceSelection.BLStageUnlocked;
				break;
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				unlockState = RALVENIXQuickRaceSelection.MLStageUnlocked;
				break;
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				unlockState = RALVENIXQuickRaceSelection.PLStageUnlocked;
				break;
			} 

			// After a finish below the podium, Next stays usable only for replays of earlier
			// races: currentRace 1 with unlockState 3 enables it, while currentRace 3 with
			// unlockState 3 disables it.
			proceedToNext = RALVENIXQuickRaceSelection.currentRace < unlockState;
		}

		if (GameSettings.Instance.GameType == GameType.QUickRace) {
			nextButton.interactable = proceedToNext;
		}

		// Positions up to 3 read LEVEL CLEARED; higher positions read LEVEL FAILED.
		levelClearedText.text = "LEVEL " + (pos <= 3 ? "CLEARED" : "FAILED");

	}

	/// <summary>
	/// Looks up the coin table for the place in the current career event; any place other than 1, 2
	/// or 3 earns 0. currentCareerEvent must be a valid index into each table.
	/// </summary>
	int GetCareerReward (int pos) {
		switch (pos) {
		case 1:
			return RALVENIXDynamicConstants.CareerRewardCoins1stPlace [GameSettings.Instance.currentCareerEvent];
		case 2:
			return RALVENIXDynamicConstants.CareerRewardCoins2ndPlace [GameSettings.Instance.currentCareerEvent];
		case 3:
			return RALVENIXDynamicConstants.CareerRewardCoins3rdPlace [GameSettings.Instance.currentCareerEvent];
		default:
			return 0;
		}
	}

	/// <summary>
	/// The same lookup for each quick-race league, indexed by currentRace. Places outside 1 to 3
	/// fall through the inner switch and reach the final return of 0.
	/// </summary>
	int GetQRReward(int pos, RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague leagueSelected) {
		switch (leagueSelected) {
		case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
			switch (pos) {
			case 1:
				return RALVENIXDynamicConstants.QRBLRewardCoins1stPlace [RALVENIXQuickRaceSelection.currentRace];
			case 2:
				return RALVENIXDynamicConstants.QRBLRewardCoins2ndPlace [RALVENIXQuickRaceSelection.currentRace];
			case 3:
				return RALVENIXDynamicConstants.QRBLRewardCoins3rdPlace [RALVENIXQuickRaceSelection.currentRace];
			}
			break;
		case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
			switch (pos) {
			case 1:
				return RALVENIXDynamicConstants.QRMLRewardCoins1stPlace [RALVENIXQuickRaceSelection.currentRace];
			case 2:
				return RALVENIXDynamicConstants.QRMLRewardCoins2ndPlace [RALVENIXQuickRaceSelection.currentRace];
			case 3:
				return RALVENIXDynamicConstants.QRMLRewardCoins3rdPlace [RALVENIXQuickRaceSelection.currentRace];
			}
			break;
		case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
			switch (pos) {
			case 1:
				return RALVENIXDynamicConstants.QRPLRewardCoins1stPlace [RALVENIXQuickRaceSelection.currentRace];
			case 2:
				return RALVENIXDynamicConstants.QRPLRewardCoins2ndPlace [RALVENIXQuickRaceSelection.currentRace];
			case 3:
				return RALVENIXDynamicConstants.QRPLRewardCoins3rdPlace [RALVENIXQuickRaceSelection.currentRace];
			}
			break;
		}

		return 0;
	}

	/// <summary>
	/// Switches the reward row's layout back on and widens its spacing by a tenth on every call; a
	/// spacing of 20 becomes 22.
	/// </summary>
	void EnableHLG() {
		HorizontalLayoutGroup hlg = ResultsCareerRewardText.transform.parent.GetComponent<HorizontalLayoutGroup> ();
		if (hlg != null) {
			hlg.enabled = true;
			hlg.spacing += hlg.spacing * 0.1f;
			Debug.LogWarning ("HLG Spacing fixed");
		}
	}
	
	void UpdateEntryFee() {

	}
	
    /// <summary>
    /// On a podium career finish, stores 4 minus the position as the event's reward level, collects
    /// the unlock rewards for OnRewardNextButton, and advances the unlocked stage and next level.
    /// It runs for every game type, so the Save and the Next button update also happen in quick
    /// races, before HandleQR.
    /// </summary>
    public void HandleCareer(int myPosition)
    {
        if (GameSettings.Instance.GameType == GameType.Career && myPosition < 4)
        {
            PlayerProfile.Instance.SetRewardForCareerEvent(GameSettings.Instance.currentCareerEvent, 4 - myPosition);
            rewards = PlayerProfile.Instance.UnlockItemsForCareerEvent(GameSettings.Instance.currentCareerEvent);

            // The unlocked stage advances only when the event just played is the furthest unlocked
            // one and is not the last event; replaying an earlier event leaves it unchanged.
            if (GameSettings.Instance.currentCareerEvent == PlayerProfile.Instance.CareerStageUnlocked && GameSettings.Instance.currentCareerEvent + 1 != CareerSettings.Instance.Career.Length)
            {
                PlayerProfile.Instance.CareerStageUnlocked = Mathf.Max(GameSettings.Instance.currentCareerEvent + 1, PlayerProfile.Instance.CareerStageUnlocked);
            }

            if (GameSettings.Instance.currentCareerEvent + 1 != CareerSettings.Instance.Career.Length)
            {
                PlayerProfile.Instance.LastPlayedCareerLevel = GameSettings.Instance.currentCareerEvent + 1;
            }
            waslast = GameSettings.Instance.currentCareerEvent + 1 == CareerSettings.Instance.Career.Length;

        }
        else if (GameSettings.Instance.GameType == GameType.Career)
        {
            // After a loss the player's next career level stays on the same event.
            PlayerProfile.Instance.LastPlayedCareerLevel = GameSettings.Instance.currentCareerEvent;
        }

        PlayerProfile.Instance.Save();
        // Next is enabled if a later stage is now unlocked, or the last event was won (Next leads to the credits).
        nextButton.interactable = GameSettings.Instance.currentCareerEvent < PlayerProfile.Instance.CareerStageUnlocked || waslast;
    }

	void OnDiable() {
	}
	
	/// <summary>
	/// Runs one step of the race state machine each frame. Starting runs the countdown, Racing
	/// updates distance and standings, Ending builds the results and moves to Ended, and Ended
	/// hides the race HUD once.
	/// </summary>
	void Update () {
		
		switch(gameState) {            
			
			//setup
			case GameState.Starting:
				// Zeroing the reward every Starting frame means the doubler can never reuse the
				// amount from an earlier attempt.
				CareerRewad=0;
                if (DistanceLabel.enabled)
                {
                    DistanceLabel.enabled = false;
                }

                RefreshCountDown();
                UpdatePositionsLabel();
                gameendedonce = false;
            break;
            //gameplay
            case GameState.Racing:
			// The resume paths set Racing directly; this call keeps the countdown running while
			// countDown has not yet gone below zero.
			if (countDown >= 0.0f) {
				RefreshCountDown();
			}

            if (!DistanceLabel.enabled)
            {
                DistanceLabel.enabled = true;
            }
            DistanceLabel.text = PlayerProfile.Instance.GetDistance(Distance);
            UpdatePositionsLabel();
				
			break;
			//end of race
			case GameState.Ending:
			// GameOver sets Ending. This branch runs for a single frame, because it moves straight
			// to Ended after starting ShowResults.
			GameStateChanged();
			UpdateResults();
			
			Rescue.gameObject.SetActive(false);
			StartCoroutine(ShowResults());
			
			gameState = GameState.Ended;
			
			break;
			
			case GameState.Ended:
			
			if (!gameendedonce) {
				
				PreResultsPanel.gameObject.SetActive(true);
				CompassPanel.gameObject.SetActive(false);
				WorldArrow.SetActive(false);
				TopInfoLabel.transform.parent.gameObject.SetActive(false);
				playerSpeedPanel.SetActive(false);
				gameendedonce = true;
			}
			
			break;
		}
		
		// Escape pauses a race or resumes a paused one, unless a popup has set G2WDR.ignoreEscape.
		if (!G2WDR.ignoreEscape) {
			if (gameState == GameState.Paused && Input.GetKeyUp (KeyCode.Escape)) {
				OnResume ();
			} else if (gameState == GameState.Racing && Input.GetKeyUp (KeyCode.Escape)) {
				OnPause (true);
			}
		}
		
		// The compass, map wrap and speed label stop updating once the race is ending, over or
		// paused.
		if(gameState == GameState.Ended || gameState == GameState.Ending || gameState == GameState.Paused) {
					
			return;
		}
				
		if (playerVehicle.Target != null && WorldArrow != null) {

			Distance = Vector3.Distance(playerVehicle.Target.position, playerVehicle.transform.position);

			float Angle = Vector3.Angle(playerVehicle.transform.position, playerVehicle.Target.position);
			
			

			// The world arrow aims at the target at its own height minus 0.5. Its pitch is then
			// fixed at -2 degrees and its roll removed, so only its yaw follows the target.
			WorldArrow.transform.LookAt(new Vector3(playerVehicle.Target.position.x, WorldArrow.transform.position.y - 0.5f, playerVehicle.Target.position.z));
			WorldArrow.transform.localRotation = Quaternion.Euler(-2.0f, WorldArrow.transform.localRotation.eulerAngles.y, 0.0f);
			
			float arrowYaw = WorldArrow.transform.localRotation.eulerAngles.y;
			
			Vector3 sideUp = Vector3.up;
			
			CompassTargetIndicator.sprite = CompasstargetSprite;
			CompassTargetIndicator.transform.rotation = Quaternion.identity;
			
			// A yaw of 0 to 50 or 310 to 360 shows the plain target sprite. Anything further to
			// the side is pinned at 50 or 310 and shows the arrow sprite: a yaw of 120 becomes 50,
			// and a yaw of 200 becomes 310 with the indicator's up vector flipped.
			if (arrowYaw < 180) {
				if (arrowYaw > 50) {
					arrowYaw = 50;
					CompassTargetIndicator.sprite = CompasstargetSpriteArrow;
				}
			} else {
				if (arrowYaw < 310) {
					arrowYaw = 310;
					CompassTargetIndicator.sprite = CompasstargetSpriteArrow;
					sideUp = Vector3.down;
				}
			}
			
			GUIArrow.transform.localRotation = Quaternion.Euler(0f, arrowYaw, 0f);
			// The compass card turns by the negative of the camera's yaw, so world directions stay
			// fixed on the card as the camera turns.
			Compass.transform.rotation = Quaternion.Euler(0f, -Camera.main.transform.rotation.eulerAngles.y, 0f);
			
			GUIArrowTarget.transform.LookAt(RTCam.transform, sideUp);

			
		}		

		// The map wraps around: a coordinate beyond half the terrain size moves by one full size
		// to the other side. With a terrain width of 1000, an x of 520 becomes -480; the terrain's
		// second size component is used for z.
		if (playerVehicle != null) {
			Vector2 terrainSize = terrainManager.TerrainSize;
			float mapHalfX = terrainSize.x * 0.5f;
			float mapHalfY = terrainSize.y * 0.5f;
			
			float x = playerVehicle.transform.position.x;
			if (x > mapHalfX) x -= terrainSize.x;
			if (x < -mapHalfX) x += terrainSize.x;
			
			float z = playerVehicle.transform.position.z;
			if (z > mapHalfY) z -= terrainSize.y;
			if (z < -mapHalfY) z += terrainSize.y;
			
			// The transform is written only when a coordinate actually wrapped.
			if (playerVehicle.transform.position.x != x || playerVehicle.transform.position.z != z) {
				playerVehicle.transform.position = new Vector3(x, playerVehicle.transform.position.y, z);
			}
			
			// The speed label is the magnitude of the Rigidbody velocity, formatted by
			// PlayerProfile.GetSpeed.
			playerSpeed.text = PlayerProfile.Instance.GetSpeed(playerVehicle.GetComponent<Rigidbody>().velocity.magnitude);
		}
		
	}

	/// <summary>
	/// Sends the first-start event for career, for each Freeride map or for each quick-race league
	/// once, switching its flag from 0 to 1. StartGA carries the same checks.
	/// </summary>
	void CheckFTUEStartRaceEvents () {
		//START RACE EVENT
		if (GameSettings.Instance.GameType == GameType.Career) {
			//START CAREER EVENT
			if (RALVENIXDynamicConstants.ftue_start_level_career == 0) {
				RALVENIXDynamicConstants.ftue_start_level_career = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "career", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
			}
		} else if (GameSettings.Instance.GameType == GameType.QUickRace) {
			if (GameSettings.Instance.GameMode == GameMode.Freeride) {
				if (GameSettings.Instance.mapPath == "GreenFields") {
					//FD_GREENFIELDS
					if (RALVENIXDynamicConstants.ftue_start_level_fd_greenfields == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_greenfields = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_greenfields", "chapter_played", "fd_greenfields");
					}
				} else if (GameSettings.Instance.mapPath == "Hawaii") {
					//FD_HAWAII
					if (RALVENIXDynamicConstants.ftue_start_level_fd_hawaii == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_hawaii = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_hawaii", "chapter_played", "fd_hawaii");
					}
				} else if (GameSettings.Instance.mapPath == "SandDunes") {
					//FD_SANDSTORM
					if (RALVENIXDynamicConstants.ftue_start_level_fd_sanddunes == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_sanddunes = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_sanddunes", "chapter_played", "fd_sanddunes");
					}
				} else if (GameSettings.Instance.mapPath == "RedRock3") {
					//FD_REDROCKS
					if (RALVENIXDynamicConstants.ftue_start_level_fd_redrocks == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_redrocks = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_redrocks", "chapter_played", "fd_redrocks");
					}
				}
			} else {
				//QR_BL
				if (RALVENIXQuickRaceSelection.LeagueSelected == RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague) {
					if (RALVENIXDynamicConstants.ftue_start_level_qr_bl == 0) {
						RALVENIXDynamicConstants.ftue_start_level_qr_bl = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "qr_bl", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
					}
				} else if (RALVENIXQuickRaceSelection.LeagueSelected == RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague) {
					//QR_ML
					if (RALVENIXDynamicConstants.ftue_start_level_qr_ml == 0) {
						RALVENIXDynamicConstants.ftue_start_level_qr_ml = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "qr_ml", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
					}
				} else {
					//QR_PL
					if (RALVENIXDynamicConstants.ftue_start_level_qr_pl == 0) {
						RALVENIXDynamicConstants.ftue_start_level_qr_pl = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "qr_pl", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
					}
				}
			}
		}
	}

	/// <summary>
	/// Count of podium finishes, kept in PlayerPrefs so it survives restarts of the app.
	/// </summary>
	int _WinCount {
		get {
			return PlayerPrefs.GetInt ("RALVENIX_3StarWinCount", 0);
		}
		set {
			PlayerPrefs.SetInt ("RALVENIX_3StarWinCount", value);
		}
	}

	/// <summary>
	/// Number of repeat review prompts shown, kept in PlayerPrefs. RateDislike sets it to 999, so
	/// the check for fewer than 2 never passes again.
	/// </summary>
	int ReviewAskedCount {
		get {
			return PlayerPrefs.GetInt ("RALVENIX_ReviewAskedCount", 0);
		}
		set {
			PlayerPrefs.SetInt ("RALVENIX_ReviewAskedCount", value);
		}
	}

	/// <summary>
	/// The first prompt appears on the finish that brings the podium count to exactly 3, while no
	/// ask time is stored yet. After that, podium finishes may prompt again at most twice, each at
	/// least one full day after the previous ask.
	/// </summary>
	void ShowRateUsIfNeeded () {
		if (posi < 4) {
			_WinCount++;
		}

		if (!PlayerPrefs.HasKey ("RALVENIX_REVIEW_ASKED_AT") && _WinCount == 3) {
			G2WDR.ignoreEscape = true;
			rateUsPopup.SetActive (true);

			RALVENIXAnalyticsHelper.LogEvent ("Rate popup - Shown");
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("rate_us", "popup", "shown");

            // The ask time is stored as DateTime ticks in a string, and long.Parse below reads it
            // back.
            PlayerPrefs.SetString("RALVENIX_REVIEW_ASKED_AT", System.DateTime.Now.Ticks.ToString());
        }
        else if (PlayerPrefs.HasKey ("RALVENIX_REVIEW_ASKED_AT") && posi < 4 && ReviewAskedCount < 2) {
			DateTime LastAsked = new DateTime (long.Parse (PlayerPrefs.GetString ("RALVENIX_REVIEW_ASKED_AT")));
			DateTime Now = DateTime.Now;
            // TimeSpan.Days counts whole days, so 23 hours since the last ask gives 0 and no
            // prompt.
            if (Now.Subtract(LastAsked).Days >= 1)
            {
				ReviewAskedCount++;
				G2WDR.ignoreEscape = true;
				rateUsPopup.SetActive (true);
				RALVENIXAnalyticsHelper.LogEvent ("Rate popup - Shown");
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("rate_us", "popup", "shown");

				PlayerPrefs.SetString("RALVENIX_REVIEW_ASKED_AT", System.DateTime.Now.Ticks.ToString());

				Debug.Log(String.Format("Last asked on {0}, now its {1}. Have asked {2} times. - ASK FOR REVIEW", LastAsked, Now, ReviewAskedCount));
			} else {
				Debug.Log("Not more than 24 hours to ASK FOR REVIEW");
			}
		}
	}
	
	/// <summary>
	/// Logs that the interim screen was shown for the finished level, with win or lose taken from
	/// posi. Quick races are named by league code and by currentRace + 1.
	/// </summary>
	void InterimGA () {
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("interim_and_win_screen", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "end_reason", posi <= 3 ? "win" : "lose");
		if (GameSettings.Instance.GameType == GameType.Career) {
			RALVENIXAnalyticsHelper.LogEvent ("Interim Screen Shown-" + GameSettings.Instance.GameType + ":" + (GameSettings.Instance.currentCareerEvent + 1));
		} else {
			string cLeague = string.Empty;
			int cLvl = 0;
			
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				
				cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
				cLeague = "BL";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				
				cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
				cLeague = "ML";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				
				cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
				cLeague = "PL";
				
				break;
			} 

			cLvl = RALVENIXQuickRaceSelection.currentRace + 1;
			RALVENIXAnalyticsHelper.LogEvent("Interim Screen Shown-"+GameSettings.Instance.GameType+"-"+cLeague+":"+cLvl);
		}
	}

	/// <summary>
	/// Lets Escape work again, logs the choice, opens the store listing through
	/// Application.OpenURL, and hides the popup after half a second of real time, which still
	/// passes when timeScale is 0.
	/// </summary>
	public void RateNow () {
		G2WDR.ignoreEscape = false;
		RALVENIXAnalyticsHelper.LogEvent ("Rate popup - Rate Now");
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("rate_us", "action", "rate_now");
		Application.OpenURL ("market://details?id=com.ralnovan.racinghillcarchallenge");
		StartCoroutine (HideRateus ());
	}

	IEnumerator HideRateus () {
		yield return new WaitForSecondsRealtime (0.5f);
		rateUsPopup.SetActive (false);
	}

	/// <summary>
	/// Closes the popup and lets Escape work again without changing any prompt counter, so later
	/// finishes may prompt again.
	/// </summary>
	public void RateLater () {
		G2WDR.ignoreEscape = false;
		rateUsPopup.SetActive (false);
		RALVENIXAnalyticsHelper.LogEvent ("Rate popup - Later");
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("rate_us", "action", "close");
	}

	/// <summary>
	/// Closes the popup, blocks every later repeat prompt and opens feedback. With no network,
	/// OnFeedbackButton shows nothing because fromRateUs is true.
	/// </summary>
	public void RateDislike () {
		G2WDR.ignoreEscape = false;
		rateUsPopup.SetActive (false);
		ReviewAskedCount = 999;
		OnFeedbackButton (true);
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("rate_us", "action", "feedback");
	}

	/// <summary>
	/// Started from the Ending branch. It waits 3 scaled seconds while the pre-results panel is
	/// shown, then parks the main camera at the origin, shows the results panel and runs the
	/// interim analytics and the rate prompt.
	/// </summary>
	IEnumerator ShowResults() {
		
		yield return new WaitForSeconds(3);
		PreResultsPanel.gameObject.SetActive(false);
		
		RALVENIXAdHelper.ShowBanner ();
		
		carCamera.enabled = false;
		Camera.main.transform.position = Vector3.zero;
		Camera.main.transform.rotation = Quaternion.identity;
		
		ResultsPanel.gameObject.SetActive(true);

        // WinLose supplies a leading space, giving "Interim Win" or "Interim Lose" as the source
        // of the next start.
        startSource = "Interim" + WinLose ();
        InterimGA ();
        ShowRateUsIfNeeded ();

        if (Instance.PlayerVehicle.RacePosition <= 3) {
			RALVENIXHelper.WinCount = 1 + RALVENIXHelper.WinCount;
		}



		RALVENIXAdHelper.ShowBanner ();
	}
	
	/// <summary>
	/// Called each frame while Starting. With countDown starting at 4: at 3.9 the band up to 4
	/// plays Three and records 3; at 2.9 the band up to 3 sees 3, not 2, and plays Two; the band up
	/// to 2 plays One in the same way; below 1 it plays Go and fades the panel; at 0 or below it
	/// shows the race HUD and switches to Racing.
	/// </summary>
	void RefreshCountDown() {
		
		countDown -= Time.deltaTime;

		Rescue.gameObject.SetActive(false);
		CameraChangedButton.SetActive(false);
		CompassPanel.gameObject.SetActive(false);
		WorldArrow.SetActive(false);
		
		CountDownPanel.gameObject.SetActive(true);
		
		string count = CountDownLabel.text;
		
		if (CountDownLabel.text != count)
			CountDownLabel.GetComponent<Animator>().Play("Change", -1, 0);
		
		
		// At zero the countdown panel closes, the HUD controls appear, and the state change tells
		// the mode components that the race is running.
		if (countDown <= 0.0f) {
			CountDownPanel.gameObject.SetActive(false);
			
			Rescue.gameObject.SetActive(true);
			CompassPanel.gameObject.SetActive(!(GameMode.Freeride == gameMode));
			WorldArrow.SetActive(!(GameMode.Freeride == gameMode));
			CameraChangedButton.SetActive(true);
			
			PauseButton.gameObject.SetActive(true);
			
			gameState = GameState.Racing;
			GameStateChanged();
		} 
		else if (countDown <= 1.0f) {

            if (countdownlastnumber != 0)
            {
                Voices.PlayEvent(eVoices.Go, 0);
            }
            countdownlastnumber = Mathf.FloorToInt(countDown);

            CountDownPanel.GetComponent<Animator>().SetTrigger("fadeoutstart");
			
			PositionsLabel.gameObject.SetActive(false);
			TopInfoLabel.transform.parent.gameObject.SetActive(!(GameMode.Freeride == gameMode));
			playerSpeedPanel.SetActive(true);
		}
		else if (countDown <= 2.0f) {

            if (countdownlastnumber != 1)
            {
                Voices.PlayEvent(eVoices.One, 0);
            }
            countdownlastnumber = Mathf.FloorToInt(countDown);


        }
		else if (countDown <= 3.0f) {

            if (countdownlastnumber != 2)
            {
                Voices.PlayEvent(eVoices.Two, 0);
            }
            countdownlastnumber = Mathf.FloorToInt(countDown);

        }
		else if (countDown <= 4.0f) {

            if (countdownlastnumber != 3)
            {
                Voices.PlayEvent(eVoices.Three, 0);
            }
            countdownlastnumber = Mathf.FloorToInt(countDown);

        }
		
		// Above 1 second the label shows the whole seconds left, so 3.9 shows "3"; from 1 second
		// down it shows "GO!".
		CountDownLabel.text = (countDown > 1.0 ? Mathf.FloorToInt(countDown).ToString() : "GO!");
		
		
	}
	/// <summary>
	/// Static flag that tells the feedback panel whether it was opened from the rate popup.
	/// </summary>
	public static bool isFeedbackFromRateUs;
	
	/// <summary>
	/// Respawns the vehicles and puts the race back into Starting; RestartGame calls it. On the
	/// resume-from-loading path it skips StartGA, then clears isFromLoading.
	/// </summary>
	void StartGame() {
		
		if (!isFromLoading)
		{
			StartGA();
		}
		CountDownPanel.GetComponent<Animator>().SetTrigger("default1");
		SpawnVehicles();
		
		gameState = GameState.Starting;
		GameStateChanged();
		
		PositionsLabel.gameObject.SetActive(false);
		
        timeSinceStart = 0;
		
		if (TopInfoLabel != null) {

			if (gameMode == GameMode.Freeride) {
				TopInfoLabel.transform.parent.gameObject.SetActive(false);
			}
			else if (gameMode == GameMode.ABRace) {
				TopInfoLabel.text = Mathf.RoundToInt(Mathf.Max(0.0f, playerVehicle.DistanceTraveled) * 100.0f) + "%";
			}
			else if (gameMode == GameMode.Jam) {
				TopInfoLabel.text = "Gates: "+playerVehicle.Score+"/"+GameSettings.Instance.targetScore;
			}
			else if (gameMode == GameMode.Collector) {
				TopInfoLabel.text = "Score: "+playerVehicle.Score+"/"+GameSettings.Instance.targetScore;
			}
			else if (gameMode == GameMode.Race || gameMode == GameMode.Knockout) {
				TopInfoLabel.text = "Laps: "+(playerVehicle.currentLap > GameSettings.Instance.laps ? GameSettings.Instance.laps : playerVehicle.currentLap)+"/"+GameSettings.Instance.laps;
			}

			RewardPanel.gameObject.SetActive(false);
			PausePanel.gameObject.SetActive(false);
			PauseButton.gameObject.SetActive(false);
			PositionsLabel.gameObject.SetActive(false);
		}
		
		
		isFromLoading = false;
	}

	/// <summary>
	/// Logs a level start for the current game type with startSource, plus the one-time first-start
	/// events. It then clears startSource, so each start has to set its own source again.
	/// </summary>
	void StartGA () {
		// Appending an empty string turns a null startSource into an empty one, so the ToLower
		// calls below never run on null.
		startSource += string.Empty;
		switch (GameSettings.Instance.GameType) {
		case GameType.Undefined:
			break;
		case GameType.Career:
			RALVENIXAnalyticsHelper.LogEvent ("Funnel-Start Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1));
			RALVENIXAnalyticsHelper.LogEvent ("Start Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Source", startSource);
			RALVENIXAnalyticsHelper.LogEvent ("Start Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Opening Coin Balance", PlayerProfile.Instance.Coins.ToString ());

			RALVENIXAnalyticsHelper.LogFirebaseEvent ("start_level", "source", startSource.ToLower ().Replace (" ", "_"), "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "opening_coin_balance", PlayerProfile.Instance.Coins);

			if (RALVENIXDynamicConstants.ftue_start_level_career == 0) { 
				RALVENIXDynamicConstants.ftue_start_level_career = 1;
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "career", "chapter_played", (GameSettings.Instance.currentCareerEvent + 1).ToString ());
			}
			break;
		case GameType.QUickRace:
			
			if (GameSettings.Instance.GameMode == GameMode.Freeride) {
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("start_level", "source", startSource.ToLower ().Replace (" ", "_"), "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "opening_coin_balance", PlayerProfile.Instance.Coins);
				RALVENIXAnalyticsHelper.LogEvent("Funnel-Start FreeDrive-" + GameSettings.Instance.mapPath);
				RALVENIXAnalyticsHelper.LogEvent("Start FreeDrive-" + GameSettings.Instance.mapPath, "Opening Coin Balance", PlayerProfile.Instance.Coins.ToString());

				if (GameSettings.Instance.mapPath == "GreenFields") {
					//FD_GREENFIELDS
					if (RALVENIXDynamicConstants.ftue_start_level_fd_greenfields == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_greenfields = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_greenfields", "chapter_played", "fd_greenfields");
					}
				} else if (GameSettings.Instance.mapPath == "Hawaii") {
					//FD_HAWAII
					if (RALVENIXDynamicConstants.ftue_start_level_fd_hawaii == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_hawaii = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_hawaii", "chapter_played", "fd_hawaii");
					}
				} else if (GameSettings.Instance.mapPath == "SandDunes") {
					//FD_SANDSTORM
					if (RALVENIXDynamicConstants.ftue_start_level_fd_sanddunes == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_sanddunes = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_sanddunes", "chapter_played", "fd_sanddunes");
					}
				} else if (GameSettings.Instance.mapPath == "RedRock3") {
					//FD_REDROCKS
					if (RALVENIXDynamicConstants.ftue_start_level_fd_redrocks == 0) {
						RALVENIXDynamicConstants.ftue_start_level_fd_redrocks = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "fd_redrocks", "chapter_played", "fd_redrocks");
					}
				}
			} else {
				int cLvl = 1;
				
				QuickRaceInfo raceInfo = null;
				string cLeague = string.Empty;
				int unlockState = 0;
				switch (RALVENIXQuickRaceSelection.LeagueSelected) {
					
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
					raceInfo = RALVENIXQuickRaceSelection.BeginnerLeagueRaces_ST [RALVENIXQuickRaceSelection.currentRace];
					cLeague = "BL";
					unlockState = RALVENIXQuickRaceSelection.BLStageUnlocked;
					

					//QR_BL
					if (RALVENIXDynamicConstants.ftue_start_level_qr_bl == 0) {
						RALVENIXDynamicConstants.ftue_start_level_qr_bl = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "qr_bl", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
					}
					break;
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
					raceInfo = RALVENIXQuickRaceSelection.MediumLeagueRaces_ST [RALVENIXQuickRaceSelection.currentRace];
					cLeague = "ML";
					unlockState = RALVENIXQuickRaceSelection.MLStageUnlocked;
					
					
					//QR_ML
					if (RALVENIXDynamicConstants.ftue_start_level_qr_ml == 0) {
						RALVENIXDynamicConstants.ftue_start_level_qr_ml = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "qr_ml", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
					}
					break;
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
					raceInfo = RALVENIXQuickRaceSelection.ProLeagueRaces_ST [RALVENIXQuickRaceSelection.currentRace];
					cLeague = "PL";
					unlockState = RALVENIXQuickRaceSelection.PLStageUnlocked;

					//QR_PL
					if (RALVENIXDynamicConstants.ftue_start_level_qr_pl == 0) {
						RALVENIXDynamicConstants.ftue_start_level_qr_pl = 1;
						RALVENIXAnalyticsHelper.LogFirebaseEvent ("ftue_start_level", "chapter_name", "qr_pl", "chapter_played", (GameSettings.Instance.currentCareerEvent+1).ToString());
					}
					break;
				} 
				
				cLvl = RALVENIXQuickRaceSelection.currentRace;
				RALVENIXAnalyticsHelper.LogFirebaseEvent ("start_level", "source", startSource.ToLower ().Replace (" ", "_"), "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "opening_coin_balance", PlayerProfile.Instance.Coins);
                // For league races the user property is the furthest unlocked race plus one; for
                // example, stage 2 is logged as 3.
                RALVENIXAnalyticsHelper.SetFirebaseUserProperty (RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1] + "_played", (unlockState + 1));
                // Level numbers in these events are currentRace + 1, counted from one.
                RALVENIXAnalyticsHelper.LogEvent("Funnel-Start Level-QuickRace-"+cLeague+":"+(cLvl+1));
				RALVENIXAnalyticsHelper.LogEvent("Start Level-QuickRace-"+cLeague+":"+(cLvl+1), "Source", startSource+string.Empty);
				RALVENIXAnalyticsHelper.LogEvent("Start Level-QuickRace-"+cLeague+":"+(cLvl+1), "Opening Coin Balance", PlayerProfile.Instance.Coins.ToString());
			}
			break;
		}
		
		startSource = string.Empty;
	}
	
	
	/// <summary>
	/// Sets every driver's score, lap and position back to zero, clears finished, resets the
	/// countdown and calls StartGame. It then restores the car camera and hides the results and
	/// level-end panels.
	/// </summary>
	public void RestartGame() {
        if (!RALVENIXDynamicConstants.InGameBannerEnabled)
        {
            RALVENIXAdHelper.HideBanner();
        }

        WrongCheckpoint.gameObject.SetActive(false);
		IngameMessage.gameObject.SetActive(false);

        finished.Clear();
        
        
		for (int i = 0; i < Instance.vehicles.Count; ++i) {
			Instance.vehicles[i].Score = 0;
			Instance.vehicles[i].currentLap = 0;
			Instance.vehicles[i].RacePosition = 0;
			Instance.vehicles[i].isRacing = true;
        }

        UpdatePositionsLabel();

        
        
        // Resetting both countdown fields replays the full voiced 3, 2, 1, GO sequence for the new
        // attempt.
        countdownlastnumber = 4;
        countDown = 4f;
		StartGame();
        
        
        carCamera.Reset();
        
        carCamera.enabled = true;
		PreResultsPanel.gameObject.SetActive(false);
		ResultsPanel.gameObject.SetActive(false);
		// OnShowLEScreen hides the Results child; it is shown again here so the next results panel
		// is complete.
		ResultsPanel.transform.Find("Results").gameObject.SetActive(true);
        lePanel.SetActive(false);

        if (!RALVENIXDynamicConstants.InGameBannerEnabled)
        {
            RALVENIXAdHelper.HideBanner();
        }
    }
	
	/// <summary>
	/// Switches to Ending and hides the in-race panels. Update builds and shows the results on its
	/// next frame.
	/// </summary>
	public void GameOver() {
		
		WrongCheckpoint.gameObject.SetActive(false);
		IngameMessage.gameObject.SetActive(false);
		
		gameState = GameState.Ending;
		GameStateChanged();
		
		UpdatePositionsLabel();

		RewardPanel.gameObject.SetActive(false);
		PausePanel.gameObject.SetActive(false);
		PauseButton.gameObject.SetActive(false);
		PositionsLabel.gameObject.SetActive(false);
        timeSinceStart = 0;
	}

	/// <summary>
	/// Finds the spawn node for the mode: Knockout shares the Race node, and a missing node falls
	/// back to Jam. It then picks one random child group and appends that group's children in
	/// order, so vehicle i later uses child i.
	/// </summary>
	private void SetupSpawnPoints() {

        resetCount = 0;

        GameMode type = GameSettings.Instance.GameMode;
        Transform modeNode = referenceTerrain.transform.Find((type == GameMode.Knockout) ? GameMode.Race.ToString() : type.ToString());
        
        if (modeNode == null)
        {
            modeNode = referenceTerrain.transform.Find("Jam");
        }
                        
        Transform spawnArray;

        if (type == GameMode.Race || type == GameMode.Knockout || type == GameMode.ABRace)
        {
            // Track-based modes keep their spawns per track number, so track 2 reads
            // "2/SpawnPoints".
            spawnArray = modeNode.Find(currentRaceTrack.ToString() + "/SpawnPoints");
        }
        else
        {
            spawnArray = modeNode.Find("SpawnPoints");
        }

        // Random.Range with int bounds excludes the upper bound, so every child index from 0 to
        // childCount - 1 can be chosen.
        Transform selectedSpawnArray = spawnArray.GetChild(UnityEngine.Random.Range(0, spawnArray.childCount));

        for (int i = 0; i < selectedSpawnArray.childCount; ++i) {
            spawnPoints.Add(selectedSpawnArray.transform.GetChild(i));
        }
		
	}
	
	/// <summary>
	/// Reuses a TerrainManager on this object or adds one, then builds the terrain from
	/// referenceTerrain using every GameMode name and the terrain quality.
	/// </summary>
	void CreateTerrain() {
		
		List<string> list = new List<string>();
		foreach(string s in System.Enum.GetNames(typeof(GameMode))) {
			list.Add(s);	
		}
		
		terrainManager = gameObject.GetComponent<TerrainManager>();
		if (terrainManager == null)
			terrainManager = gameObject.AddComponent<TerrainManager>();
		
		terrainManager.CreateTerrain(referenceTerrain, list.ToArray(), GameSettings.Instance.TerrainQuality);
		
	}

	/// <summary>
	/// AI opponents are created first and named "0", "1" and so on; the player is created last and
	/// named after the opponent count. UpdatePositionsLabel uses these names to order drivers
	/// during the first seconds.
	/// </summary>
	void CreateVehicles() {
		// Create all vehicles but keep their spawn point indices separated
		List<DriverInfo> shuffledNames = new List<DriverInfo>(GameSettings.Instance.AllDirverNames);
		// Each slot swaps with a randomly chosen slot, shuffling the driver names; opponent i then
		// takes name i.
		for (int i = 0; i < shuffledNames.Count; ++i) {
			int newIndex = UnityEngine.Random.Range(0, shuffledNames.Count);
			DriverInfo tempName = shuffledNames[i];
			shuffledNames[i] = shuffledNames[newIndex];
			shuffledNames[newIndex] = tempName;
		}

        VehicleInfo _PlayerVehicle = GameSettings.Instance.PlayerVehicle;

        // The player's current paint index. Opponents in the same car are moved off it so the two
        // cars look different.
        int _PlayerCurrentSelectedPaint = PlayerProfile.Instance.LastPainted[PlayerProfile.Instance.PlayerVehicleIndex];
        int paintStep = 1;
        if (GameSettings.Instance.GameType == GameType.Career)
        {
            CurrentCareerEvent = CareerSettings.Instance.Career[GameSettings.Instance.currentCareerEvent];
            for (int i = 0; i < GameSettings.Instance.NumberOfDrivers - 1; ++i)
            {
                OpponentPlayer _OpponentVehicle = CurrentCareerEvent._Opponents[i];

                GameObject spawnedVehicle = Instantiate(Resources.Load<GameObject>(_OpponentVehicle.GetCar()), Vector3.zero, Quaternion.identity);
                spawnedVehicle.name = i.ToString();
                DriverAI ai = spawnedVehicle.AddComponent<DriverAI>();
                Driver driver = spawnedVehicle.GetComponent<Driver>();
                
                // Only in the first career event is the AI's timeDelay set to 2.
                if (GameSettings.Instance.currentCareerEvent < 1) { ai.timeDelay = 2; }
                vehicles.Add(ai);

                // Brake-on-steer is fixed at 0.66 for AI; the player gets BrakeOnSteer scaled by
                // the same 0.66.
                driver.SetBoS(0.66f);

                ai.baseLevel = _OpponentVehicle.AIDifficulty;
                ai.SetLevel(_OpponentVehicle.AIDifficulty);

                driver.identifier = shuffledNames[i].Name;

                VehicleInfo newInfo=GameSettings.Instance.GetCarByID(_OpponentVehicle.GetCar());

                driver.carName = newInfo.Name;

                TextureChanger textureChanger = spawnedVehicle.GetComponentInChildren<TextureChanger>();

                int paint = UnityEngine.Random.Range(0, newInfo.paints.Length);
                // For example, with 4 paints and the player on paint 3, a clashing opponent moves
                // to 4, which wraps to 0.
                if (newInfo.Id == _PlayerVehicle.Id && paint == _PlayerCurrentSelectedPaint)
                {
                    paint += paintStep;
                    // paintStep alternates between +1 and −1 (~0 = −1, ~(−2) = 1), so repeat
                    // clashes step in opposite directions.
                    paintStep = ~(paintStep - 1);
                    if (paint >= newInfo.paints.Length)
                    {
                        paint = 0;
                    }
                    else if (paint < 0)
                    {
                        paint = newInfo.paints.Length - 1;
                    }
                }

                textureChanger.SetTexture(newInfo.paints[paint].Paint);
                
            }
        }
        else
        {
            // Shuffle the vehicle array
            List<VehicleInfo> newVehicleArray = new List<VehicleInfo>(GameSettings.Instance.AllVehicle);
            // The same swap shuffle applied to car models. Opponent i drives entry i, so
            // AllVehicle must hold at least NumberOfDrivers - 1 cars.
            for (int i = 0; i < newVehicleArray.Count; ++i)
            {
                VehicleInfo tempVehicle = newVehicleArray[i];
                int newIndex = UnityEngine.Random.Range(0, newVehicleArray.Count);

                newVehicleArray[i] = newVehicleArray[newIndex];
                newVehicleArray[newIndex] = tempVehicle;
            }

            for (int i = 0; i < GameSettings.Instance.NumberOfDrivers - 1; ++i)
            {
                // With OpponentsType.Same, every opponent drives the player's car.
                bool applySamePaint = (GameSettings.Instance.opponents == OpponentsType.Same);
                VehicleInfo carInfo = applySamePaint ? GameSettings.Instance.PlayerVehicle : newVehicleArray[i];

                GameObject spawnedVehicle = Instantiate(Resources.Load<GameObject>(carInfo.Id), Vector3.zero, Quaternion.identity);
                spawnedVehicle.name = i.ToString();
                DriverAI ai = spawnedVehicle.AddComponent<DriverAI>();
                Driver driver = spawnedVehicle.GetComponent<Driver>();
                vehicles.Add(ai);

                driver.SetBoS(0.66f);

                ai.baseLevel = GameSettings.Instance.difficulty;
                ai.SetLevel(GameSettings.Instance.difficulty);

                driver.carName = carInfo.Name;
                driver.identifier = shuffledNames[i].Name;

                TextureChanger textureChanger = spawnedVehicle.GetComponentInChildren<TextureChanger>();

                int paintIndex;
                if (applySamePaint)
                {
                    // Same-car opponents cycle through the paints: with 3 paints, opponents 0 to 4
                    // take 0, 1, 2, 0 and 1, and any that land on the player's paint are stepped
                    // past it.
                    paintIndex = i % carInfo.paints.Length;
                    if (paintIndex == _PlayerCurrentSelectedPaint)
                    {
                        paintIndex += paintStep;
                        paintStep = ~(paintStep - 1);
                        if (paintIndex >= carInfo.paints.Length)
                        {
                            paintIndex = 0;
                        }
                        else if (paintIndex < 0)
                        {
                            paintIndex = carInfo.paints.Length - 1;
                        }
                    }
                }
                else
                {
                    // Random cars get a random paint, which changes only when both the car and the
                    // paint match the player's.
                    paintIndex = UnityEngine.Random.Range(0, carInfo.paints.Length);
                    if (carInfo.Id == _PlayerVehicle.Id && paintIndex == _PlayerCurrentSelectedPaint)
                    {
                        paintIndex += paintStep;
                        paintStep = ~(paintStep - 1);
                        if (paintIndex >= carInfo.paints.Length)
                        {
                            paintIndex = 0;
                        }
                        else if (paintIndex < 0)
                        {
                            paintIndex = carInfo.paints.Length - 1;
                        }
                    }
                }
                textureChanger.SetTexture(carInfo.paints[paintIndex].Paint);

            }
        }
		
		
		// Camera objects nested under AI vehicles are destroyed at once, so the player's CarCamera
		// is the only one left.
		for (int i = 0; i < vehicles.Count; ++i) {
			CarCamera _Cam = vehicles[i].GetComponentInChildren<CarCamera>();
			if (_Cam != null && _Cam.gameObject != vehicles[i].gameObject) {
				DestroyImmediate(_Cam.gameObject);
			}
		}

		
		GameObject playerVehicleObject = Instantiate(Resources.Load<GameObject>(_PlayerVehicle.Id), Vector3.zero, Quaternion.identity);
		
		// The player's car gets DriverPlayer added at runtime. Its name is the opponent count, one
		// past the last AI name, so it sorts after every AI driver while standings are ordered by
		// name.
		playerVehicle = playerVehicleObject.AddComponent<DriverPlayer>();
	    
        playerVehicle.name = vehicles.Count.ToString();
		
		playerVehicle.GetComponent<Driver>().identifier = PlayerProfile.Instance.playerName;
		
		TextureChanger pTexChanger = playerVehicle.GetComponentInChildren<TextureChanger>();
		
		pTexChanger.SetTexture(_PlayerVehicle.paints[PlayerProfile.Instance.LastPainted[PlayerProfile.Instance.PlayerVehicleIndex]].Paint);
		
		vehicles.Add(playerVehicle);
		
		playerVehicle.GetComponent<Driver>().SetBoS(PlayerProfile.Instance.BrakeOnSteer * 0.66f);
		
		// The player's CarCamera is enabled, and its view type is restored from the profile.
		playerVehicle.transform.Find("CarCamera").gameObject.SetActive(true);
		
		carCamera = playerVehicle.transform.Find("CarCamera").GetComponent<CarCamera>();
		
		carCamera.Type = PlayerProfile.Instance.LastCamera;
        playerVehicle.carName = (_PlayerVehicle.Name);

		// Every AI driver receives the transform of every other vehicle, the player included, as
		// an opponent.
		for (int i = 0; i < vehicles.Count; ++i) {
			if (vehicles[i].getType() == DriverType.Computer) {
				for (int j = 0; j < vehicles.Count; ++j) {
					if (i != j) {
						DriverAI ai = (DriverAI)vehicles[i];
						ai.AddOpponent(vehicles[j].transform);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves vehicle i to spawn point i, shifted by the offset between the player area and
	/// referenceTerrain, and 0.5 above the terrain height there. It also copies the spawn's
	/// rotation and resets the car control and last gate.
	/// </summary>
	private void SpawnVehicles() {
		// Having more vehicles than spawn points is reported as an error before the loop.
		if (vehicles.Count > spawnPoints.Count) {
			Debug.LogError("tú sok autaú!");
		}
		
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		for (int i = 0; i < vehicles.Count; ++i) {
			float x = spawnPoints[i].position.x + diff.x;
			float z = spawnPoints[i].position.z + diff.z;
			float y = terrainManager.GetHeight(x, z) + 0.5f;
			
			vehicles[i].transform.position = new Vector3(x, y, z);
			
			vehicles[i].transform.rotation = Quaternion.Euler(spawnPoints[i].rotation.eulerAngles);
			vehicles[i].GetComponent<CarControl>().reset();
			vehicles[i].lastGate = null;
		}
	}
	
	
	/// <summary>
	/// Builds the mode component from the current career event's settings and then enters Starting.
	/// </summary>
	void CreateCareerGameMode() {
		CurrentCareerEvent = CareerSettings.Instance.Career[GameSettings.Instance.currentCareerEvent];
		
		switch (gameMode) {
		case GameMode.Collector:
			CreateCollector(CurrentCareerEvent._CheckPointAmmount, 1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.collector"));
            break;
        case GameMode.Jam:
			CreateJam(CurrentCareerEvent._CheckPointAmmount, 1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.jam"));
            break;
        case GameMode.Freeride:
			CreateFreeRide();
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.freeride"));
			break;
		case GameMode.Race:
			CreateRace(CurrentCareerEvent._Laps);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.race"));
			break;
		case GameMode.Knockout:
			// Knockout in career runs one lap fewer than there are vehicles; with 6 vehicles that
			// is 5 laps.
			CreateKnockout(vehicles.Count-1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.knockout"));
			break;
		case GameMode.ABRace:
			CreateABRace(1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.ab"));
			break;
		default:
			Debug.LogError("Invalid GameMode! ("+gameMode.ToString()+")");
			break;
		}
		
		gameState = GameState.Starting;
		GameStateChanged();
		
	}
	
	
	/// <summary>
	/// The same as CreateCareerGameMode, but it reads lap and checkpoint counts from GameSettings.
	/// </summary>
	void CreateGameMode() {
		switch (gameMode) {
		case GameMode.Collector:
			CreateCollector(GameSettings.Instance.checkpointAmmount, 1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.collector"));
			break;
		case GameMode.Jam:
			CreateJam(GameSettings.Instance.checkpointAmmount, 1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.jam"));
			break;
		case GameMode.Freeride:
			CreateFreeRide();
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.freeride"));
			break;
		case GameMode.Race:
			CreateRace(GameSettings.Instance.laps);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.race"));
			break;
		case GameMode.Knockout:
			CreateKnockout(GameSettings.Instance.laps);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.knockout"));
			break;
		case GameMode.ABRace:
			CreateABRace(1);
			ResultsScoreLabel.text = (Locale.Get("ig.results.scorelabel.ab"));
			break;
		default:
			Debug.LogError("Invalid GameMode! ("+gameMode.ToString()+")");
			break;
		}
		
		gameState = GameState.Starting;
		GameStateChanged();
	}
	
	/// <summary>
	/// Losing focus pauses the game in any state other than Starting, Ending or Ended, such as
	/// Racing, without sending the pause analytics.
	/// </summary>
	void OnApplicationFocus(bool focus) {

		if (!focus)
			if (gameState != GameState.Starting && gameState != GameState.Ending && gameState != GameState.Ended)
				OnPause(false);
	}
	
	/// <summary>
	/// Logs the replay, shows an interstitial, moves the YoYo panel on and hides it. It then
	/// restarts through restartCoroutine with no entry fee.
	/// </summary>
	void RestartFunction() {
		
		// isRestartFromPause marks the attempt as abandoned from pause, so its end is logged with
		// zero stars and zero coins.
		if (isRestartFromPause) {
			isRestartFromPause = false;
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("end_level", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "closing_coin_balance", PlayerProfile.Instance.Coins, "end_reason", "abandon_pause_replay", "stars", 0, "level_time", Time.timeSinceLevelLoad - restartedAt, "car_used", Extensions.FormatForFirebase (GameSettings.Instance.AllVehicle [PlayerProfile.Instance.PlayerVehicleIndex].Name) + "_" + (PlayerProfile.Instance.PlayerVehicleIndex + 1), "ingame_reset_button_tap", resetCount, "coins_earned", 0);
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "replay", "source", "pause_screen");

		}else
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "replay", "source", Extensions.FormatForFirebase (WinLose()) + "_screen");

		AdvertManager.Instance.ShowInterstitial();
		YoYoPanel.transform.SendMessage("SetNextYoyo");
		YoYoPanel.SetActive(false);
		
		StartCoroutine(restartCoroutine(false));
		
	}

	/// <summary>
	/// Only logs the request and stores RestartFunction in popupConfirmAction; the restart happens
	/// when the confirm popup calls OnPopupYes.
	/// </summary>
	public void OnRestartFromPause () {
		isRestartFromPause = true;
		startSource = "Replay Pause";
		if (GameSettings.Instance.GameType == GameType.Career) {
			RALVENIXAnalyticsHelper.LogEvent("Replay Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Paused Screen");
		} else if (GameSettings.Instance.GameMode == GameMode.Freeride) {
			RALVENIXAnalyticsHelper.LogEvent("Replay Level-FreeDrive-" + GameSettings.Instance.mapPath);
			RALVENIXAnalyticsHelper.LogEvent("End Level-FreeDrive-" + GameSettings.Instance.mapPath);
		} else {
			string cLeague = string.Empty;
			int cLvl = 0;
			
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				
				cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
				cLeague = "BL";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				
				cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
				cLeague = "ML";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				
				cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
				cLeague = "PL";
				
				break;
			} 
			
			cLvl = RALVENIXQuickRaceSelection.currentRace + 1;
			RALVENIXAnalyticsHelper.LogEvent("Replay Level-QuickRace-"+cLeague+":"+cLvl, "Paused Screen");

		}

		popupConfirmAction = RestartFunction;
	}

	/// <summary>
	/// Returns " Win" for posi up to 3 and " Lose" otherwise; the leading space is there for
	/// concatenation.
	/// </summary>
	string WinLose () {
		return " " + (posi <= 3 ? "Win" : "Lose") ;
	}

	/// <summary>
	/// Logs a replay from the interim screen and restarts at once, without a confirm popup.
	/// </summary>
	public void OnRestartFromInterim () {
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("interim_and_win_screen_action", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "tap", "replay");
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "replay", "source", "interim_screen");

		startSource = "Replay Interim" + WinLose ();
		if (GameSettings.Instance.GameType == GameType.Career) {
		    RALVENIXAnalyticsHelper.LogEvent("Replay Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Interim Screen");
		} else {
			string cLeague = string.Empty;
			int cLvl = 0;
			
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				
				cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
				cLeague = "BL";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				
				cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
				cLeague = "ML";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				
				cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
				cLeague = "PL";
				
				break;
			} 
			
			cLvl = RALVENIXQuickRaceSelection.currentRace + 1;
			RALVENIXAnalyticsHelper.LogEvent("Replay Level-QuickRace-"+cLeague+":"+cLvl, "Interim Screen");
		}

		RestartFunction ();
	}
	
	/// <summary>
	/// Logs a replay from the level-end screen, counting RacePosition above 3 as the lose screen,
	/// and restarts at once.
	/// </summary>
	public void OnRestartFromLE() {
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "replay", "source", "end_screen");

		startSource = "Replay EndScreen" + WinLose ();
		if (GameSettings.Instance.GameType == GameType.Career) {
			if (Instance.PlayerVehicle.RacePosition > 3) {
				RALVENIXAnalyticsHelper.LogEvent("Replay Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Lose Screen");
			}else
				RALVENIXAnalyticsHelper.LogEvent("Replay Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "End Screen");
		} else {
			string cLeague = string.Empty;
			int cLvl = 0;
			
			switch (RALVENIXQuickRaceSelection.LeagueSelected) {
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
				
				cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
				cLeague = "BL";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
				
				cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
				cLeague = "ML";
				
				break;
				
			case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
				
				cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
				cLeague = "PL";
				
				break;
			} 
			
			cLvl = RALVENIXQuickRaceSelection.currentRace + 1;
			if (Instance.PlayerVehicle.RacePosition > 3) {
				RALVENIXAnalyticsHelper.LogEvent("Replay Level-QuickRace-"+cLeague+":"+cLvl, "Lose Screen");
			}else
				RALVENIXAnalyticsHelper.LogEvent("Replay Level-QuickRace-"+cLeague+":"+cLvl, "End Screen");
		}

		RestartFunction ();
	}
	
	/// <summary>
	/// When offline, shows the no-network message and stops. Otherwise it plays a rewarded video
	/// and handles the result in DoubleReward.
	/// </summary>
	public void OnDoubleReward () {
		RALVENIXAnalyticsHelper.LogEvent ("Double Coins Tap");
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			RALVENIXHelper.NoNetwork ();
			RALVENIXAnalyticsHelper.LogEvent ("Double coins-No Internet");
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("rewarded", "screen", "end_screen", "popup", "no_internet", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA) [3]);
			return;
		}

		AdvertManager.Instance.ShowRewardVideo(delegate (bool success){
			StartCoroutine(DoubleReward(success));
		});
	}
	
	/// <summary>
	/// Continues at the end of the frame. On success it adds CareerRewad a second time and shows
	/// twice the amount, so a 150-coin reward displays 300. The doubler button is hidden whether or
	/// not the video completed.
	/// </summary>
	IEnumerator DoubleReward (bool success) {
		yield return new WaitForEndOfFrame ();
		if (success) {
			RALVENIXAnalyticsHelper.LogEvent ("Double Coins-Video Watched");
			RALVENIXAnalyticsHelper.LogEvent ("Double Coins", RALVENIXHelper.GetChapterStringGA (GameSettings.Instance.GameType), CareerRewad);
			PlayerProfile.Instance.Coins += CareerRewad;
            RALVENIXHelper.EarnedCoins += CareerRewad;
			PlayerProfile.Instance.Save();
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("rewarded", "screen", "end_screen", "coins", CareerRewad, "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA) [3]);
			RALVENIXAnalyticsHelper.LogEvent("Total Coins Earned", "Video", CareerRewad.ToString());
			RALVENIXAnalyticsHelper.LogEvent("Coins Earned levelWise", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.GameType)+":Video", CareerRewad.ToString());
			ResultsCareerRewardText.text = (2 * CareerRewad).ToString();
			Coins.text = string.Format("{0}", PlayerProfile.Instance.Coins);
			if (ResultsCareerRewardTextAnimator != null)
			{
				ResultsCareerRewardTextAnimator.Play("Change", -1, 0);
			}
		}
		ResultsCareerRewardDoubler.gameObject.SetActive(false);
		videoLoaded = false;
	}
	
	/// <summary>
	/// Waits half a second of real time, because timeScale may still be 0 from the pause menu and a
	/// scaled wait would never end. It then restores time and input and calls RestartGame.
	/// </summary>
	IEnumerator restartCoroutine(bool useEntryFee) {
        resetCount = 0;
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		Time.timeScale = defaultTimeScale;
		InputManager.Instance.InputHolder.SetActive(true);
		CompassPanel.gameObject.SetActive(false);
		WorldArrow.SetActive(false);
		PausePanel.gameObject.SetActive(false);
		TopInfoLabel.transform.parent.gameObject.SetActive(false);
		playerSpeedPanel.SetActive(false);
		
		// The entry fee is taken only in career and only when useEntryFee is true.
		if (GameSettings.Instance.GameType == GameType.Career && useEntryFee) {
			PlayerProfile.Instance.Coins -= CurrentCareerEvent.EventPrize;
			PlayerProfile.Instance.Save ();
		}

        // restartedAt marks the start of the new attempt for level_time.
        restartedAt = Time.timeSinceLevelLoad;
		RestartGame();
		Input.multiTouchEnabled = true;
		// Loads another reward video when the previous one was used or never loaded.
		if (!videoLoaded) {
			LoadRewardVideo ();
		}
	}

	/// <summary>
	/// The player's final position from UpdateResults; it is 0 until the first finish.
	/// </summary>
	int posi = 0;
	bool TutsShown;

	/// <summary>
	/// Stores LSFunction for the confirm popup and marks the pause screen as the source.
	/// </summary>
	public void OnLSFromPause() {

		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "level_select", "source", "pause_screen");

		isLSfromPause = true;
		popupConfirmAction = LSFunction;
	}

	public void OnLSFromLE() {
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "level_select", "source", Extensions.FormatForFirebase (WinLose ()) + "_screen");
		LSFunction ();
	}

	/// <summary>
	/// Logs leaving for level select and loads the menu. Abandon events are logged only when
	/// LSFunction was stored as the popup action; delegates for the same method on the same object
	/// compare equal.
	/// </summary>
	void LSFunction() {
		RALVENIXAnalyticsHelper.LogEvent("Level Select");
		if (isLSfromPause) {
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("end_level", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "closing_coin_balance", PlayerProfile.Instance.Coins, "end_reason", "abandon_pause_level_select", "stars", 0, "level_time", Time.timeSinceLevelLoad - restartedAt, "car_used", Extensions.FormatForFirebase (GameSettings.Instance.AllVehicle[PlayerProfile.Instance.PlayerVehicleIndex].Name) + "_" + (PlayerProfile.Instance.PlayerVehicleIndex + 1), "ingame_reset_button_tap", resetCount, "coins_earned", 0);
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "replay", "pause_screen");
			isLSfromPause = false;
		}else
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "level_select", Extensions.FormatForFirebase (WinLose ()) + "_screen");

		if (GameSettings.Instance.GameType == GameType.QUickRace && GameSettings.Instance.GameMode == GameMode.Freeride) {
			RALVENIXAnalyticsHelper.LogEvent ("End Level-FreeDrive-" + GameSettings.Instance.mapPath);
		} else if (popupConfirmAction != null && popupConfirmAction == LSFunction) {
			if (GameSettings.Instance.GameType == GameType.Career) {
				RALVENIXAnalyticsHelper.LogEvent("Abandon Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Pause Abandon", "level end");
			} else {
				string cLeague = string.Empty;
				int cLvl = 0;
				
				switch (RALVENIXQuickRaceSelection.LeagueSelected) {
					
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
					
					cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
					cLeague = "BL";
					
					break;
					
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
					
					cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
					cLeague = "ML";
					
					break;
					
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
					
					cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
					cLeague = "PL";
					
					break;
				} 
				
				cLvl = RALVENIXQuickRaceSelection.currentRace + 1;
				RALVENIXAnalyticsHelper.LogEvent("Abandon Level-QuickRace-" + cLeague + ":" + cLvl, "Pause Abandon", "level end");
			}
		}

		// menuCoroutine(false) leaves GameSettings.lastEvent unchanged.
		AdvertManager.Instance.ShowInterstitial();
		StartCoroutine(menuCoroutine (false));
	}

	bool isLSfromPause = false;
	/// <summary>
	/// Action waiting for the pause confirm popup: RestartFunction, LSFunction or MenuFunction.
	/// OnPopupNo clears it.
	/// </summary>
	Action popupConfirmAction;

	/// <summary>
	/// Works like LSFunction but logs home events and calls menuCoroutine(true). When
	/// IsDirectGarage is set and the call did not come from pause, the home tap event is not sent.
	/// </summary>
	void MenuFunction() {
		if (isMenuFromPause) {
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("end_level", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "closing_coin_balance", PlayerProfile.Instance.Coins, "end_reason", "abandon_pause_home", "stars", 0, "level_time", Time.timeSinceLevelLoad - restartedAt, "car_used", Extensions.FormatForFirebase (GameSettings.Instance.AllVehicle[PlayerProfile.Instance.PlayerVehicleIndex].Name) + "_" + (PlayerProfile.Instance.PlayerVehicleIndex + 1), "ingame_reset_button_tap", resetCount, "coins_earned", 0);
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "home", "pause_screen");
			isMenuFromPause = false;
		}else
		if (!RALVENIXHelper.IsDirectGarage)
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "home", Extensions.FormatForFirebase (WinLose ()) + "_screen");

		RALVENIXAnalyticsHelper.LogEvent("Home");
		if (GameSettings.Instance.GameType == GameType.QUickRace && GameSettings.Instance.GameMode == GameMode.Freeride) {
			RALVENIXAnalyticsHelper.LogEvent("End Level-FreeDrive-"+GameSettings.Instance.mapPath);
		}
			else if (popupConfirmAction != null && popupConfirmAction == MenuFunction) {
			if (GameSettings.Instance.GameType == GameType.Career) {
				RALVENIXAnalyticsHelper.LogEvent ("Abandon Level-Career:" + (GameSettings.Instance.currentCareerEvent + 1), "Pause Abandon", "level end");
			} else {
				string cLeague = string.Empty;
				int cLvl = 0;

				switch (RALVENIXQuickRaceSelection.LeagueSelected) {
				
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
					
					cLvl = RALVENIXQuickRaceSelection.BLStageUnlocked;
					cLeague = "BL";
					
					break;
					
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
					
					cLvl = RALVENIXQuickRaceSelection.MLStageUnlocked;
					cLeague = "ML";
					
					break;
					
				case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
					
					cLvl = RALVENIXQuickRaceSelection.PLStageUnlocked;
					cLeague = "PL";
					
					break;
				} 

				cLvl = RALVENIXQuickRaceSelection.currentRace + 1;
				RALVENIXAnalyticsHelper.LogEvent("Abandon Level-QuickRace-" + cLeague + ":" + cLvl, "Pause Abandon", "level end");
			}
		}
		
		AdvertManager.Instance.ShowInterstitial();
		StartCoroutine(menuCoroutine(true));
	}

	bool isMenuFromPause;
	/// <summary>
	/// Only stores MenuFunction for the confirm popup; leaving happens when OnPopupYes runs it.
	/// </summary>
	public void OnMenuFromPause () {
		isMenuFromPause = true;
		popupConfirmAction = MenuFunction;
	}

	/// <summary>
	/// From the level-end screen the player leaves for the menu at once, without a confirm popup.
	/// </summary>
	public void OnMenuFromLE () {
        MenuFunction ();
	}
	
	/// <summary>
	/// Waits half a second of real time, restores timeScale, sets lastEvent to Menu only when
	/// goHome is true, marks loadmenu and loads LoadingScene.
	/// </summary>
	IEnumerator menuCoroutine(bool goHome = false) {
		
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		Time.timeScale = defaultTimeScale;
		
		if (goHome) {
			GameSettings.Instance.lastEvent = GameSettings.LastEvent.Menu;
		}
		
		GameSettings.Instance.loadmenu=true;
		Application.LoadLevel("LoadingScene");
		
	}

    public void PauseGA () {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "pause", "source", "ingame_screen");
    }

    public void SettingsGA() {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "settings", "source", "pause_screen");
        RALVENIXAnalyticsHelper.LogEvent("Settings Button");
	}

    public void ResumeGA() {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "resume", "source", "ingame_screen");
        RALVENIXAnalyticsHelper.LogEvent("Resume Button");
	}

    /// <summary>
    /// Stops time by setting timeScale to 0, disables touch input and shows the pause panel. sendGA
    /// is false when OnApplicationFocus calls it; then no analytics are sent and startSource is
    /// kept.
    /// </summary>
    public void OnPause(bool sendGA = true) {
        if (sendGA) {
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "pause", "source", "ingame_screen");
        }

		Input.multiTouchEnabled = false;
		
		Rescue.gameObject.SetActive(false);
		
		gameState = GameState.Paused;
		Time.timeScale = 0.0f;
		if (InputManager.Instance)
		{
			InputManager.Instance.InputHolder.SetActive(false);
		}
		CompassPanel.gameObject.SetActive(false);
		WorldArrow.SetActive(false);
		PausePanel.gameObject.SetActive(true);
		GameStateChanged();
        if (sendGA) {
            startSource = "Pause";
        }
	}
	
	/// <summary>
	/// Shows or hides the banner according to InGameBannerEnabled, then resumes after the real-time
	/// wait in resumeCoroutine.
	/// </summary>
	public void OnResume() {
        if (!RALVENIXDynamicConstants.InGameBannerEnabled)
        {
            RALVENIXAdHelper.HideBanner();
        }
        else
        {
            RALVENIXAdHelper.ShowBanner();
        }
        StartCoroutine(resumeCoroutine());
	}

	/// <summary>
	/// Activates and reloads the map scene and logs the start, then resumes and restarts through
	/// resumeCoroutinefromLoading. isFromLoading keeps that restart from logging the start a second
	/// time.
	/// </summary>
	void OnResumeFromLoading() {
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(GameSettings.Instance.mapPath));
		SceneManager.LoadScene(GameSettings.Instance.mapPath);
        StartGA();

        if (!RALVENIXDynamicConstants.InGameBannerEnabled)
        {
            RALVENIXAdHelper.HideBanner();
        }

        StartCoroutine(resumeCoroutinefromLoading());
	}
	
	/// <summary>
	/// Waits half a second of real time, then restores time, input, compass and rescue and sets
	/// Racing; GameStateChanged tells the mode components.
	/// </summary>
	IEnumerator resumeCoroutine() {
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		Input.multiTouchEnabled = true;
		Time.timeScale = defaultTimeScale;
		
		gameState = GameState.Racing;
		
		InputManager.Instance.InputHolder.SetActive(true);
		
		CompassPanel.gameObject.SetActive(!(GameMode.Freeride == gameMode));
		
		WorldArrow.SetActive(!(GameMode.Freeride == gameMode));
		
		PausePanel.gameObject.SetActive(false);
		
		Rescue.gameObject.SetActive(true);
		
		GameStateChanged();
	}

	
	/// <summary>
	/// Sets isFromLoading before the restart below, so StartGame does not call StartGA again. It
	/// then restarts the race, adding another half-second real-time wait.
	/// </summary>
	IEnumerator resumeCoroutinefromLoading() {
		isFromLoading = true;
		// The fixed 0.01 s real-time wait replaces the 0.5 s delay used elsewhere.
		yield return new WaitForSecondsRealtime(0.01f);
		Input.multiTouchEnabled = true;
		Time.timeScale = defaultTimeScale;
		
		gameState = GameState.Racing;
		
		InputManager.Instance.InputHolder.SetActive(true);
		
		CompassPanel.gameObject.SetActive(!(GameMode.Freeride == gameMode));
		
		WorldArrow.SetActive(!(GameMode.Freeride == gameMode));
		
		PausePanel.gameObject.SetActive(false);
		
		Rescue.gameObject.SetActive(true);
		
		GameStateChanged();

		StartCoroutine(restartCoroutine(false));
	}
	
	
	/// <summary>
	/// On Starting, enables the car camera, hides the banner when InGameBannerEnabled is false, and
	/// starts the player's StartCamera coroutine. Every state is then passed to the
	/// GameStateChangedHandler subscribers.
	/// </summary>
	private void GameStateChanged() {
		if (gameState == GameState.Starting) {
			carCamera.enabled = true;
            if (!RALVENIXDynamicConstants.InGameBannerEnabled)
            {
                RALVENIXAdHelper.HideBanner();
            }
		}
		if (gameState == GameState.Starting) {
			Debug.Log("Start Cam: "+isFromLoading);
			StartCoroutine(playerVehicle.StartCamera());
		}
		
		if (GameStateChangedHandler != null)
			GameStateChangedHandler(gameState);
	}
	
	/// <summary>
	/// Uses the Race layout for currentRaceTrack. It copies the track's spline and objects, copies
	/// each checkpoint shifted by the player-area offset, and sums trackLength.
	/// </summary>
	void CreateKnockout(int laps = 3) {
		
		GameSettings.Instance.laps = laps;
		
		GameModeKnockout mode = gameObject.AddComponent <GameModeKnockout>();
		
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		Transform modeNode = referenceTerrain.transform.Find(GameMode.Race.ToString());
		Transform checkpointList = modeNode.Find(currentRaceTrack.ToString()).Find("Checkpoints");
		// The list starts empty with only its capacity reserved, so Count equals i on every pass
		// and each checkpoint is added.
		mode.Checkpoints = new List<CheckPoint>(checkpointList.childCount);
		
		trackLength = 0;
		GetSpline(modeNode.Find(currentRaceTrack.ToString()));
		Transform Objectage = Instantiate(modeNode.Find(currentRaceTrack.ToString()).Find("Objects"));
		
		Objectage.position += new Vector3(diff.x, 0, diff.z);
		
		for (int i = 0; i < checkpointList.childCount; ++i) {
			
			Transform t = Instantiate(checkpointList.GetChild(i));
			
			t.position = new Vector3(t.position.x + diff.x, t.position.y, t.position.z + diff.z);
			
			CheckPoint c = t.GetComponent<CheckPoint>();
			if (i == mode.Checkpoints.Count) {
				mode.Checkpoints.Add(c);
			}
			else {
				mode.Checkpoints[i] = c;
			}
			
			// trackLength adds each leg between consecutive checkpoints: checkpoints at x = 0, 100
			// and 250 give 100 + 150 = 250. The leg from the last checkpoint back to the first is
			// not counted.
			if (i != 0)
				trackLength += Vector3.Distance(mode.Checkpoints[i].transform.position, mode.Checkpoints[i - 1].transform.position);
						
		}
		
		// Through this subscription the mode component receives every later state change.
		Instance.GameStateChangedHandler += new GameStateChangedHandler(mode.OnGameStateChanged);
	}
	
	/// <summary>
	/// Sets the target score to the gate count, then copies the mode's objects and gates into the
	/// play area, taking each gate's height from the terrain.
	/// </summary>
	void CreateJam(int gateAmmount, int gateScore) {
		
		GameSettings.Instance.targetScore = gateAmmount;
		
		GameModeJam mode = gameObject.AddComponent<GameModeJam>();
		mode.gateAmmount = gateAmmount;
		mode.gateScore = gateScore;
		
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		Transform checkpointArray = referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString()).Find("Checkpoints");
		
		Transform Objectage = Instantiate(referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString()).Find("Objects"));
		
		Objectage.position += new Vector3(diff.x, 0, diff.z);
		
		
		mode.Checkpoints = new Transform[checkpointArray.childCount];
		for (int i = 0; i < checkpointArray.childCount; ++i) {
			
			Transform t = Instantiate(checkpointArray.GetChild(i));
			
			// The height is sampled at the copy's coordinates before the offset is added, because
			// the new vector is built from the old position.
			t.position = new Vector3(t.position.x + diff.x, terrainManager.GetHeight(t.position.x ,t.position.z), t.position.z + diff.z);
			
			mode.Checkpoints[i] = t;
		}

		Instance.GameStateChangedHandler += new GameStateChangedHandler(mode.OnGameStateChanged);
		
	}
	
	/// <summary>
	/// Works like CreateJam for pickups; the checkpoints are always read from
	/// Collector/Checkpoints.
	/// </summary>
	void CreateCollector(int itemAmmount, int itemScore) {
		
		GameSettings.Instance.targetScore = itemAmmount;
		
		GameModeCollector mode = gameObject.AddComponent<GameModeCollector>();
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		
		Transform Objectage = Instantiate(referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString()).Find("Objects"));
		
		Objectage.position += new Vector3(diff.x, 0, diff.z);
		
		
		mode.itemAmmount = itemAmmount;
		mode.itemScore = itemScore;
		Transform checkpointArray = referenceTerrain.transform.Find("Collector/Checkpoints");
		mode.Checkpoints = new Transform[checkpointArray.childCount];
		for (int i = 0; i < mode.Checkpoints.Length; ++i) {
			Transform t = Instantiate(checkpointArray.GetChild(i));
			t.position = new Vector3(t.position.x + diff.x, terrainManager.GetHeight(t.position.x ,t.position.z), t.position.z + diff.z);
			mode.Checkpoints[i] = t;
		}
		
		Instance.GameStateChangedHandler += new GameStateChangedHandler(mode.OnGameStateChanged);
	}
	
	/// <summary>
	/// Copies the Freeride objects and checkpoints into the play area, keeping each checkpoint's
	/// authored height.
	/// </summary>
	void CreateFreeRide() {
		GameModeFreeRide mode = gameObject.AddComponent <GameModeFreeRide>();
		
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		Transform checkpointList = referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString()).Find("Checkpoints");
		
		Transform Objectage = Instantiate(referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString()).Find("Objects"));
		
		
		Objectage.position += new Vector3(diff.x, 0, diff.z);
		
		mode.Checkpoints = new Transform[checkpointList.childCount];
		for (int i = 0; i < checkpointList.childCount; ++i) {
			
			Transform t = Instantiate(checkpointList.GetChild(i));
			
			t.position = new Vector3(t.position.x + diff.x, t.position.y, t.position.z + diff.z);
			
			mode.Checkpoints[i] = t;
		}
		
		Instance.GameStateChangedHandler += new GameStateChangedHandler(mode.OnGameStateChanged);
	}
	
	/// <summary>
	/// Works like CreateRace for an AB race track, with one lap by default.
	/// </summary>
	void CreateABRace(int laps = 1) {
		GameSettings.Instance.laps = laps;
		GameModeABRace mode = gameObject.AddComponent <GameModeABRace>();
		
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		Transform modeNode = referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString());
		
		Transform checkpointList = modeNode.Find(currentRaceTrack.ToString()).Find("Checkpoints");
		
		GetSpline(modeNode.Find(currentRaceTrack.ToString()));
		
		Transform Objectage = Instantiate(modeNode.Find(currentRaceTrack.ToString()).Find("Objects"));
		
		Objectage.position += new Vector3(diff.x, 0, diff.z);
		
		mode.Checkpoints = new List<CheckPoint>(checkpointList.childCount);
		trackLength = 0;
		
		for (int i = 0; i < checkpointList.childCount; ++i) {
			
			Transform t = Instantiate(checkpointList.GetChild(i));
			
			t.position = new Vector3(t.position.x + diff.x, t.position.y, t.position.z + diff.z);
			
			CheckPoint c = t.GetComponent<CheckPoint>();
			if (i == mode.Checkpoints.Count) {
				mode.Checkpoints.Add(c);
			}
			else {
				mode.Checkpoints[i] = c;
			}
			
			if (i != 0)
				trackLength += Vector3.Distance(mode.Checkpoints[i].transform.position, mode.Checkpoints[i - 1].transform.position);
		}
		Instance.GameStateChangedHandler += new GameStateChangedHandler(mode.OnGameStateChanged);
	}
	
	/// <summary>
	/// Copies the track's Spline child, shifts the copy by -250 on x and z, and removes its
	/// CurvySpline children before activating it. Returns null when the track has no Spline child.
	/// </summary>
	Transform GetSpline(Transform parent) {
		
		Transform child = parent.Find("Spline");
		
		if (child) {
			
			Transform mod = Instantiate(child);
			
			if (mod != null) {
				
				mod.position -= new Vector3(250, 0, 250);
				
				// The children are collected first and destroyed afterwards, because destroying
				// them inside the loop would shift the child indices being walked.
				List<GameObject> gOs = new List<GameObject>();
				
				for (int i = 0; i < mod.transform.childCount; ++i) {
					
					if (mod.transform.GetChild(i).GetComponent<CurvySpline>() != null)
					
						gOs.Add(mod.transform.GetChild(i).gameObject);
				}
				
				for (int i = 0; i < gOs.Count; ++i)
					DestroyImmediate(gOs[i]);
				
			}
			mod.gameObject.SetActive(true);
			
			return mod;
			
		}
		
		return null;
	}
	
	/// <summary>
	/// Circuit race with the given lap count stored in GameSettings. It copies checkpoints and
	/// computes trackLength like CreateKnockout, but under the mode's own node.
	/// </summary>
	void CreateRace(int laps) {
		GameSettings.Instance.laps = laps;
		
		GameModeCircuitRace mode = gameObject.AddComponent<GameModeCircuitRace>();
		
		Vector3 diff = terrainManager.GetPlayerArea().transform.position - referenceTerrain.transform.position;
		
		Transform modeNode = referenceTerrain.transform.Find(GameSettings.Instance.GameMode.ToString());
		
		Transform checkpointList = modeNode.Find(currentRaceTrack.ToString()).Find("Checkpoints");
		
		//Instantiate
		GetSpline(modeNode.Find(currentRaceTrack.ToString()));
		Transform Objectage = Instantiate(modeNode.Find(currentRaceTrack.ToString()).Find("Objects"));
		
		Objectage.position += new Vector3(diff.x, 0, diff.z);
		
		mode.Checkpoints = new List<CheckPoint>(checkpointList.childCount);
		
		trackLength = 0;
		
		for (int i = 0; i < checkpointList.childCount; ++i) {
			
			Transform t = Instantiate(checkpointList.GetChild(i));
			
			t.position = new Vector3(t.position.x + diff.x, t.position.y, t.position.z + diff.z);
			
			CheckPoint c = t.GetComponent<CheckPoint>();
			if (i == mode.Checkpoints.Count) {
				mode.Checkpoints.Add(c);
			}
			else {
				mode.Checkpoints[i] = c;
			}
			
			if (i != 0)
				trackLength += Vector3.Distance(mode.Checkpoints[i].transform.position, mode.Checkpoints[i - 1].transform.position);
			
			
			
		}
		
		
		Instance.GameStateChangedHandler += new GameStateChangedHandler(mode.OnGameStateChanged);
	}
	
	/// <summary>
	/// Called every frame in Starting and Racing. It sorts Positions, writes one row per driver and
	/// updates the player's position text and the top label.
	/// </summary>
	public void UpdatePositionsLabel() {

        if (!RALVENIXDynamicConstants.InGameBannerEnabled)
        {
            RALVENIXAdHelper.HideBanner();
        }

        playerPosiText.transform.parent.gameObject.SetActive(((gameMode == GameMode.Race) || (gameMode == GameMode.Knockout) || (gameMode == GameMode.ABRace)));
		
		if (Positions != null) {

			if ((gameMode == GameMode.Race) || (gameMode == GameMode.Knockout) || (gameMode == GameMode.ABRace)) {
                // For the first 6 seconds, race standings are sorted by object name, which follows
                // the creation order from CreateVehicles; after that they are sorted by value,
                // highest first.
                if (timeSinceStart <= 6)
                {
                    timeSinceStart += Time.deltaTime;
                    Positions.Sort(delegate(KeyValuePair<Driver, float> firstPair, KeyValuePair<Driver, float> nextPair) {
                        return firstPair.Key.name.CompareTo(nextPair.Key.name);
                    });
                }
                else
                {
				    Positions.Sort(delegate(KeyValuePair<Driver, float> firstPair, KeyValuePair<Driver, float> nextPair) {
				        return nextPair.Value.CompareTo(firstPair.Value);
				});
                }
			} else {
				
				Positions.Sort(delegate(KeyValuePair<Driver, float> firstPair, KeyValuePair<Driver, float> nextPair) {
					return nextPair.Value.CompareTo(firstPair.Value);
				});


                // Equal scores are ordered by the earliest lastPickupTime, one block at a time, as
                // in UpdateResults.
                int tempScore = 0;
                Positions_temp.Clear ();
                Positions_sublist.Clear ();

                int i = 0;
				
				while (i < Positions.Count) {
					tempScore = Positions [i].Key.Score;
					Positions_sublist.Clear ();
					for (int j = i; j < Positions.Count; j++) {
						if (Positions [j].Key.Score == tempScore) {
							Positions_sublist.Add (Positions [j]);
						} else {
							break;
						}
					}
					if (Positions_sublist.Count > 1) {
						Positions_sublist.Sort(delegate(KeyValuePair<Driver, float> firstPair, KeyValuePair<Driver, float> nextPair) {
							return firstPair.Key.lastPickupTime.CompareTo(nextPair.Key.lastPickupTime);
						});
					}
					Positions_temp.AddRange (Positions_sublist);
					i = Positions_temp.Count;
				}
                Positions = Positions_temp;
            }
			
			for (int i = 0; i < Positions.Count; ++i) {
				string scoreLabel = string.Empty;
				
				switch (gameMode) {
				case GameMode.ABRace:
					if (Positions[i].Key.currentLap < 1) {
						scoreLabel = "---";
					} else {
						
						// The gap to the leader is shown as a distance. With the leader at
						// DistanceTraveled 0.50, this driver at 0.45 and a track length of 2000,
						// the label is "+" followed by 100 formatted by GetDistance. The leader,
						// and anyone not yet on lap 1, shows "---".
						scoreLabel = (i == 0) ? "---" : ("+"+PlayerProfile.Instance.GetDistance((Positions[0].Key.DistanceTraveled - Positions[i].Key.DistanceTraveled) * trackLength));
					}
					break;
				case GameMode.Knockout:
					if (Positions[i].Key.currentLap < 1) {
						scoreLabel = "---";
					} else {
						scoreLabel = (i == 0) ? "---" : ((Positions[i].Key.KnockedOut) ? ("KO") : ("+"+PlayerProfile.Instance.GetDistance((Positions[0].Key.DistanceTraveled - Positions[i].Key.DistanceTraveled) * trackLength)));
					}
					break;
				case GameMode.Race:
					if (Positions[i].Key.currentLap < 1) {
						scoreLabel = "---";
					} else {
						scoreLabel = (i == 0) ? "---" : ("+"+PlayerProfile.Instance.GetDistance((Positions[0].Key.DistanceTraveled - Positions[i].Key.DistanceTraveled) * trackLength));
					}
					break;
				default:
					scoreLabel = Positions[i].Key.Score.ToString();
					break;
				}
				
				positionLabels[i].SetValues(Positions[i].Key.identifier, scoreLabel, Positions[i].Key.Equals(playerVehicle), -1);
				
				if (Positions[i].Key.Equals(playerVehicle)) {
					if (gameMode != GameMode.Knockout) {
                        playerPosiText.text = (i+1) +"/"+ Positions.Count + " POS";
					} else {
						// In knockout the total counts only drivers who are not knocked out, so
						// the label reads "2/4 POS" while 4 remain.
						playerPosiText.text = (i+1) +"/"+ Positions.Count(p => !p.Key.KnockedOut) + " POS";
					}
				}
			}

			if (TopInfoLabel != null) {
				
				if (gameMode == GameMode.Jam) {
					TopInfoLabel.text = "Gates: "+playerVehicle.Score+"/"+GameSettings.Instance.targetScore;
				}
				else if (gameMode == GameMode.Collector) {
					TopInfoLabel.text = "Score: "+playerVehicle.Score+"/"+GameSettings.Instance.targetScore;
				}
				else if (gameMode == GameMode.ABRace) {
					TopInfoLabel.text = Mathf.RoundToInt(Mathf.Max(0.0f, playerVehicle.DistanceTraveled) * 100.0f) + "%";
				}
				else if (gameMode == GameMode.Race || gameMode == GameMode.Knockout) {
					TopInfoLabel.text = "Laps: "+(playerVehicle.currentLap > GameSettings.Instance.laps ? GameSettings.Instance.laps : playerVehicle.currentLap)+"/"+GameSettings.Instance.laps;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Destroys the vehicles, terrains and TerrainManager, and waits for frame ends so the deferred
	/// Destroy calls take effect. It then loads LoadingScene.
	/// </summary>
	private IEnumerator LoadMenuScene() {
		

		for (int i = 0; i < vehicles.Count; ++i) {
			Destroy(vehicles[i].gameObject);
		}
		
		Terrain[] terrains = FindObjectsOfType<Terrain>();
		for (int i = 0; i < terrains.Length; ++i) {
			Destroy(terrains[i].gameObject);
		}
		
		Destroy(terrainManager);
		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < vehicles.Count; ++i) {
			Resources.UnloadAsset(vehicles[i]);
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Application.LoadLevel("LoadingScene");
		
	}

	/// <summary>
	/// Steps the camera type forward, wrapping from RearAerial back to Chase, and logs the new
	/// view.
	/// </summary>
	public void OnCameraChange() {
        RALVENIXAnalyticsHelper.LogEvent("Camera Button");
		if (carCamera != null) {
			carCamera.Type = (carCamera.Type + 1 > CarCamera.CameraType.RearAerial ? CarCamera.CameraType.Chase : (carCamera.Type + 1));
            RALVENIXAnalyticsHelper.LogEvent("Camera View Screen", carCamera.Type.ToString());
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "camera_" + Extensions.FormatForFirebase (carCamera.Type.ToString()), "source", "ingame_screen");
		}
	}
	
	/// <summary>
	/// Waits half a second of real time, then swaps the reward panel back to the results panel.
	/// </summary>
	IEnumerator rewardhideCoroutine() {
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		
		RewardPanel.gameObject.SetActive(false);
		ResultsPanel.gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Shows the last reward in the list and removes it, so rewards appear from last to first. A
	/// "map" reward fills the panel with the matching map's name and InfoTop; any other kind hides
	/// the panel. With an empty list it hides the reward panel and returns to the results.
	/// </summary>
	public void OnRewardNextButton () {
		if (rewards.Count == 0) {
			StartCoroutine(rewardhideCoroutine());
			return;
		}
		
		int i = rewards.Count - 1;
		
		switch (rewards[i].Key) {
		case "map":
			RewardPanel.gameObject.SetActive(true);
			RewardImage.gameObject.SetActive(false);
			RewardImage2.gameObject.SetActive(true);
			
			string t = string.Empty;
			for (int j = 0; j < GameSettings.Instance.AllMaps.Length; ++j) {
				if (GameSettings.Instance.AllMaps[j].Id == rewards[i].Value) {
					t = GameSettings.Instance.AllMaps[j].Name;
					RewardText2.text = GameSettings.Instance.AllMaps[j].InfoTop;
					break;
				}
			}
			
			RewardText.text = t;
			break;
		default:
			RewardPanel.gameObject.SetActive(false);
			break;
		}
		
		rewards.RemoveAt(i);
	}
	
	public void OnGC () {
		
		StartCoroutine(gcCoroutine());
		
	}
	
	IEnumerator gcCoroutine() {
		
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		
		SocialHelper.Instance.ShowAchievementsUI();
		
	}
	
	
	/// <summary>
	/// Shows the message for 2 scaled seconds, so the wait stops while the game is paused.
	/// </summary>
	public IEnumerator IngameTextShow(string msg) {
		IngameMessageText.text = msg;
		IngameMessage.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		IngameMessage.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the wrong-checkpoint banner for 2 scaled seconds.
	/// </summary>
	public IEnumerator WrongcheckpointShow() {
		
		WrongCheckpoint.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		WrongCheckpoint.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns 12 whenever no career event is set, which is every race outside career.
	/// </summary>
	public float GetCatchupFactor() {
		if (CurrentCareerEvent == null) {
			return 12;
		}
		return CurrentCareerEvent.catchupFactor;
	}

	
	public void NoNetworkAvailable() {
		RALVENIXHelper.NoNetwork ();
	}
	
	
	/// <summary>
	/// When online, opens the feedback panel and records the flag. When offline, it shows the
	/// no-network message, except when called from the rate popup.
	/// </summary>
	public void OnFeedbackButton(bool fromRateUs = false) {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (!fromRateUs)
            {
                RALVENIXHelper.NoNetwork();
            }
        }
        else {
			isFeedbackFromRateUs = fromRateUs;
			feedbackPanel.gameObject.SetActive(true);
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "feedback", "source", "end_screen");
		}
	}
	
	public void OnCollectRewardAndShowLevelEndScreen() {
	}

	/// <summary>
	/// Shows no interstitial after the first career event or after quick race index 0 of any
	/// league.
	/// </summary>
	void ShowInterstit () {
		if (GameSettings.Instance.GameType == GameType.Career) {
			if (GameSettings.Instance.currentCareerEvent == 0) {
				return;
			}
		}
		else if (GameSettings.Instance.GameType == GameType.QUickRace) {
			if (RALVENIXQuickRaceSelection.currentRace == 0) {
				return;
			}
		}

		AdvertManager.Instance.ShowInterstitial();
	}

	/// <summary>
	/// Moves from the results to the level-end screen. It logs the move, refreshes coins, shows the
	/// banner and interstitial, and sets up the daily reward controls. It then hides the Results
	/// child (RestartGame shows it again), saves, and sets startSource for the next start.
	/// </summary>
	public void OnShowLEScreen() {
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("interim_and_win_screen_action", "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "tap", "next");
		RALVENIXAnalyticsHelper.LogEvent ("game_over_screen", "end_screen_" + (posi <= 3 ? "win" : "lose"), RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.GameType));
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("game_over_screen", "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[3], "screen", "level_" + (posi <= 3 ? "cleared" : "failed"));

		Coins.text = string.Format("{0}", PlayerProfile.Instance.Coins);

		RALVENIXAdHelper.ShowBanner ();

		ShowInterstit ();

		lePanel.gameObject.SetActive(true);
		blip.SetActive(G2WDR.isRewardAvailable);
		// The daily reward button stays visible while lastClaimedDay is below MaxDays.
		dailyRewardButton.SetActive(G2WDR.Instance.lastClaimedDay < G2WDR.MaxDays);
		
		ResultsPanel.transform.Find("Results").gameObject.SetActive(false);
		
		YoYoPanel.SetActive(true);
		PlayerProfile.Instance.Save();
		startSource = "End Screen"+WinLose ();
	}

	public Color activeColor;

	/// <summary>
	/// Highlights the left-hand images, resets the right-hand ones to white and stores FlipControls
	/// as false; OnRightHandSelect does the mirror image.
	/// </summary>
	public void OnLeftHandSelect () {
		foreach (Image i in righthandimages) {
			i.GetComponent<Image>().color = Color.white;
		}

		foreach (Image i in lefthandimages) {
			i.GetComponent<Image>().color = activeColor;
		}
		PlayerProfile.Instance.FlipControls = false;
	}
	
	public void OnRightHandSelect () {
		foreach (Image i in righthandimages) {
			i.GetComponent<Image>().color = activeColor;
		}

		foreach (Image i in lefthandimages) {
			i.GetComponent<Image>().color = Color.white;
		}
		PlayerProfile.Instance.FlipControls = true;
	}

	/// <summary>
	/// For career, copies the next event's settings into GameSettings and loads LoadingScene. For
	/// quick races, hands over to RALVENIXQuickRaceSelection.NextLevel. Either path stops early
	/// when HasExhaustedGracePlays returns true for the level just played.
	/// </summary>
	public void OnNextLevel () {
		if (GameSettings.Instance.GameType == GameType.Career) {
			if (RALVENIXHelper.HasExhaustedGracePlays ("career-" + (GameSettings.Instance.currentCareerEvent + 1))) {
				return;
			}
			// On the final career event, Next goes to the menu's credits with the game-over overlay.
			if (GameSettings.Instance.currentCareerEvent == CareerSettings.Instance.Career.Length - 1) {
				GameSettings.Instance.lastEvent = GameSettings.LastEvent.Credits;
				StartCoroutine (menuCoroutine ());
				return;
			}
			GameSettings.Instance.GameType = GameType.Career;
			GameSettings.Instance.lastEvent = GameSettings.LastEvent.Career;
			CareerSettings.sCareerEvent career = CareerSettings.Instance.Career [GameSettings.Instance.currentCareerEvent + 1];
			GameSettings.Instance.GameMode = career._GameMode;
			PlayerProfile.Instance.LastPlayedCareerLevel = GameSettings.Instance.currentCareerEvent = GameSettings.Instance.currentCareerEvent + 1;
			// Career difficulty is scaled by 3, so an event difficulty of 0.5 becomes 1.5.
			GameSettings.Instance.difficulty = career._Difficulty * 3.0f;
			GameSettings.Instance.opponents = OpponentsType.Random;
			// The driver count is the event's opponents plus the player.
			GameSettings.Instance.NumberOfDrivers = career._Opponents.Length + 1;
			// Track modes take the lap count; Jam, Collector and Freeride take the checkpoint
			// count.
			if (GameSettings.Instance.GameMode == GameMode.Race || GameSettings.Instance.GameMode == GameMode.Knockout || GameSettings.Instance.GameMode == GameMode.ABRace) {
				GameSettings.Instance.laps = career._Laps;
			} else {
				GameSettings.Instance.checkpointAmmount = career._CheckPointAmmount;
			}
			GameSettings.Instance.mapPath = CareerSettings.Instance.GetMap (GameSettings.Instance.currentCareerEvent);
			GameSettings.Instance.raceTrack = career._TrackNumber;
			PlayerProfile.Instance.Save ();
			startSource = "EndScreen" + WinLose ();
			SceneManager.LoadScene ("LoadingScene");
		} else {
			if (RALVENIXHelper.HasExhaustedGracePlays ("qr-" + RALVENIXQuickRaceSelection.LeagueSelected + "-" + (RALVENIXQuickRaceSelection.currentRace + 1))) {
				return;
			}
			// When NextLevel returns false, no further quick race follows: the pro league goes
			// home, and the other leagues go to level select.
			if (!RALVENIXQuickRaceSelection.NextLevel ()) {
				if (RALVENIXQuickRaceSelection.LeagueSelected == RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague) {
					MenuFunction ();
				} else {
					LSFunction ();
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the coin label and the daily reward marker.
	/// </summary>
	void UpdateBlipStatus (){
		Coins.text = string.Format("{0}", PlayerProfile.Instance.Coins);
		blip.SetActive(G2WDR.isRewardAvailable);
	}
	/// <summary>
	/// Passes this object to the daily reward UI.
	/// </summary>
	public void OnShowDR () {
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("daily_reward_collect", "tap", "endscreen");
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "daily_reward", "source", "end_screen");
		G2WDR.Instance.ShowDRUI(gameObject);
	}

	/// <summary>
	/// IsDirectGarage is set before MenuFunction, which then skips the home tap event.
	/// </summary>
	public void OnShowGarageDirectLE () {
		RALVENIXAnalyticsHelper.LogEvent ("Open Garage", "Source", "Level End");
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("open_garage", "source", "end_screen");
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "garage", "source", "end_screen");
		RALVENIXHelper.IsDirectGarage = true;
		MenuFunction ();
	}

	/// <summary>
	/// Closes the options. If they were opened from level end (isOptionsFromLE), it returns to the
	/// results panel and clears the flag; otherwise it returns to the pause panel. A lost
	/// optionsPanel reference is looked up again through the Options component.
	/// </summary>
	public void OnSettingsBack() {
		Debug.Log ("ESCAPEIGNOREHHHMMMMMM");
		if (isOptionsFromLE) {
			if (optionsPanel == null) {
				optionsPanel = GameObject.FindObjectOfType<Options> ().gameObject;
			}
			if (optionsCanvas != null) {
				optionsCanvas.SetActive(false);
			}
			optionsPanel.gameObject.SetActive(false);
			this.ResultsPanel.gameObject.SetActive(true);
			isOptionsFromLE = false;
		} else {
			if (optionsPanel == null) {
				optionsPanel = GameObject.FindObjectOfType<Options>().gameObject;
			}
			Debug.Log ("ESCAPEIGNOREHHHMMMMMM111111111111111111");
			if (optionsCanvas != null) {
				optionsCanvas.SetActive(false);
			}
			optionsPanel.gameObject.SetActive(false);
			this.PausePanel.gameObject.SetActive(true);
			Debug.Log ("ESCAPEIGNOREHHHMMMMMM2222222222222222222");
		}
		
	}
	
	/// <summary>
	/// Works only when online. It logs the attempt and starts the purchase; the callback hides the
	/// wait message and passes the result to ComboPurchaseHandler.
	/// </summary>
	public void OnComboPurchase() {

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			RALVENIXAnalyticsHelper.LogEvent ("Get IAP All Cars + No Ads", "Source", "End Screen");
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_get", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "source", "end_screen", "product_id", "com.ralnovan.rhcc.combo", "iap_price", comboDollarCost.text, "iap_name", "musthave");
			InAppManager.Instance.PurchaseProduct ("com.ralnovan.rhcc.combo", false, delegate(PurchaseResponse r) {
				RALVENIXHelper.HideWaitMessage ();
				ComboPurchaseHandler (r);
			});
		} else {
			RALVENIXHelper.NoNetwork ();
		}
	}
	
	/// <summary>
	/// RESULT_OK and RESULT_ITEM_ALREADY_OWNED both grant the combo: ads turn off, cars 0 to 5
	/// unlock, ComboPurchased is saved and the buttons refresh. A user cancel does nothing, and any
	/// other result shows the localized purchase error.
	/// </summary>
	public void ComboPurchaseHandler(PurchaseResponse r) {
		
		switch (r) {
		case PurchaseResponse.RESULT_OK:
		case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
			PlayerProfile.Instance.ShowAds = 0;
			RALVENIXAdHelper.DestroyAds ();
			for (int i = 0; i < 6; ++i) {
				PlayerProfile.Instance.UnlockCar(i, false, true);
			}
			PlayerProfile.Instance.ComboPurchased = true;
			PlayerProfile.Instance.Save();
			UpdatePurchaseUI ();
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP All Cars + No Ads", "Current level played", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.GameType));
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP All Cars + No Ads", "Source", "Level End");
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP All Cars + No Ads", "Gameplays", RALVENIXHelper.LaunchCount.ToString());
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP All Cars + No Ads", "Session", RALVENIXHelper.SessionCount.ToString());
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_buy", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "source", "end_screen", "product_id", "com.ralnovan.rhcc.combo", "iap_price", comboDollarCost.text, "iap_name", "musthave");
			
			break;
		case PurchaseResponse.RESULT_USER_CANCEL:
			break;
		default:
			RALVENIXHelper.ShowAlert(Locale.Get ("dialog.title.Purchaseerror"), Locale.Get ("dialog.message.Purchaseerror"));
			break;
		}
	}

	/// <summary>
	/// Works like OnComboPurchase for the remove-ads product, sending the result to
	/// RemoveAdsHandler.
	/// </summary>
	public void OnRemoveAdsPurchase() {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			RALVENIXAnalyticsHelper.LogEvent ("Get IAP Remove Ads", "Source", "End Screen");
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_get", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "source", "end_screen", "product_id", "com.ralnovan.rhcc.removeads", "iap_price", removeAdsDollarCost.text, "iap_name", "essential");
			InAppManager.Instance.PurchaseProduct ("com.ralnovan.rhcc.removeads", false, delegate(PurchaseResponse r) {
				RALVENIXHelper.HideWaitMessage ();
				RemoveAdsHandler (r);
			});
		} else {
			RALVENIXHelper.NoNetwork ();
		}
	}
	
	/// <summary>
	/// Handles results like ComboPurchaseHandler, but a success only turns ads off and hides the
	/// remove-ads button.
	/// </summary>
	private void RemoveAdsHandler(PurchaseResponse r) {
		
		switch (r) {
		case PurchaseResponse.RESULT_OK:
		case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
			PlayerProfile.Instance.ShowAds = 0;
			RALVENIXAdHelper.DestroyAds ();
			
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP Remove Ads", "Current level played", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.GameType));
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP Remove Ads", "Source", "End Screen");
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP Remove Ads", "Gameplays", RALVENIXHelper.LaunchCount.ToString());
			RALVENIXAnalyticsHelper.LogEvent ("Buy IAP Remove Ads", "Session", RALVENIXHelper.SessionCount.ToString());
			PlayerProfile.Instance.Save();
			RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_buy", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [1], "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.GameType) [3], "source", "end_screen", "product_id", "com.ralnovan.rhcc.removeads", "iap_price", removeAdsDollarCost.text, "iap_name", "essential");
			removeAdsButton.SetActive (PlayerProfile.Instance.ShowAds == 1);
			break;
		case PurchaseResponse.RESULT_USER_CANCEL:
			break;
		default:
			RALVENIXHelper.ShowAlert(Locale.Get ("dialog.title.Purchaseerror"), Locale.Get ("dialog.message.Purchaseerror"));
			break;
		}
	}

	/// <summary>
	/// Runs the action stored by OnRestartFromPause, OnLSFromPause or OnMenuFromPause; without one,
	/// nothing happens.
	/// </summary>
	public void OnPopupYes () {
		if (popupConfirmAction != null) {
			popupConfirmAction.Invoke();
		}
	}

	public void OnPopupNo () {
		popupConfirmAction = null;
	}

	/// <summary>
	/// Goes straight to LoadingScene with lastEvent set to Menu and IsDirectShop set, without the
	/// half-second wait used by menuCoroutine.
	/// </summary>
	public void OnShop () {
		RALVENIXHelper.IsDirectShop = true;
		RALVENIXAnalyticsHelper.LogFirebaseEvent ("screen_button_tap", "button_name", "store", "source", "end_screen");
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.Menu;
		GameSettings.Instance.loadmenu = true;
		Application.LoadLevel("LoadingScene");
	}

	public void HideShop() {
		shop.SetActive(false);
	}
	
	/// <summary>
	/// Cancels any pending hide, so the message stays up for 2 seconds after the latest knockout.
	/// For n = 2 the text is "2" followed by the "format.2" text, then "Opponent Eliminated" on a
	/// new line.
	/// </summary>
	public void OpponentKnockedOut(int n) {
		CancelInvoke ("HideEliminatedMsg");
		lblOpponentEliminated.gameObject.SetActive (true);
		lblOpponentEliminated.text = string.Format ("{0}{1}\nOpponent Eliminated", n, Locale.Get("format."+n));
		Invoke ("HideEliminatedMsg", 2f);
	}

	void HideEliminatedMsg () {
		lblOpponentEliminated.gameObject.SetActive (false);
	}

	void OnGUI () {
	}
}
