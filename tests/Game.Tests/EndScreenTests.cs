using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

// The rest of the race: pause and resume, the pause panel's routes through the confirm popup, the end
// screens' routes, medal colours, rate-us, feedback, double reward, end-screen purchases and offline grace plays,
// tapped through the example's map scene.
public class EndScreenTests
{
	[Fact]
	public void PauseButtonAndBackKeyPauseAndResume()
	{
		TestGame.Reset();
		GameLogic game = TestGame.StartFreeRide();
		Tap("HUD/Pause");
		Assert.Equal((GameState.Paused, 0f), (game.GameState, Time.timeScale));
		Assert.True(game.PausePanel.gameObject.activeSelf);
		Assert.False(game.controlsPanel.activeSelf);
		Tap("PausePanel/Resume");
		EngineHost.Run(0.6f);
		Assert.Equal((GameState.Racing, 1f), (game.GameState, Time.timeScale));
		Assert.False(game.PausePanel.gameObject.activeSelf);
		Assert.True(game.controlsPanel.activeSelf);

		Back();
		Assert.Equal(GameState.Paused, game.GameState);
		Back();
		EngineHost.Run(0.6f);
		Assert.Equal(GameState.Racing, game.GameState);
		// A popup that holds the Back key keeps it from pausing.
		G2WDR.ignoreEscape = true;
		Back();
		Assert.Equal(GameState.Racing, game.GameState);
	}

	[Fact]
	public void PausePanelRoutesRunOnlyOnTheConfirmPopupsYes()
	{
		TestGame.Reset();
		GameLogic game = TestGame.StartFreeRide();
		GameObject confirm = GameObject.Find("Canvas").transform.Find("ConfirmPopup").gameObject;
		Tap("HUD/Pause");
		Tap("PausePanel/Restart");
		Assert.True(confirm.activeSelf);
		// No drops the action: a later Yes does nothing.
		Tap("ConfirmPopup/No");
		Tap("ConfirmPopup/Yes");
		EngineHost.Run(0.6f);
		Assert.Equal(GameState.Paused, game.GameState);

		Tap("PausePanel/Restart");
		Tap("ConfirmPopup/Yes");
		EngineHost.Run(0.6f);
		Assert.Equal((GameState.Starting, 1f), (game.GameState, Time.timeScale));
		Assert.False(confirm.activeSelf || game.PausePanel.gameObject.activeSelf);
		EngineHost.Run(4.5f);
		Assert.Equal(GameState.Racing, game.GameState);

		// Level select goes through the loading scene to the free-drive list, home to the main menu.
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.QuickRace;
		Tap("HUD/Pause");
		Tap("PausePanel/LevelSelect");
		Tap("ConfirmPopup/Yes");
		MenuLogic m = Menu();
		Assert.Same(m.FreeRideMenu, m.CurrentMenu);

		TestGame.StartFreeRide();
		Tap("HUD/Pause");
		Tap("PausePanel/Menu");
		Tap("ConfirmPopup/Yes");
		m = Menu();
		Assert.Same(m.MainMenu, m.CurrentMenu);
		Assert.Equal(GameSettings.LastEvent.Menu, GameSettings.Instance.lastEvent);
	}

	[Fact]
	public void MedalColourFollowsThePlaceAndTheEndScreenReplaysOrGoesHome()
	{
		TestGame.Reset();
		GameLogic game = QuickRace(4);
		// Gold, silver, bronze, none.
		Color[] medals = { new Color(1f, 0.89411765f, 0f), new Color(0.8039216f, 0.8039216f, 0.8039216f), new Color(0.9019608f, 0.61960787f, 0.18431373f), new Color(0, 0, 0, 0) };
		for (int place = 1; place <= 4; place++)
		{
			Finish(game, place - 1);
			Assert.Equal(medals[place - 1], game.ResultsShield.color);
			Assert.Equal(medals[place - 1], game.ResultsShield2.color);
			Assert.Equal(place < 4 ? "LEVEL CLEARED" : "LEVEL FAILED", game.levelClearedText.text);
			Tap("ResultsPanel/Results/Next");
			Assert.True(game.lePanel.activeSelf);
			Tap("LevelEnd/Replay");
			EngineHost.Run(5);
			Assert.Equal(GameState.Racing, game.GameState);
			Assert.False(game.lePanel.activeSelf || game.ResultsPanel.gameObject.activeSelf);
		}

		Finish(game, 0);
		Tap("ResultsPanel/Results/Next");
		Tap("LevelEnd/Home");
		MenuLogic m = Menu();
		Assert.Same(m.MainMenu, m.CurrentMenu);
	}

	[Fact]
	public void RateUsAtTheThirdWinThenADayLater_DislikeEndsItAndAsksForFeedback()
	{
		TestGame.Reset();
		GameLogic game = QuickRace(5);
		// A lost race does not count; the popup comes with the third win and holds the Back key.
		Replay(game, 4);
		for (int win = 1; win <= 3; win++)
		{
			Assert.False(game.rateUsPopup.activeSelf);
			Finish(game, 0);
			if (win < 3) Replay(game);
		}
		Assert.True(game.rateUsPopup.activeSelf && G2WDR.ignoreEscape);
		Tap("RateUs/Later");
		Assert.False(game.rateUsPopup.activeSelf || G2WDR.ignoreEscape);
		// Not again the same day; a day later it asks again.
		Replay(game);
		Finish(game, 0);
		Assert.False(game.rateUsPopup.activeSelf);
		AskedDaysAgo(1);
		Replay(game);
		Finish(game, 0);
		Assert.True(game.rateUsPopup.activeSelf);
		Tap("RateUs/Rate");
		Assert.Contains(EngineHost.OpenedUrls, u => u.StartsWith("market://details?id="));
		EngineHost.Run(0.6f);
		Assert.False(game.rateUsPopup.activeSelf);

		AskedDaysAgo(1);
		Replay(game);
		Finish(game, 0);
		Assert.True(game.rateUsPopup.activeSelf);
		// Dislike ends the asking and opens the feedback form.
		Tap("RateUs/Dislike");
		Assert.True(game.feedbackPanel.activeSelf && GameLogic.isFeedbackFromRateUs);
		AskedDaysAgo(1);
		Replay(game);
		Finish(game, 0);
		Assert.False(game.rateUsPopup.activeSelf);

		// The end screen's Feedback opens the form; Send opens the feedback page and closes it.
		game.feedbackPanel.SetActive(false);
		Tap("LevelEnd/Feedback");
		Assert.True(game.feedbackPanel.activeSelf && !GameLogic.isFeedbackFromRateUs);
		Tap("Feedback/Send");
		Assert.Contains(EngineHost.OpenedUrls, u => u.Contains("/feedback/"));
		Assert.False(game.feedbackPanel.activeSelf);

		// Offline the feedback button says so; from rate-us it stays silent.
		Application.internetReachability = NetworkReachability.NotReachable;
		game.OnFeedbackButton(true);
		Assert.Null(EtceteraAndroid.CurrentAlert);
		Tap("LevelEnd/Feedback");
		Assert.Equal("No Internet connection", TestGame.AnswerAlert());
		Assert.False(game.feedbackPanel.activeSelf);
	}

	[Fact]
	public void EndScreenPaysNothingWithoutAVideoOrAPayment()
	{
		TestGame.Reset();
		PlayerProfile.Instance.CareerStageUnlocked = 1;
		GameLogic game = TestGame.StartRace(GameType.Career, GameMode.Race, 4, careerEvent: 0);
		Finish(game, 0);
		// A reward but no video: no doubler.
		Assert.False(game.ResultsCareerRewardDoubler.gameObject.activeSelf);

		// A video that is gone by the tap pays nothing and the doubler goes; offline the tap only says so.
		IronSource.SetTestVideoAvailable(true);
		Replay(game);
		Finish(game, 0);
		int coins = PlayerProfile.Instance.Coins;
		Assert.True(game.ResultsCareerRewardDoubler.gameObject.activeSelf);
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("ResultsPanel/Results/DoubleReward");
		Assert.Equal("No Internet connection", TestGame.AnswerAlert());
		Assert.True(game.ResultsCareerRewardDoubler.gameObject.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		IronSource.SetTestVideoAvailable(false);
		Tap("ResultsPanel/Results/DoubleReward");
		EngineHost.Step();
		Assert.False(game.ResultsCareerRewardDoubler.gameObject.activeSelf);
		Assert.Equal(coins, PlayerProfile.Instance.Coins);

		// Unpaid billing: the purchase-error alert, nothing unlocked, both offers stay.
		Tap("ResultsPanel/Results/Next");
		foreach (string offer in new[] { "Combo", "RemoveAds" })
		{
			Tap("LevelEnd/" + offer);
			EngineHost.Run(0.5f);
			Assert.Equal(Locale.Get("dialog.title.Purchaseerror"), TestGame.AnswerAlert());
		}
		Assert.False(PlayerProfile.Instance.ComboPurchased);
		Assert.Equal(1, PlayerProfile.Instance.ShowAds);
		Assert.True(game.comboButton.activeSelf && game.removeAdsButton.activeSelf);
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("LevelEnd/Combo");
		Assert.Equal("No Internet connection", TestGame.AnswerAlert());
	}

	[Fact]
	public void OfflineNextLevelUsesTheGracePlaysThenStops()
	{
		TestGame.Reset();
		TestGame.StartRace(GameType.Career, GameMode.Race, 4, careerEvent: 0, seconds: 1);
		// Online, Next uses none.
		Next();
		Assert.Empty(GracePlays());
		Application.internetReachability = NetworkReachability.NotReachable;
		for (int ev = 2; ev <= 4; ev++)
		{
			Next();
			Assert.Equal(ev, GameSettings.Instance.currentCareerEvent);
		}
		Assert.Equal(new[] { "career-2", "career-3", "career-4" }, GracePlays());
		// The fourth new level offline is refused with an alert and nothing loads.
		Next();
		Assert.Equal(4, GameSettings.Instance.currentCareerEvent);
		Assert.Equal("No Internet Connection", TestGame.AnswerAlert());
		// A level already played on a grace play may go on.
		GameSettings.Instance.currentCareerEvent = 2;
		Next();
		Assert.Equal(3, GameSettings.Instance.currentCareerEvent);
		Assert.Null(EtceteraAndroid.CurrentAlert);
		Assert.Equal(3, GracePlays().Length);
	}

	// ---- helpers ----

	static void Tap(string path)
	{
		Scenes.Tap("Canvas/" + path);
	}

	static void Back()
	{
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
	}

	static MenuLogic Menu()
	{
		EngineHost.Run(2);
		Assert.Equal("MenuScene", EngineHost.CurrentScene);
		return UnityEngine.Object.FindObjectOfType<MenuLogic>();
	}

	static void Next()
	{
		GameLogic.Instance.OnNextLevel();
		EngineHost.Run(1.5f);
	}

	static string[] GracePlays()
	{
		return RALVENIXHelper.GracePlayLevels.Where(g => g != "").ToArray();
	}

	static void AskedDaysAgo(int days)
	{
		PlayerPrefs.SetString("RALVENIX_REVIEW_ASKED_AT", DateTime.Now.AddDays(-days).Ticks.ToString());
	}

	static GameLogic QuickRace(int drivers)
	{
		RALVENIXQuickRaceSelection.LeagueSelected = RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague;
		RALVENIXQuickRaceSelection.currentRace = 0;
		RALVENIXQuickRaceSelection.BLStageUnlocked = 0;
		RALVENIXQuickRaceSelection.BeginnerLeagueRaces_ST = new QuickRaceInfo[8];
		return TestGame.StartRace(GameType.QUickRace, GameMode.Race, drivers, 1, 1);
	}

	/// <summary>The given number of computer cars, then the player, drive the laps; the results come up.</summary>
	static void Finish(GameLogic game, int ahead)
	{
		foreach (Driver d in game.vehicles.Take(ahead).Append(game.PlayerVehicle))
		{
			var cps = game.GetComponent<GameModeCircuitRace>().Checkpoints;
			Collider c = d.GetComponent<Collider>();
			for (int i = 0; i <= cps.Count * GameSettings.Instance.laps; i++)
				cps[i % cps.Count].SendMessage("OnTriggerEnter", c);
		}
		EngineHost.Run(4);
		Assert.Equal(GameState.Ended, game.GameState);
	}

	/// <summary>Replays from the results, after finishing behind that many cars when given.</summary>
	static void Replay(GameLogic game, int finishBehind = -1)
	{
		if (finishBehind >= 0) Finish(game, finishBehind);
		Tap("ResultsPanel/Results/Restart");
		EngineHost.Run(5);
	}
}
