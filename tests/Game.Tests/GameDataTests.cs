/*
 * Drives the example menu scene's career stage list and checks that tapping a stage writes the
 * event's mode, checkpoint count, map and index into GameSettings, while a stage past the furthest
 * unlocked one changes nothing. Other tests check the settings tables against the economy
 * constants, the maps career events unlock, and how the loading scene picks its next scene.
 * CareerMenu resets the game, sets the unlocked stage, opens the menu, waits for the main menu and
 * taps Career.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The career event chooser and the game data it reads, career map unlocks, the loading scene.
public class GameDataTests
{
	// The example's menu scene, on the career stage list.
	static MenuLogic CareerMenu(int stageUnlocked)
	{
		TestGame.Reset();
		// Set after Reset and before the menu loads, so the stage list opens with this many stages
		// unlocked.
		PlayerProfile.Instance.CareerStageUnlocked = stageUnlocked;
		TestGame.Menu();
		Assert.True(Scenes.StepUntil(Scenes.MenuReached, 5f));
		Scenes.Tap("Canvas/MainMenu/Career");
		return Object.FindObjectOfType<MenuLogic>();
	}

	[Fact]
	public void ChosenCareerEventSetsUpWhatTheRaceReads()
	{
		MenuLogic m = CareerMenu(14);
		GameSettings s = GameSettings.Instance;

		// Stage buttons are one-based and Career entries zero-based: Stage3 is Career[2], Stage15
		// is event 14.
		Scenes.Tap("Canvas/CareerMenu/Stages/Stage3");
		CareerSettings.sCareerEvent jam = CareerSettings.Instance.Career[2];
		Assert.Equal(GameMode.Jam, s.GameMode);
		Assert.Equal(jam._CheckPointAmmount, s.checkpointAmmount);
		Assert.Same(m.GarageMenu, m.CurrentMenu);

		m.OnBackMenu();
		Scenes.Tap("Canvas/CareerMenu/Stages/Stage15");
		Assert.Equal(GameType.Career, s.GameType);
		Assert.Equal(GameSettings.LastEvent.Career, s.lastEventForGA);
		TestGame.AssertSetUpFor(14);
		Assert.Equal("Hawaii", s.mapPath);
		// The opponents are live components whose cars are garage cars.
		CareerSettings.sCareerEvent race = CareerSettings.Instance.Career[14];
		Assert.Equal("Vehicles/X-Revo", race._Opponents[0].GetCar());
		Assert.All(race._Opponents, o => Assert.NotNull(s.GetCarByID(o.GetCar())));

		// A stage past the furthest unlocked one is refused: nothing set up, no menu change.
		m.OnBackMenu();
		// Stage16 is event 15, one past the 14 unlocked here.
		Scenes.Tap("Canvas/CareerMenu/Stages/Stage16");
		Assert.Same(m.CarrerMenu, m.CurrentMenu);
		// Still 14 from the Stage15 tap, so the refused tap wrote nothing.
		Assert.Equal(14, s.currentCareerEvent);
	}

	[Fact]
	public void GameDataMatchesTheEconomyTables()
	{
		TestGame.Reset();
		GameSettings s = GameSettings.Instance;
		CareerSettings.sCareerEvent[] career = CareerSettings.Instance.Career;
		int[] costs = RALVENIXDynamicConstants.CarCoinCosts;
		int[] first = RALVENIXDynamicConstants.CareerRewardCoins1stPlace;

		Assert.Equal(costs, s.AllVehicle.Select(v => v.UnlockPrice));
		Assert.Equal(first, career.Select(e => e.EventPrize));
		Assert.Equal(new[] { "GreenFields", "Hawaii", "SandDunes", "RedRock3" }, s.AllMaps.Select(m => m.Id));
		Assert.Equal("Vehicles/Beetle 1", s.AllVehicle[0].Id);
		Assert.Equal("Vehicles/Beetle/chassis_01", s.AllVehicle[0].paints[0].Paint);
		for (int i = 0; i < career.Length; i++)
		{
			// Every event is on a map unlocked before it, with at most five opponents (six voices).
			MapInfo map = s.AllMaps.Single(m => m.Id == CareerSettings.Instance.GetMap(i));
			// An UnlockEvent of 0 passes for any event; otherwise the map's unlocking event must
			// come strictly before event i.
			Assert.True(map.UnlockEvent == 0 || map.UnlockEvent < i, "event " + i);
			Assert.InRange(career[i]._Opponents.Length, 1, 5);
			Assert.True(career[i]._Opponents.Length <= s.AllDirverNames.Length);
		}
	}

	[Fact]
	public void CareerPodiumsUnlockTheMaps()
	{
		TestGame.Reset();
		// A new profile loaded from storage, not the shared Instance.
		PlayerProfile p = new PlayerProfile();
		p.Load();
		Assert.Empty(p.UnlockItemsForCareerEvent(8));
		// Event index 9 is the win that CareerTests shows unlocking Hawaii.
		Assert.Equal("Hawaii", p.UnlockItemsForCareerEvent(9).Single().Value);
		Assert.Equal(2, p.UnlockItemsForCareerEvent(49).Count);
	}

	[Fact]
	public void LoadingSceneGoesToTheMenuOrTheMap()
	{
		TestGame.Reset();
		EngineHost.RegisterScene("LoadingScene", () => new GameObject("loading").AddComponent<LoadingScene>());
		EngineHost.RegisterScene("MenuScene", () => { });
		EngineHost.RegisterScene("SandDunes", () => { });

		// With loadmenu set, the loading scene goes to MenuScene and clears the flag; the second
		// load then follows mapPath.
		GameSettings.Instance.loadmenu = true;
		SceneManager.LoadScene("LoadingScene");
		EngineHost.Run(0.2f);
		Assert.Equal("MenuScene", EngineHost.CurrentScene);
		Assert.False(GameSettings.Instance.loadmenu);

		GameSettings.Instance.mapPath = "SandDunes";
		SceneManager.LoadScene("LoadingScene");
		EngineHost.Run(0.2f);
		Assert.Equal(new[] { "LoadingScene", "MenuScene", "LoadingScene", "SandDunes" }, EngineHost.LoadedScenes);
	}
}
