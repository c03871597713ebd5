using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The menu, language, the quick-race menu and the menu's way into the loading scene, in the example's MenuScene.
public class MenuTests
{
	static void Back()
	{
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
	}

	static GameObject Find(string path) { return GameObject.Find("Canvas").transform.Find(path).gameObject; }

	static int Page(GameObject list) { return list.GetComponent<LastUnlockedScrollPage>().scrollSnap.CurrentPage(); }

	[Fact]
	public void MenuStackShowsAndGoesBackWithTheBackKey()
	{
		TestGame.Reset();
		MenuLogic m = TestGame.Menu();
		Assert.True(Scenes.MenuReached());

		Scenes.Tap("Canvas/MainMenu/Career");
		Scenes.Tap("Canvas/CareerMenu/Stages/Stage1");
		Assert.Same(m.GarageMenu, m.CurrentMenu);
		Assert.False(m.CarrerMenu.activeSelf || m.MainMenu.activeSelf);
		Back();
		Assert.Same(m.CarrerMenu, m.CurrentMenu);
		Assert.True(m.CarrerMenu.activeSelf && !m.GarageMenu.activeSelf);
		Back();
		Assert.True(Scenes.MenuReached());

		// The header hides on the options screen only, and follows the coins.
		Scenes.Tap("Canvas/MainMenu/Settings");
		Assert.False(m.Header.activeSelf);
		Scenes.Tap("Canvas/OptionsMenu/Back");
		Assert.True(m.Header.activeSelf && Scenes.MenuReached());
		PlayerProfile.Instance.Coins += 750;
		EngineHost.Step();
		Assert.Equal("750", Find("Header/Coins").GetComponent<Text>().text);

		Scenes.Tap("Canvas/Header/ShopButton");
		Assert.True(m.shopMenu.activeSelf && !m.MainMenu.activeSelf);
		Scenes.Tap("Canvas/Shop/Back");
		Assert.True(Scenes.MenuReached());

		// Back on the main menu goes back to the intro.
		Back();
		EngineHost.Step();
		Assert.Equal("IntroScene", EngineHost.CurrentScene);
		Assert.Equal(GameSettings.LastEvent.Menu, GameSettings.Instance.lastEvent);
	}

	[Fact]
	public void MenuOpensOnTheLastEventsScreenAndBackLeadsToTheMainMenu()
	{
		TestGame.Reset();
		RALVENIXQuickRaceSelection.BLStageUnlocked = 1;
		GameSettings s = GameSettings.Instance;
		s.lastEvent = GameSettings.LastEvent.Career;
		MenuLogic m = TestGame.Menu();
		Assert.Same(m.CarrerMenu, m.CurrentMenu);
		// The only menu on the stack gives way to the main menu; the main menu stays.
		Back();
		Assert.True(Scenes.MenuReached());
		m.OnBackMenu();
		Assert.True(Scenes.MenuReached());

		s.lastEvent = GameSettings.LastEvent.QuickRace;
		s.GameMode = GameMode.Freeride;
		m = TestGame.Menu();
		Assert.Same(m.FreeRideMenu, m.CurrentMenu);
		// The free-drive and quick-race menus hold the Back key; their Back buttons take it.
		Back();
		Assert.True(Scenes.MenuReached());

		s.lastEvent = GameSettings.LastEvent.QuickRace;
		s.GameMode = GameMode.Jam;
		m = TestGame.Menu();
		Assert.Same(m.QuickRaceMenu, m.CurrentMenu);
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/BeginnerLeague");
		Back();
		Assert.True(Find("QuickRaceMenu/LeagueSelection").activeSelf);
		Back();
		Assert.True(Scenes.MenuReached());
	}

	[Fact]
	public void QuickRaceStaysLockedUntilEnoughCareerWins()
	{
		TestGame.Reset();
		PlayerProfile.Instance.CareerStageUnlocked = 14;
		MenuLogic m = TestGame.Menu();

		Scenes.Tap("Canvas/MainMenu/QuickRace");
		Assert.True(m.qrUnlockPopup.activeSelf);
		Assert.Equal("YOU NEED TO WIN 15 RACES IN CAREER MODE TO UNLOCK QUICK RACE!!", m.qrLockedText.text);
		Assert.True(Scenes.MenuReached());
		// Back does not reach the main menu behind the popup.
		Back();
		EngineHost.Step();
		Assert.Equal("MenuScene", EngineHost.CurrentScene);
		Scenes.Tap("Canvas/QRUnlockPopup/OK");
		Assert.False(m.qrUnlockPopup.activeSelf);
		Assert.True(m.mainMenuBackButton.enabled);

		PlayerProfile.Instance.CareerStageUnlocked = 15;
		Scenes.Tap("Canvas/MainMenu/QuickRace");
		Assert.Same(m.QuickRaceMenu, m.CurrentMenu);

		// A quick race won before keeps it open whatever the career.
		PlayerProfile.Instance.CareerStageUnlocked = 0;
		RALVENIXQuickRaceSelection.PLStageUnlocked = 1;
		m = TestGame.Menu();
		Scenes.Tap("Canvas/MainMenu/QuickRace");
		Assert.Same(m.QuickRaceMenu, m.CurrentMenu);
		Assert.False(m.qrUnlockPopup.activeSelf);
	}

	[Fact]
	public void QuickRaceSelectionSetsUpTheRaceAndStartGameLoadsItsMap()
	{
		TestGame.Reset();
		RALVENIXQuickRaceSelection.BLStageUnlocked = 1;
		MenuLogic m = TestGame.Menu();
		GameSettings s = GameSettings.Instance;
		// The last career event ran on track 1; a quick race runs on track 0.
		s.raceTrack = 1;
		Scenes.Tap("Canvas/MainMenu/QuickRace");

		// Beginner race 2, "Knockout 3 3": one lap per opponent, whatever its length.
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/BeginnerLeague");
		Scenes.Tap("Canvas/QuickRaceMenu/RaceSelection/BLRaces/Race2");
		Assert.Equal((GameMode.Knockout, 3, 4, "Hawaii", 0f, 0), (s.GameMode, s.laps, s.NumberOfDrivers, s.mapPath, s.difficulty, s.raceTrack));
		Assert.Equal((GameType.QUickRace, GameSettings.LastEvent.QuickRace), (s.GameType, s.lastEvent));
		Assert.Equal(1, RALVENIXQuickRaceSelection.currentRace);
		Assert.Same(m.GarageMenu, m.CurrentMenu);

		// Medium race 2, "Jam 15 4", and pro race 5, "Collector 20 5": the length is the checkpoint count.
		Scenes.Tap("Canvas/GarageMenu/Back");
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/MediumLeague");
		Scenes.Tap("Canvas/QuickRaceMenu/RaceSelection/MLRaces/Race2");
		Assert.Equal((GameMode.Jam, 15, 5, 3f), (s.GameMode, s.checkpointAmmount, s.NumberOfDrivers, s.difficulty));
		Scenes.Tap("Canvas/GarageMenu/Back");
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/ProLeague");
		Scenes.Tap("Canvas/QuickRaceMenu/RaceSelection/PLRaces/Race5");
		Assert.Equal((GameMode.Collector, 20, 6, "GreenFields", 6f), (s.GameMode, s.checkpointAmmount, s.NumberOfDrivers, s.mapPath, s.difficulty));

		// Free drive on a map: solo, its own mode, a play counter per map.
		Scenes.Tap("Canvas/GarageMenu/Back");
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/Back");
		Scenes.Tap("Canvas/MainMenu/FreeDrive");
		Scenes.Tap("Canvas/FreeDriveMenu/LeagueSelection/SandDunes");
		Assert.Equal((GameMode.Freeride, 1, "SandDunes", GameType.QUickRace), (s.GameMode, s.NumberOfDrivers, s.mapPath, s.GameType));
		Assert.Equal(1, P31Prefs.getInt("fd_sanddunes_played", 0));
		Assert.Same(m.GarageMenu, m.CurrentMenu);

		// Start: the loading scene, then the chosen map.
		Scenes.Tap("Canvas/GarageMenu/Next");
		EngineHost.Run(1.5f);
		Assert.Equal(new[] { "MenuScene", "LoadingScene", "SandDunes" }, EngineHost.LoadedScenes);
		Assert.NotNull(Object.FindObjectOfType<GameLogic>());
	}

	[Fact]
	public void NextQuickRaceFollowsTheLeagueToItsLastRace()
	{
		TestGame.Reset();
		RALVENIXQuickRaceSelection.BLStageUnlocked = 1;
		MenuLogic m = TestGame.Menu();
		GameSettings s = GameSettings.Instance;
		Scenes.Tap("Canvas/MainMenu/QuickRace");
		EngineHost.Step();
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/BeginnerLeague");
		Scenes.Tap("Canvas/QuickRaceMenu/RaceSelection/BLRaces/Race7");
		Scenes.Tap("Canvas/GarageMenu/Next");
		EngineHost.Run(1.5f);
		Assert.Equal(("SandDunes", GameMode.Race, 3, 5), (EngineHost.CurrentScene, s.GameMode, s.laps, s.NumberOfDrivers));

		// Race 8, "Knockout 4 4", on the fourth map; after the last race, the league's list.
		Object.FindObjectOfType<GameLogic>().OnNextLevel();
		EngineHost.Run(1.5f);
		Assert.Equal(("RedRock3", GameMode.Knockout, 4, 7), (EngineHost.CurrentScene, s.GameMode, s.laps, RALVENIXQuickRaceSelection.currentRace));
		Object.FindObjectOfType<GameLogic>().OnNextLevel();
		EngineHost.Run(2.5f);
		Assert.Equal("MenuScene", EngineHost.CurrentScene);
		m = Object.FindObjectOfType<MenuLogic>();
		Assert.Same(m.QuickRaceMenu, m.CurrentMenu);
	}

	[Fact]
	public void StageListsScrollToTheLastUnlockedPage()
	{
		TestGame.Reset();
		PlayerProfile.Instance.CareerStageUnlocked = 13;
		RALVENIXQuickRaceSelection.BLStageUnlocked = 7;
		MenuLogic m = TestGame.Menu();
		Scenes.Tap("Canvas/MainMenu/Career");
		EngineHost.Run(0.3f);
		Assert.Equal(2, Page(m.CarrerMenu));
		Back();

		// The leagues show no lock; the beginner list opens on race 8's page after a quarter second.
		Scenes.Tap("Canvas/MainMenu/QuickRace");
		RALVENIXQuickRaceSelection q = m.QuickRaceMenu.GetComponent<RALVENIXQuickRaceSelection>();
		Assert.True(q.mediumLeagueButton.interactable && q.proLeagueButton.interactable);
		Assert.False(Find("QuickRaceMenu/LeagueSelection/ProLeague/Locked").activeSelf);
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/BeginnerLeague");
		Assert.True(q.BLRaces.activeSelf && !q.MLRaces.activeSelf && !q.PLRaces.activeSelf);
		EngineHost.Run(0.3f);
		Assert.Equal(1, Page(q.BLRaces));

		// Hidden, the list goes back to its first page; hidden within the quarter second, it stays there.
		Scenes.Tap("Canvas/QuickRaceMenu/RaceSelection/Back");
		Assert.Equal(0, Page(q.BLRaces));
		Scenes.Tap("Canvas/QuickRaceMenu/LeagueSelection/BeginnerLeague");
		EngineHost.Run(0.1f);
		Scenes.Tap("Canvas/QuickRaceMenu/RaceSelection/Back");
		EngineHost.Run(0.3f);
		Assert.Equal(0, Page(q.BLRaces));
	}

	[Fact]
	public void FirstRunShowsThePrivacyPopupThenThePermission()
	{
		TestGame.Reset();
		MenuLogic m = TestGame.Menu(true);
		GameObject permission = Find("PermissionPopup");
		Assert.True(m.GDPR_Popup.activeSelf);
		Assert.False(permission.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("GDPR_SHOWN"));

		Scenes.Tap("Canvas/GDPRPopup/Close");
		Assert.False(m.GDPR_Popup.activeSelf);
		Assert.True(m.MainMenu.activeSelf && permission.activeSelf && G2WDR.ignoreEscape);
		Scenes.Tap("Canvas/PermissionPopup/OK");
		Assert.False(permission.activeSelf || G2WDR.ignoreEscape);

		// The next start shows neither.
		m = TestGame.Menu(true);
		Assert.False(m.GDPR_Popup.activeSelf || Find("PermissionPopup").activeSelf);
		Assert.True(Scenes.MenuReached());
	}

	[Fact]
	public void UpdatePopupShowsThreeTimesWhenTheServersVersionIsNewer()
	{
		TestGame.Reset();
		RALVENIXHelper.LatestAppVersion = 1.3f; // the server's latest_version; this build is 1.0
		MenuLogic m = TestGame.Menu();
		EngineHost.Run(1f);
		Assert.True(m.updatePopup.activeSelf && G2WDR.ignoreEscape);
		Assert.False(m.MainMenu.activeSelf);
		Scenes.Tap("Canvas/UpdatePopup/UpdateNow");
		Assert.Contains(EngineHost.OpenedUrls, u => u.StartsWith("https://play.google.com/store/apps/details?id="));
		Assert.True(m.MainMenu.activeSelf && !m.updatePopup.activeSelf);

		// Each return to the main menu asks again, three times in all.
		bool[] shown = new bool[3];
		for (int i = 0; i < 3; i++)
		{
			Scenes.Tap("Canvas/MainMenu/Career");
			Scenes.Tap("Canvas/CareerMenu/Back");
			EngineHost.Run(1.1f);
			shown[i] = m.updatePopup.activeSelf;
			if (shown[i]) Scenes.Tap("Canvas/UpdatePopup/Later");
		}
		Assert.Equal(new[] { true, true, false }, shown);
		Assert.Single(EngineHost.OpenedUrls);

		// Not when the build is as new as the server's.
		RALVENIXHelper.TimesUpdatePopupShown = 0;
		Application.version = "1.3";
		m.ShowUpdatePopup();
		Assert.False(m.updatePopup.activeSelf);
	}

	[Fact]
	public void MoreGamesShowsThePanelAndTheSettingsLinkReopensOnAlsoPlay()
	{
		TestGame.Reset();
		MenuLogic m = TestGame.Menu();
		Scenes.Tap("Canvas/MainMenu/MoreGames");
		EngineHost.Run(0.2f);
		Assert.True(ZalderexMoreGames.MoreGamesPanelController.Instance.IsShown);

		Scenes.Tap("Canvas/MainMenu/Settings");
		Scenes.Tap("Canvas/OptionsMenu/MoreGames");
		EngineHost.Run(0.3f);
		m = Object.FindObjectOfType<MenuLogic>();
		Assert.Equal(new[] { "MenuScene", "MenuScene" }, EngineHost.LoadedScenes);
		Assert.True(m.AlsoPlay.activeSelf && !m.MainMenu.activeSelf);
		Assert.False(MenuLogic.IS_MORE_GAMES_CLICKED);

		Scenes.Tap("Canvas/AlsoPlay/AlsoPlay2");
		Assert.Equal(new[] { "https://games.example/also-play-2" }, EngineHost.OpenedUrls);
		Scenes.Tap("Canvas/AlsoPlay/Back");
		Assert.True(m.MainMenu.activeSelf && !m.AlsoPlay.activeSelf);
	}

	[Fact]
	public void CreditsScrollToTheEndAndLoop()
	{
		TestGame.Reset();
		MenuLogic m = TestGame.Menu();
		Scenes.Tap("Canvas/MainMenu/Credits");
		Credits c = m.CreditsMenu.GetComponent<Credits>();
		Assert.False(m.Header.activeSelf);
		float start = Time.time, last = c.panel.rectTransform.localPosition.y;
		Assert.Equal(-1200f, last, 0.1f);

		// 2400 of panel past a 600 view at 70 a second, then back to the start.
		bool looped = Scenes.StepUntil(() =>
		{
			float y = c.panel.rectTransform.localPosition.y;
			bool back = y < last;
			last = y;
			return back;
		}, 40f);
		Assert.True(looped);
		Assert.InRange(Time.time - start, 33f, 36f);
		Assert.Equal(-1200f, last, 0.1f);

		// A finger on the screen holds the scroll.
		EngineHost.SetTouches(new Touch());
		EngineHost.Run(1f);
		Assert.Equal(-1200f, c.panel.rectTransform.localPosition.y, 0.1f);
		EngineHost.SetTouches();
		Scenes.Tap("Canvas/CreditsMenu/Back");
		Assert.True(m.Header.activeSelf && Scenes.MenuReached());
	}

	[Fact]
	public void GameOverOverlayHoldsTheCreditsUntilContinue()
	{
		TestGame.Reset();
		// Event 50 won and played to its results: Next is open, and the end screen's Next goes to the credits.
		TestGame.Menu();
		int last = CareerSettings.Instance.Career.Length - 1;
		PlayerProfile.Instance.CareerStageUnlocked = last;
		GameLogic game = CareerTests.Finish(last, ahead: 0);
		Scenes.Tap("Canvas/PreResults/Continue");
		while (game.RewardPanel.gameObject.activeSelf)
		{
			Scenes.Tap("Canvas/RewardPanel/RewardNext");
			EngineHost.Run(3);
		}
		Assert.True(game.ResultsPanel.gameObject.activeSelf && game.nextButton.interactable);
		Scenes.Tap("Canvas/ResultsPanel/Results/Next");
		Scenes.Tap("Canvas/LevelEnd/NextLevel");
		EngineHost.Run(1f);
		Assert.Equal("LoadingScene", EngineHost.LoadedScenes[EngineHost.LoadedScenes.Count - 2]);
		MenuLogic m = Object.FindObjectOfType<MenuLogic>();
		Credits c = m.CreditsMenu.GetComponent<Credits>();
		Assert.Same(m.CreditsMenu, m.CurrentMenu);
		Assert.True(c.GameOver.activeSelf);
		EngineHost.Run(1f);
		Assert.Equal(-1200f, c.panel.rectTransform.localPosition.y, 0.1f);

		Scenes.Tap("Canvas/CreditsMenu/GameOver/Continue");
		EngineHost.Run(0.4f);
		Assert.True(c.GameOver.activeSelf);
		EngineHost.Run(0.5f);
		Assert.False(c.GameOver.activeSelf);
		Assert.True(c.panel.rectTransform.localPosition.y > -1200f);
	}

	[Fact]
	public void LanguageSelectorStoresTheLocaleAndRedrawsTheTexts()
	{
		TestGame.Reset();
		MenuLogic m = TestGame.Menu();
		Assert.Equal("undefined", PlayerProfile.Instance.Locale);
		// Texts named by a string id are redrawn, hidden ones too; others are left alone.
		GameObject hidden = new GameObject("Hidden");
		hidden.SetActive(false);
		Text label = TestGame.Make<Text>("TouchAll", hidden), other = TestGame.Make<Text>("Title");
		label.text = other.text = "?";

		// No language chosen yet: no way back until one is.
		Scenes.Tap("Canvas/MainMenu/Language");
		EngineHost.Step();
		GameObject back = Find("LanguageMenu/BottomLeftButton");
		Assert.False(back.activeSelf);
		Assert.Equal("en", PlayerProfile.Instance.Locale);

		Scenes.Tap("Canvas/LanguageMenu/en");
		EngineHost.Run(0.1f);
		Assert.True(back.activeSelf);
		Assert.Equal(("Touch steering, touch gas", "?"), (label.text, other.text));
		Assert.Equal("en", P31Prefs.getString("Locale", "", true));
		Scenes.Tap("Canvas/LanguageMenu/BottomLeftButton");
		Assert.True(Scenes.MenuReached());
	}

	[Fact]
	public void DialogRunsOnlyTheShownDialogsOk()
	{
		TestGame.Reset();
		TestGame.Menu();
		Dialog d = Dialog.Instance;
		int oks = 0;
		d.ShowDialog("BUY", "Not enough coins", eDialogButton.Later_BuyCoins, () => oks++);
		Assert.True(d.DialogPanel.gameObject.activeSelf && G2WDR.ignoreEscape);
		Assert.Equal(("NOT ENOUGH COINS", "BUY COINS", "LATER"), (d.Message.text,
			d.buttonOK.GetComponentInChildren<Text>().text, d.buttonCancel.GetComponentInChildren<Text>().text));

		// A second request while one is open is dropped with its callback.
		d.ShowDialog("OTHER", "other", eDialogButton.Ok, () => oks += 10);
		Assert.Equal("BUY", d.Title.text);
		Scenes.Tap("Canvas/Dialog/OK");
		Assert.Equal(1, oks);
		Assert.False(d.DialogPanel.gameObject.activeSelf || G2WDR.ignoreEscape);

		// Cancel closes without the callback; OK of a dialog without one closes too.
		d.ShowDialog("T", "m", eDialogButton.Cancel, () => oks++);
		Assert.False(d.buttonOK.gameObject.activeSelf);
		Assert.Equal("CANCEL", d.buttonCancel.GetComponentInChildren<Text>().text);
		Scenes.Tap("Canvas/Dialog/Cancel");
		d.ShowDialog("T", "m", eDialogButton.Ok);
		Assert.False(d.buttonCancel.gameObject.activeSelf);
		Scenes.Tap("Canvas/Dialog/OK");
		Assert.Equal(1, oks);
		Assert.False(d.DialogPanel.gameObject.activeSelf);
	}
}
