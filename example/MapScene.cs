// The host's part, the map scenes (GreenFields, Hawaii, SandDunes, RedRock3): the reference terrain
// with each mode's checkpoints, gates, items, spawn points and objects, the race HUD, pause, results,
// end-screen and options panels GameLogic drives, the on-screen controls, camera and sound objects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Terrain size (x and z) of every map; the reference terrain's corner sits at -half.</summary>
	public const float MapSize = 500f;
	/// <summary>
	/// Number of drivers in a race. It sizes the HUD standings rows, the results rows and the
	/// places in every spawn set, so changing it changes all three together.
	/// </summary>
	public const int Drivers = 6;

	/// <summary>
	/// Builds one race scene for the named map between Begin and End: the camera with its effects
	/// and music, the reference terrain, the GameLogic object, and the canvas panels whose parts
	/// GameLogic is handed. The map name is used only by ReferenceTerrain, where it names the
	/// terrain object and decides whether the Hawaii water-trigger object is added.
	/// </summary>
	static void BuildMap(string map)
	{
		Begin();
		Camera cam = MainCamera();
		cam.gameObject.AddComponent<Bloom>();
		// Rain, its collision object and the camera effects hang under the camera and are passed
		// false, as the panels that start hidden are.
		Obj("Rain", cam.gameObject, false);
		Obj("Rain_coll", cam.gameObject, false);
		Obj("Camera_Effects", cam.gameObject, false);
		MusicEmitter music = cam.gameObject.AddComponent<MusicEmitter>();
		music.FMOD_event = new[] { "event:/Music/Race1", "event:/Music/Race2" };
		music.FMOD_event_parameter = "Intensity";
		// The race music is the camera's emitter's; the sound manager here has no pool of its own.
		SoundManagerObject().musicPool = new string[0];
		// The terrain has to exist before GameLogic is created, because GameLogic is handed it two
		// lines later.
		GameObject reference = ReferenceTerrain(map);
		EventSystem sys = EventSystemObject();
		// GameLogic's UI fields are filled only by BuildHud, BuildPause, BuildResults and
		// BuildEndScreen below, so those calls must come after this line.
		GameLogic g = Root("GameLogic").AddComponent<GameLogic>();
		g.referenceTerrain = reference;
		g.evSys = sys;
		g.StartCamera = Root("StartCamera");
		g.activeColor = new Color(1f, 0.5411765f, 0f);
		g.WorldArrow = Obj("WorldArrow", cam.gameObject);
		// The compass camera, the GUI arrow and both particle systems share one root, CompassRig,
		// rather than hanging under the camera or the terrain.
		GameObject rt = Root("CompassRig");
		g.RTCam = Obj("RTCam", rt);
		g.GUIArrow = Obj("GUIArrow", rt);
		GameObject target = Obj("GUIArrowTarget", g.GUIArrow);
		target.AddComponent<SpriteRenderer>();
		g.GUIArrowTarget = target;
		g.groundParticleSystem = Obj("GroundParticles", rt);
		g.groundParticleSystem.AddComponent<ParticleSystem>();
		g.waterParticleSystem = Obj("WaterParticles", rt);
		g.waterParticleSystem.AddComponent<ParticleSystem>();
		GameObject sounds = Root("Sounds");
		// One MenuSound serves two places: GameLogic's GUISounds and the class-wide guiSound
		// field, which BuildMenu also sets for the menu scene.
		g.GUISounds = guiSound = sounds.AddComponent<MenuSound>();
		g.Voices = sounds.AddComponent<VoiceEmitter>();

		// Each builder adds its panels to the canvas in turn, so the dialog from BuildDialog comes
		// last, after the HUD, pause, results and end-screen panels.
		GameObject canvas = Root("Canvas");
		BuildHud(g, canvas);
		BuildPause(g, canvas);
		BuildResults(g, canvas);
		BuildEndScreen(g, canvas);
		BuildDialog(canvas);
		End();
	}

	/// <summary>
	/// Lays out the in-race HUD under one HUD object: the on-screen controls, the compass, the info
	/// labels, one standings row per driver, the countdown, the messages, and the pause, camera and
	/// rescue buttons.
	/// </summary>
	static void BuildHud(GameLogic g, GameObject canvas)
	{
		GameObject hud = UI("HUD", canvas);
		GameObject controls = UI("Controls", hud);
		// The InputManager sits on the HUD and points at Controls. The same Controls object
		// becomes GameLogic's controlsPanel, so both refer to one set of on-screen controls.
		InputManager input = hud.AddComponent<InputManager>();
		input.InputHolder = controls;
		g.controlsPanel = controls;
		g.CompassPanel = Img("CompassPanel", hud);
		g.Compass = Img("Compass", g.CompassPanel.gameObject).gameObject;
		g.DistanceLabel = Label("Distance", g.CompassPanel.gameObject);
		g.TopInfoLabel = Label("Text", Img("TopInfo", hud).gameObject);
		g.playerSpeed = Label("Text", Img("Speed", hud).gameObject);
		g.playerPosiText = Label("Text", Img("Position", hud).gameObject);
		g.PositionsLabel = Label("Positions", hud);
		g.positionLabels = new PositionLabel[Drivers];
		// With Drivers at 6, the rows are Position0 to Position5, all under the Positions label.
		for (int i = 0; i < Drivers; i++) g.positionLabels[i] = PositionRow("Position" + i, g.PositionsLabel.gameObject);
		g.CountDownPanel = Img("CountDown", hud);
		g.CountDownPanel.gameObject.AddComponent<Animator>();
		// The countdown text starts at "3". The Animator added to its panel gets no controller
		// here.
		g.CountDownLabel = Label("Text", g.CountDownPanel.gameObject, "3", true);
		g.IngameMessage = Img("IngameMessage", hud, false);
		g.IngameMessageText = Label("Text", g.IngameMessage.gameObject);
		g.WrongCheckpoint = Img("WrongCheckpoint", hud, false);
		g.lblOpponentEliminated = Label("OpponentEliminated", hud);
		// The knocked-out label gets its component first and is then switched off, so it starts
		// hidden.
		g.lblOpponentEliminated.gameObject.AddComponent<KnockedOutLabel>();
		g.lblOpponentEliminated.gameObject.SetActive(false);
		g.PauseButton = Btn("Pause", hud, C(g, "OnPause", true));
		g.CameraChangedButton = Btn("CameraChange", hud, C(g, "OnCameraChange")).gameObject;
		g.Rescue = Btn("Rescue", hud, C(g, "RestartGame"));
		g.h2pPanel = UI("HowToPlay", hud, false);
		// Each hand-choice array holds one image, the button's own.
		g.lefthandimages = new[] { Btn("LeftHand", g.h2pPanel, C(g, "OnLeftHandSelect")).image };
		g.righthandimages = new[] { Btn("RightHand", g.h2pPanel, C(g, "OnRightHandSelect")).image };
	}

	/// <summary>
	/// Builds the pause panel with its sliders and its Resume, Restart, LevelSelect, Menu and
	/// Settings buttons, plus the confirm popup and the options canvas it opens.
	/// </summary>
	static void BuildPause(GameLogic g, GameObject canvas)
	{
		g.PausePanel = Img("PausePanel", canvas);
		GameObject pp = g.PausePanel.gameObject;
		PausePanel p = pp.AddComponent<PausePanel>();
		// Each slider's handler ignores the new value v and calls the PausePanel method with true.
		// The volume sliders run from 0 to 1 and brake assist from 0 to 3.
		p.sfxSlider = Sld("SFX", pp, 0, 1, v => p.OnSoundVolume(true));
		p.MusicSlider = Sld("Music", pp, 0, 1, v => p.OnMusicVolume(true));
		p.steeringBrake = Sld("BrakeAssist", pp, 0, 3, v => p.OnBrakeAssist(true));
		Btn("Resume", pp, C(g, "ResumeGA"), C(g, "OnResume"));
		// The confirm popup is a canvas child beside the pause panel, so hiding the pause panel
		// leaves it visible.
		GameObject confirm = UI("ConfirmPopup", canvas, false);
		// Yes and No each call GameLogic first and then hide the popup.
		Btn("Yes", confirm, C(g, "OnPopupYes"), C(confirm, "SetActive", false));
		Btn("No", confirm, C(g, "OnPopupNo"), C(confirm, "SetActive", false));
		// Restart, LevelSelect and Menu each report their choice to GameLogic and then open the
		// confirm popup, whose Yes and No make the next calls.
		Btn("Restart", pp, C(g, "OnRestartFromPause"), C(confirm, "SetActive", true));
		Btn("LevelSelect", pp, C(g, "OnLSFromPause"), C(confirm, "SetActive", true));
		Btn("Menu", pp, C(g, "OnMenuFromPause"), C(confirm, "SetActive", true));

		// The options panel shown from the pause and end screens
		g.optionsCanvas = UI("OptionsCanvas", canvas, false);
		GameObject om = UI("OptionsMenu", g.optionsCanvas);
		g.optionsPanel = om;
		// Settings runs its handler, shows the options canvas and hides the pause panel, in that
		// order.
		Btn("Settings", pp, C(g, "SettingsGA"), C(g.optionsCanvas, "SetActive", true), C(pp, "SetActive", false));
		// Back on the options panel runs Options' own back step and then OnSettingsBack on
		// GameLogic.
		BuildOptionsPanel(om, C(g, "OnSettingsBack"));
	}

	/// <summary>
	/// Builds the pre-results panel, the results panel with one row per driver, the reward panel,
	/// and the rate-us and feedback popups.
	/// </summary>
	static void BuildResults(GameLogic g, GameObject canvas)
	{
		g.PreResultsPanel = Img("PreResults", canvas);
		g.PreResultsPanelStateLabel = Label("Text", Img("State", g.PreResultsPanel.gameObject).gameObject);
		g.stLabel = Label("st", g.PreResultsPanel.gameObject);
		g.placeLabel = Label("place", g.PreResultsPanel.gameObject);
		// Continue on the pre-results panel calls UpdateRewards.
		Btn("Continue", g.PreResultsPanel.gameObject, C(g, "UpdateRewards"));

		g.ResultsPanel = Img("ResultsPanel", canvas, false);
		GameObject rp = g.ResultsPanel.gameObject;
		GameObject results = UI("Results", rp);
		g.ResultTitle = Label("Title", results);
		g.ResultLabel = Label("Label", results);
		g.levelClearedText = Label("LevelCleared", results);
		g.ResultsScoreLabel = Label("ScoreLabel", results);
		g.ResultsPosition = Label("Position1", results);
		g.ResultsPosition2 = Label("Position2", results);
		g.ResultsPosition3 = Label("Position3", results);
		g.ResultsPosition4 = Label("Position4", results);
		g.ResultsShield = Img("Shield", results);
		g.ResultsShield2 = Img("Shield2", results);
		g.ResultsStars = new[] { Img("Star1", results), Img("Star2", results), Img("Star3", results) };
		g.resultsPositionLabels = new ResultsPositionLabel[Drivers];
		// Results rows are Result0 to Result5, built beside the title and position labels in the
		// Results holder.
		for (int i = 0; i < Drivers; i++) g.resultsPositionLabels[i] = ResultsRow("Result" + i, results);
		g.ResultsCareerItemsHolder = UI("CareerItems", results);
		g.ResultsCareerBadges = new[] { Img("Badge1", g.ResultsCareerItemsHolder), Img("Badge2", g.ResultsCareerItemsHolder), Img("Badge3", g.ResultsCareerItemsHolder) };
		g.ResultsQuickRaceImages = new[] { Img("QR1", results), Img("QR2", results), Img("QR3", results) };
		GameObject reward = UI("Reward", results);
		reward.AddComponent<HorizontalLayoutGroup>();
		g.ResultsCareerRewardText = Label("Text", reward, "0", true);
		g.ResultsCareerRewardDoubler = Btn("DoubleReward", results, C(g, "OnDoubleReward"));
		g.ResultsRestartButton = Btn("Restart", results, C(g, "OnRestartFromInterim"));
		g.nextButton = Btn("Next", results, C(g, "OnShowLEScreen"));

		g.RewardPanel = Img("RewardPanel", canvas, false);
		GameObject rw = g.RewardPanel.gameObject;
		g.RewardImage = UI<RawImage>("RewardImage", rw);
		g.RewardImage2 = Img("RewardImage2", rw);
		g.RewardText = Label("RewardText", rw);
		g.RewardText2 = Label("RewardText2", rw);
		g.RewardButton = Btn("RewardNext", rw, C(g, "OnRewardNextButton"));

		g.rateUsPopup = UI("RateUs", canvas, false);
		Btn("Rate", g.rateUsPopup, C(g, "RateNow"));
		Btn("Later", g.rateUsPopup, C(g, "RateLater"));
		Btn("Dislike", g.rateUsPopup, C(g, "RateDislike"));
		g.feedbackPanel = UI("Feedback", canvas, false);
		// Send does two things: a wired call hides the feedback panel, and a listener added at run
		// time calls the helper's feedback method.
		Btn("Send", g.feedbackPanel, C(g.feedbackPanel, "SetActive", false)).onClick.AddListener(RALVENIXHelper.FeedBackUrl);
	}

	/// <summary>The level-end screen: coins, next level, replay, level select, home, garage, daily reward, shop, feedback, promo.</summary>
	static void BuildEndScreen(GameLogic g, GameObject canvas)
	{
		// The end-screen buttons call GameLogic directly. Feedback passes false to
		// OnFeedbackButton.
		g.lePanel = UI("LevelEnd", canvas, false);
		GameObject le = g.lePanel;
		g.Coins = Label("Coins", le, "0");
		Btn("NextLevel", le, C(g, "OnNextLevel"));
		Btn("Replay", le, C(g, "OnRestartFromLE"));
		Btn("LevelSelect", le, C(g, "OnLSFromLE"));
		Btn("Home", le, C(g, "OnMenuFromLE"));
		Btn("Garage", le, C(g, "OnShowGarageDirectLE"));
		Btn("Shop", le, C(g, "OnShop"));
		Btn("Feedback", le, C(g, "OnFeedbackButton", false));
		g.dailyRewardButton = Btn("DailyReward", le, C(g, "OnShowDR")).gameObject;
		// Blip is an image on the daily-reward button and is passed false, so it starts hidden.
		g.blip = Img("Blip", g.dailyRewardButton, false).gameObject;
		g.comboButton = Btn("Combo", le, C(g, "OnComboPurchase")).gameObject;
		// The combo and remove-ads buttons each hold their own Cost label as a child.
		g.comboDollarCost = Label("Cost", g.comboButton);
		g.removeAdsButton = Btn("RemoveAds", le, C(g, "OnRemoveAdsPurchase")).gameObject;
		g.removeAdsDollarCost = Label("Cost", g.removeAdsButton);
		g.YoYoPanel = UI("YoYo", le, false);
		YoyoCaching yoyo = g.YoYoPanel.AddComponent<YoyoCaching>();
		// The promo link is given an empty target string. YoyoCaching is handed that link.
		yoyo.yoyo = Link("Promo", g.YoYoPanel, LinkButton.LinkType.YoYo, "");
		g.shop = UI("Shop", canvas, false);
		Btn("Close", g.shop, C(g, "HideShop"));
		// The daily-reward container starts empty. The panel prefab is built once and also
		// registered under UI/DailyReward.
		g.DRParentContainer = UI("DailyRewardContainer", canvas);
		g.DRPrefab = DailyRewardPrefab();
	}

	/// <summary>A standings row: Text children Name and Value, and a Stars holder of three.</summary>
	static PositionLabel PositionRow(string name, GameObject parent)
	{
		// The row's component is added last, once its Name, Value and Stars children are in place.
		GameObject row = UI(name, parent);
		Label("Name", row);
		Label("Value", row);
		Stars(row);
		return row.AddComponent<PositionLabel>();
	}

	/// <summary>A results row: Place, Name, Value (time or score), Car, and a Stars holder.</summary>
	static ResultsPositionLabel ResultsRow(string name, GameObject parent)
	{
		GameObject row = UI(name, parent);
		foreach (string column in new[] { "Place", "Name", "Value", "Car" }) Label(column, row);
		Stars(row);
		return row.AddComponent<ResultsPositionLabel>();
	}

	static void Stars(GameObject row)
	{
		GameObject stars = UI("Stars", row);
		// Star names are one-based: Star1, Star2 and Star3.
		for (int i = 1; i <= 3; i++) Img("Star" + i, stars);
	}

	/// <summary>The daily-reward panel prefab GameLogic instantiates into its container.</summary>
	static Transform DailyRewardPrefab()
	{
		// This is built as a prefab, not in the scene, so the component's label fields point at
		// objects inside the prefab.
		GameObject dr = EngineHost.CreatePrefab("DailyReward");
		G2WDR d = dr.AddComponent<G2WDR>();
		d.dayLabel = Label("Day", dr);
		d.rewardLabel = Label("Reward", dr);
		Btn("Claim", dr, C(d, "OnClaim"));
		EngineHost.RegisterPrefab("UI/DailyReward", dr);
		return dr.transform;
	}

	// ---- the reference terrain ----

	/// <summary>Gentle periodic hills, so the 3x3 tiles join; 0..1 of the terrain height.</summary>
	public static float Hill(float u, float v)
	{
		// Worked values: at u = v = 0, sin is 0, giving 0.3. The value stays between 0.2 and 0.4.
		// At u = 0 and u = 1 it is the same, because sin(0) = sin(4π), so opposite edges match.
		return 0.3f + 0.1f * Mathf.Sin(u * Mathf.PI * 4f) * Mathf.Cos(v * Mathf.PI * 4f);
	}

	static GameObject ReferenceTerrain(string map)
	{
		// With 65 samples per side, sample x sits at x/64, running from 0 to 1 inclusive.
		const int res = 65;
		var data = new TerrainData();
		data.heightmapResolution = res;
		data.size = new Vector3(MapSize, 40f, MapSize);
		var heights = new float[res, res];
		// The heightmap is indexed [row, column], so z is the row and x the column.
		for (int z = 0; z < res; z++)
			for (int x = 0; x < res; x++)
				heights[z, x] = Hill(x / (res - 1f), z / (res - 1f));
		data.SetHeights(0, 0, heights);
		GameObject t = Root(map + " Terrain");
		// The corner at (-250, 0, -250) centres the 500-wide terrain on the origin. That is the
		// layout Ground's +0.5 offset assumes when it maps world positions to 0..1.
		t.transform.position = new Vector3(-MapSize / 2, 0, -MapSize / 2);
		t.AddComponent<Terrain>().terrainData = data;

		GameObject scenery = Obj("Scenery", t);
		Obj("Rocks", scenery).AddComponent<MeshRenderer>();
		// Only Hawaii gets a WaterTriggers object.
		if (map == "Hawaii") Obj("WaterTriggers", t);

		GameObject race = Obj("Race", t);
		// Race track "0" is a circuit of 8 checkpoints at radius 150 and track "1" a circuit of 6
		// at radius 100. ABRace's single track is an open line of 6.
		Track(Obj("0", race), Ring(8, 150f), true);
		Track(Obj("1", race), Ring(6, 100f), true);
		Track(Obj("0", Obj("ABRace", t)), Line(6), false);
		// Jam gets 12 gates, Collector 12 items and Freeride 4 points.
		Field(Obj("Jam", t), "Gate", 12);
		Field(Obj("Collector", t), "Item", 12);
		Field(Obj("Freeride", t), "Point", 4);
		return t;
	}

	/// <summary>
	/// Places n points evenly around the origin, starting on +z. Ring(8, 150) starts at (0, 0,
	/// 150), and its second point is at about (106.1, 0, 106.1).
	/// </summary>
	static List<Vector3> Ring(int n, float radius)
	{
		var list = new List<Vector3>();
		for (int i = 0; i < n; i++)
		{
			float a = i * Mathf.PI * 2f / n;
			list.Add(new Vector3(Mathf.Sin(a) * radius, 0, Mathf.Cos(a) * radius));
		}
		return list;
	}

	static List<Vector3> Line(int n)
	{
		var list = new List<Vector3>();
		// Points run diagonally, 72 apart on each axis, from (-180, 0, -180) to (180, 0, 180) for
		// n = 6.
		for (int i = 0; i < n; i++) list.Add(new Vector3(-180f + i * 72f, 0, -180f + i * 72f));
		return list;
	}

	static Vector3 Ground(Vector3 p)
	{
		// Converts world x and z into the terrain's 0..1 sample space and scales by its height of
		// 40. At the origin, u = v = 0.5 gives 0.3 × 40 = 12.
		p.y = Hill(p.x / MapSize + 0.5f, p.z / MapSize + 0.5f) * 40f;
		return p;
	}

	/// <summary>A track: numbered checkpoints (triggers), a spawn set of six facing the first, objects and a spline.</summary>
	static void Track(GameObject track, List<Vector3> points, bool circuit)
	{
		GameObject cps = Obj("Checkpoints", track);
		for (int i = 0; i < points.Count; i++)
		{
			GameObject cp = Obj("Checkpoint" + i, cps);
			cp.transform.position = Ground(points[i]);
			cp.AddComponent<CheckPoint>();
			Trigger(cp, 12f);
		}
		// A circuit approaches its first checkpoint from the last one. An open track mirrors the
		// second point behind the first, so it needs at least two points. For Line(6) this gives
		// from = (-252, 0, -252).
		Vector3 first = points[0], from = circuit ? points[points.Count - 1] : points[0] - (points[1] - points[0]);
		// The spawn set sits 60% of the way from "from" to the first checkpoint and faces it.
		Spawns(Obj("SpawnPoints", track), Vector3.Lerp(from, first, 0.6f), first);
		// The barrier sits 30% of the way along the same approach, behind the spawns.
		Obj("Barrier", Obj("Objects", track)).transform.position = Ground(Vector3.Lerp(from, first, 0.3f));
		Obj("CurvySpline", Obj("Spline", track)).AddComponent<CurvySpline>();
	}

	/// <summary>Jam gates, Collector items or Free-ride points scattered over the map, a spawn set and objects.</summary>
	static void Field(GameObject mode, string kind, int count)
	{
		GameObject cps = Obj("Checkpoints", mode);
		for (int i = 0; i < count; i++)
		{
			GameObject cp = Obj(kind + i, cps);
			// An outward spiral: the angle grows 2.4 radians per step and the radius 15 units. For
			// i = 11 the radius is 225, still inside the 250 half-size.
			float a = i * 2.4f, r = 60f + 15f * i;
			cp.transform.position = Ground(new Vector3(Mathf.Sin(a) * r, 0, Mathf.Cos(a) * r));
			// Only gates and items get a component and a trigger. "Point" entries stay as bare
			// positioned objects.
			if (kind == "Gate")
			{
				Gate gate = cp.AddComponent<Gate>();
				GameObject fx = Obj("Particles", cp);
				gate.particles = new[] { fx.AddComponent<ParticleSystem>() };
				Trigger(cp, 8f);
			}
			else if (kind == "Item")
			{
				Collectible item = cp.AddComponent<Collectible>();
				item.token = Obj("Token", cp);
				Trigger(cp, 4f);
			}
		}
		// Field modes spawn at the origin, facing +z.
		Spawns(Obj("SpawnPoints", mode), Vector3.zero, new Vector3(0, 0, 60f));
		Obj("Props", Obj("Objects", mode));
	}

	/// <summary>One spawn set (the game picks a set at random) of six places in two columns, facing ahead.</summary>
	static void Spawns(GameObject spawnPoints, Vector3 at, Vector3 ahead)
	{
		GameObject set = Obj("Set0", spawnPoints);
		// at and ahead must differ, or forward becomes a zero vector.
		Vector3 forward = (ahead - at).normalized;
		// Points to the right of forward. For forward = +z the cross product is (1, 0, 0).
		Vector3 side = Vector3.Cross(Vector3.up, forward);
		Quaternion facing = Quaternion.LookRotation(forward);
		for (int i = 0; i < Drivers; i++)
		{
			GameObject p = Obj("Spawn" + i, set);
			// Even spawns go 4 to the left and odd ones 4 to the right. The integer i/2 sets the
			// row, each row 8 further back, so spawns 4 and 5 end up 16 behind the first row.
			p.transform.position = Ground(at + side * (i % 2 == 0 ? -4f : 4f) - forward * (i / 2) * 8f);
			p.transform.rotation = facing;
		}
	}

	static void Trigger(GameObject go, float radius)
	{
		CapsuleCollider c = go.AddComponent<CapsuleCollider>();
		c.isTrigger = true;
		c.radius = radius;
		// A height of twice the radius makes the capsule a sphere of that radius.
		c.height = radius * 2f;
	}
}
