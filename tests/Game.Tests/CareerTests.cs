using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The career past the event chooser (GameDataTests) and the race itself (RaceTests): a career win's results, the map it
// unlocks shown on the reward panel, Next to the following event, and the achievements. The player drives an AB
// race through its checkpoints (no physics: the tests send the trigger messages).
public class CareerTests
{
	[Fact]
	public void CareerWin_ShowsTheUnlockedMapThenNextSetsUpTheFollowingEvent()
	{
		TestGame.Reset();
		// Event 10 (index 9) is the furthest unlocked and, as the chooser leaves it, the last played.
		PlayerProfile.Instance.CareerStageUnlocked = PlayerProfile.Instance.LastPlayedCareerLevel = 9;
		GameLogic game = Finish(9, ahead: 0);
		Assert.True(game.PreResultsPanel.gameObject.activeSelf);
		Assert.Equal(RALVENIXDynamicConstants.CareerRewardCoins1stPlace[9].ToString(), game.ResultsCareerRewardText.text);
		Assert.Equal(3, PlayerProfile.Instance.GetRewardForCareerEvent(9));
		Assert.Equal(10, PlayerProfile.Instance.CareerStageUnlocked);
		Assert.True(game.nextButton.interactable);

		// Continue opens the reward panel on the map this win unlocked.
		Scenes.Tap("Canvas/PreResults/Continue");
		Assert.True(game.RewardPanel.gameObject.activeSelf);
		Assert.True(game.RewardImage2.gameObject.activeSelf);
		MapInfo hawaii = GameSettings.Instance.AllMaps.Single(m => m.Id == "Hawaii");
		Assert.Equal(hawaii.Name, game.RewardText.text);
		Assert.Equal(hawaii.InfoTop, game.RewardText2.text);
		// No more unlocks: the next tap closes it onto the results.
		Scenes.Tap("Canvas/RewardPanel/RewardNext");
		EngineHost.Run(3);
		Assert.False(game.RewardPanel.gameObject.activeSelf);
		Assert.True(game.ResultsPanel.gameObject.activeSelf);
		Assert.Equal(3, game.ResultsStars.Count(s => s.gameObject.activeSelf));

		// Results → level end → Next level: event 11, on the map just unlocked, through the loading scene.
		Scenes.Tap("Canvas/ResultsPanel/Results/Next");
		Scenes.Tap("Canvas/LevelEnd/NextLevel");
		EngineHost.Run(5);
		TestGame.AssertSetUpFor(10);
		Assert.Equal(new[] { "GreenFields", "LoadingScene", "Hawaii" }, EngineHost.LoadedScenes);
		Assert.Equal(GameState.Racing, GameLogic.Instance.GameState);
		Assert.Equal(GameSettings.Instance.NumberOfDrivers, GameLogic.Instance.vehicles.Count);
	}

	[Fact]
	public void PodiumsOnEvents1_5_25_35_50ReportTheirAchievements()
	{
		TestGame.Reset();
		// One-based events 1, 5, 25, 35 and 50 report achievements 1 to 5, on any podium place.
		Assert.Equal(new[] { "ACHIEVEMENT_ID_1" }, Reported(0, ahead: 0));
		Assert.Equal(new[] { "ACHIEVEMENT_ID_2" }, Reported(4, ahead: 2));
		Assert.Equal(new[] { "ACHIEVEMENT_ID_3" }, Reported(24, ahead: 0));
		Assert.Equal(new[] { "ACHIEVEMENT_ID_4" }, Reported(34, ahead: 1));
		Assert.Equal(new[] { "ACHIEVEMENT_ID_5" }, Reported(49, ahead: 0));
		Assert.Empty(Reported(9, ahead: 0));
		// Fourth place earns nothing, even on event 1.
		Assert.Empty(Reported(0, ahead: 3));
	}

	static string[] Reported(int ev, int ahead)
	{
		TestGame.Reset();
		Finish(ev, ahead);
		Assert.Equal(ahead < 3 ? 3 - ahead : 0, PlayerProfile.Instance.GetRewardForCareerEvent(ev));
		return Social.ReportedProgress.Where(p => p.Value == 100.0).Select(p => p.Key).ToArray();
	}

	// A one-lap AB career race on event ev with three opponents, of whom `ahead` finish before the player.
	internal static GameLogic Finish(int ev, int ahead)
	{
		PlayerProfile.Instance.LastPlayedCareerLevel = ev;
		GameLogic game = TestGame.StartRace(GameType.Career, GameMode.ABRace, 4, 1, 0, ev);
		List<CheckPoint> cps = game.GetComponent<GameModeABRace>().Checkpoints;
		foreach (Driver d in game.vehicles.Take(ahead).Append(game.PlayerVehicle))
			foreach (CheckPoint c in cps)
				c.SendMessage("OnTriggerEnter", d.GetComponent<Collider>());
		EngineHost.Run(1);
		return game;
	}
}
