/*
 * Each race test starts a race through TestGame.StartRace, drives it with Pass and Lap, and then
 * checks GameLogic's state, labels and results along with the PlayerProfile rewards. Quick races
 * go through StartQuickRace, which first resets the static RALVENIXQuickRaceSelection fields to
 * beginner race 0. FinishRace then expects the Ending state and runs four simulated seconds to
 * reach Ended with the results panel shown. The input and brake-on-steer tests skip the race and
 * work on an InputManager or bare CarControl objects stepped by EngineHost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Races driven through GameLogic on the example's GreenFields scene. There is no physics, so the tests send
// the trigger messages a car entering a checkpoint, gate or item would cause.
public class RaceTests
{
	/// <summary>
	/// Every quick race here runs in this league, and the star and reward lookups below use it with
	/// race index 0.
	/// </summary>
	const RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague BL = RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague;

	[Fact]
	public void QuickRaceCircuit_PlayerWinsAfterItsLapsThroughCheckpointsInOrder()
	{
		TestGame.Reset();
		// With three drivers, vehicles[0] and vehicles[1] are the computer cars in these tests,
		// and PlayerVehicle is the player.
		GameLogic game = StartQuickRace(GameMode.Race, drivers: 3, laps: 2);
		int coins = PlayerProfile.Instance.Coins;
		Driver player = game.PlayerVehicle;
		DriverAI ai = (DriverAI)game.vehicles[0];
		List<CheckPoint> cps = game.GetComponent<GameModeCircuitRace>().Checkpoints;
		float aiToStart = Vector3.Distance(ai.transform.position, cps[0].transform.position);

		DriverAI late = (DriverAI)game.vehicles[1];
		// A 60-second start delay keeps this car idle through the single second of driving below.
		late.timeDelay = 60;

		// The player's gas comes from the input manager; the car rolls forward.
		Vector3 start = player.transform.position;
		// The player gets full gas for one simulated second, and the axis is then released so
		// later steps don't move the player.
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.Run(1);
		EngineHost.SetAxis("Vertical", 0);
		Assert.True(Vector3.Distance(start, player.transform.position) > 1);
		// The computer car drives toward its target, the start line.
		Assert.True(Vector3.Distance(ai.transform.position, cps[0].transform.position) < aiToStart);
		// One waits out its start delay.
		Assert.Equal(0f, late.GetComponent<CarControl>().Gas);

		// A checkpoint out of order does not count and shows the wrong-checkpoint sign.
		Pass(cps[1], player);
		Assert.Equal(0, player.currentLap);
		Assert.True(game.WrongCheckpoint.gameObject.activeSelf);

		// Crossing cps[0], the start line, opens lap 1 and moves the player's target to the next
		// checkpoint.
		Pass(cps[0], player);
		Assert.Equal(1, player.currentLap);
		Assert.Equal(cps[1].transform, player.Target);
		// Lap passes cps[1] onward and then cps[0] again, which takes the count from 1 to 2.
		Lap(cps, player);
		Assert.Equal(2, player.currentLap);
		// The label is read one frame later, so it reflects lap 2.
		EngineHost.Step();
		Assert.Equal("Laps: 2/2", game.TopInfoLabel.text);
		// A lap behind the player, the computer car speeds up (level 0 alone gives 0.75).
		Assert.True(ai.GetComponent<CarControl>().SpeedFactor > 0.8f);
		Assert.Equal(GameState.Racing, game.GameState);
		// Crossing the start line after lap 2 ends the player's race, which puts the game into
		// Ending.
		Lap(cps, player);

		FinishRace(game);
		Assert.Equal(player, game.finished[0]);
		Assert.False(player.isRacing);
		Assert.True(player.time > 0);
		Assert.Equal(1, player.RacePosition);
		Assert.Equal(PlayerProfile.Instance.playerName, RowText(game.resultsPositionLabels[0], "Name"));
		// The time is shown as minutes:seconds. For example, 75.5 s gives FloorToInt(1.258) = 1
		// and 75.5 % 60 = 15.5, which prints as "01:15.500".
		Assert.Equal(string.Format("{0:00}:{1:00.000}", Mathf.FloorToInt(player.time / 60), player.time % 60), RowText(game.resultsPositionLabels[0], "Value"));
		Assert.Equal(3, game.ResultsStars.Count(s => s.gameObject.activeSelf));
		// First place in beginner race 0 pays QRBLRewardCoins1stPlace[0] and three stars, and the
		// unlocked stage moves from 0 to 1.
		Assert.Equal(coins + RALVENIXDynamicConstants.QRBLRewardCoins1stPlace[0], PlayerProfile.Instance.Coins);
		Assert.Equal(3, PlayerProfile.Instance.GetStarForQR(BL, 0));
		Assert.Equal(1, RALVENIXQuickRaceSelection.BLStageUnlocked);
	}

	[Fact]
	public void QuickRaceAB_OpponentFinishingFirstPutsThePlayerSecond()
	{
		TestGame.Reset();
		GameLogic game = StartQuickRace(GameMode.ABRace, drivers: 3, laps: 1);
		int coins = PlayerProfile.Instance.Coins;
		Driver player = game.PlayerVehicle;
		List<CheckPoint> cps = game.GetComponent<GameModeABRace>().Checkpoints;

		// The computer car vehicles[1] passes every checkpoint first, but the game stays in Racing
		// because the player hasn't finished.
		foreach (CheckPoint c in cps)
			Pass(c, game.vehicles[1]);
		Assert.Equal(game.vehicles[1], game.finished[0]);
		Assert.Equal(GameState.Racing, game.GameState);

		Pass(cps[0], player);
		EngineHost.Step();
		// After only the first checkpoint, the player's progress is a fraction in [0, 1). Reaching
		// the last checkpoint makes it exactly 1, which is shown as "100%".
		Assert.True(player.DistanceTraveled >= 0 && player.DistanceTraveled < 1);
		foreach (CheckPoint c in cps.Skip(1))
			Pass(c, player);
		Assert.Equal(1f, player.DistanceTraveled);

		FinishRace(game);
		Assert.Equal("100%", game.TopInfoLabel.text);
		Assert.Equal(PlayerProfile.Instance.playerName, RowText(game.resultsPositionLabels[1], "Name"));
		// The one still racing comes last, its time estimated from the player's.
		Assert.Equal(game.vehicles[0].identifier, RowText(game.resultsPositionLabels[2], "Name"));
		Assert.True(game.vehicles[0].time >= player.time);
		// Second place earns two stars and the second-place reward of race 0.
		Assert.Equal(2, game.ResultsStars.Count(s => s.gameObject.activeSelf));
		Assert.Equal(coins + RALVENIXDynamicConstants.QRBLRewardCoins2ndPlace[0], PlayerProfile.Instance.Coins);
		Assert.Equal(2, PlayerProfile.Instance.GetStarForQR(BL, 0));
	}

	[Fact]
	public void CareerKnockout_LastDriverOfEachLapIsOutAndThePlayerWins()
	{
		TestGame.Reset();
		// This picks the first career event with at least two opponents and unlocks the career up
		// to it.
		int ev = Array.FindIndex(CareerSettings.Instance.Career, e => e._Opponents.Length >= 2);
		PlayerProfile.Instance.CareerStageUnlocked = ev;
		// Laps are passed as 0, and the assert below expects the game to use 2 instead: one
		// knockout per lap for three drivers.
		GameLogic game = Racing(TestGame.StartRace(GameType.Career, GameMode.Knockout, 3, 0, 0, ev));
		int coins = PlayerProfile.Instance.Coins;
		Driver player = game.PlayerVehicle, ai0 = game.vehicles[0], ai1 = game.vehicles[1];
		List<CheckPoint> cps = game.GetComponent<GameModeKnockout>().Checkpoints;
		Assert.Equal(2, GameSettings.Instance.laps);

		// Every driver crosses the start line, so all three are on lap 1.
		foreach (Driver d in game.vehicles)
			Pass(cps[0], d);
		Lap(cps, player);
		// ai1 isn't out yet, because ai0 still has lap 1 to finish.
		Assert.False(ai1.KnockedOut);
		Lap(cps, ai0);
		// Everyone but ai1 has done lap 1: ai1 is out.
		Assert.True(ai1.KnockedOut);
		Assert.False(ai1.isRacing);
		Assert.StartsWith("1", game.lblOpponentEliminated.text);
		Assert.True(game.lblOpponentEliminated.gameObject.activeSelf);
		// A knocked out driver's checkpoints no longer count.
		Pass(cps[1], ai1);
		// Checkpoints passed after the knockout leave ai1's target at cps[1].
		Pass(cps[2], ai1);
		Assert.Equal(cps[1].transform, ai1.Target);

		// The player's second lap leaves ai0 as the last of lap 2, so ai0 is knocked out and only
		// the player remains.
		Lap(cps, player);
		Assert.True(ai0.KnockedOut);

		FinishRace(game);
		// Knocked-out drivers are listed after the winner, with the later knockout first: ai0,
		// then ai1.
		Assert.Equal(new[] { "WINNER", "KO", "KO" }, game.resultsPositionLabels.Take(3).Select(l => RowText(l, "Value")));
		Assert.Equal(new[] { player.identifier, ai0.identifier, ai1.identifier }, game.resultsPositionLabels.Take(3).Select(l => RowText(l, "Name")));
		// Winning a career event pays CareerRewardCoins1stPlace[ev], records a reward of 3 for the
		// event and unlocks event ev + 1.
		Assert.Equal(coins + RALVENIXDynamicConstants.CareerRewardCoins1stPlace[ev], PlayerProfile.Instance.Coins);
		Assert.Equal(3, PlayerProfile.Instance.GetRewardForCareerEvent(ev));
		Assert.Equal(ev + 1, PlayerProfile.Instance.CareerStageUnlocked);
	}

	[Fact]
	public void QuickRaceJam_GatesScoreButNotTheSameTwiceInARow()
	{
		TestGame.Reset();
		// The laps argument of 3 is expected to become a target score of 3 gates.
		GameLogic game = StartQuickRace(GameMode.Jam, drivers: 2, laps: 3);
		int gates = PlayerProfile.Instance.GatesCollected;
		Driver player = game.PlayerVehicle, ai = game.vehicles[0];
		Gate[] g = game.GetComponent<GameModeJam>().Checkpoints.Select(t => t.GetComponent<Gate>()).ToArray();
		Assert.Equal(3, GameSettings.Instance.targetScore);

		// A second pass through the same gate scores nothing and shows the wrong-checkpoint sign,
		// so the score stays at 1.
		Pass(g[0], player);
		Pass(g[0], player);
		Assert.Equal(1, player.Score);
		Assert.True(game.WrongCheckpoint.gameObject.activeSelf);
		// g[1] takes the player to 2, and the computer car's pass through g[2] leaves the player's
		// score alone.
		Pass(g[1], player);
		Pass(g[2], ai);
		EngineHost.Step();
		// After g[1] is scored, the player's next target is some other gate.
		Assert.NotEqual(g[1].transform, player.Target);
		Assert.Equal("Gates: 2/3", game.TopInfoLabel.text);
		// g[0] counts again because the last gate was g[1], and this third gate reaches the target
		// score and ends the race.
		Pass(g[0], player);

		FinishRace(game);
		// The results list the scores: the player's 3, then the computer car's 1.
		Assert.Equal(new[] { "3", "1" }, game.resultsPositionLabels.Take(2).Select(l => RowText(l, "Value")));
		// Each scored gate adds one to the profile's GatesCollected.
		Assert.Equal(gates + 3, PlayerProfile.Instance.GatesCollected);
		Assert.Equal(3, PlayerProfile.Instance.GetStarForQR(BL, 0));
	}

	[Fact]
	public void QuickRaceCollector_ItemsCountOnceAndEqualScoresRankByWhoGotThereFirst()
	{
		TestGame.Reset();
		GameLogic game = StartQuickRace(GameMode.Collector, drivers: 3, laps: 2);
		int pins = PlayerProfile.Instance.PinsCollected;
		Driver player = game.PlayerVehicle, ai0 = game.vehicles[0], ai1 = game.vehicles[1];
		Collectible[] items = game.GetComponent<GameModeCollector>().Checkpoints.Select(t => t.GetComponent<Collectible>()).ToArray();

		// ai1 takes items[0], and half a second later ai0 takes items[1], so ai1's lastPickupTime
		// is the earlier one.
		Pass(items[0], ai1);
		EngineHost.Run(0.5f);
		Pass(items[1], ai0);
		// items[1] is already taken, so the player's pass scores nothing.
		Pass(items[1], player);
		Assert.Equal(0, player.Score);
		Pass(items[2], player);
		EngineHost.Step();
		Assert.NotEqual(items[2].transform, player.Target);
		// All three have one item: the one who got it first leads.
		Assert.True(ai1.lastPickupTime < ai0.lastPickupTime);
		// With every driver tied at one item, the earlier pickup ranks higher: ai1, then ai0, then
		// the player, who picked up last.
		Assert.Equal(new[] { ai1, ai0, player }, game.Positions.Select(p => p.Key));
		Assert.Equal(3, player.RacePosition);
		// A second item takes the player to 2, which ends the race with the player first.
		Pass(items[3], player);

		FinishRace(game);
		Assert.Equal(new[] { player.identifier, ai1.identifier, ai0.identifier }, game.resultsPositionLabels.Take(3).Select(l => RowText(l, "Name")));
		Assert.Equal(pins + 2, PlayerProfile.Instance.PinsCollected);

		// A replay puts every item back and starts from nothing.
		game.OnRestartFromInterim();
		// The restart is given five simulated seconds to get back into Racing.
		EngineHost.Run(5);
		Assert.Equal(GameState.Racing, game.GameState);
		Assert.All(items, i => Assert.True(i.gameObject.activeSelf));
		Assert.Equal(0, player.Score);
		Pass(items[0], player);
		Assert.Equal(1, player.Score);
	}

	[Fact]
	public void CameraChangeCyclesTheTypesAndIsRemembered()
	{
		TestGame.Reset();
		GameLogic game = StartQuickRace(GameMode.Freeride, drivers: 1, laps: 1);
		CarCamera cam = game.PlayerVehicle.GetComponentInChildren<CarCamera>();
		// RearAerial is followed by Chase, so the change wraps around, and each change is saved as
		// PlayerProfile.LastCamera.
		cam.Type = CarCamera.CameraType.RearAerial;
		game.OnCameraChange();
		Assert.Equal(CarCamera.CameraType.Chase, PlayerProfile.Instance.LastCamera);
		game.OnCameraChange();
		Assert.Equal(CarCamera.CameraType.Chase + 1, PlayerProfile.Instance.LastCamera);
		// Free ride does not end by itself.
		EngineHost.Run(5);
		Assert.Equal(GameState.Racing, game.GameState);
	}

	[Fact]
	public void InputFollowsTheControlSchemeAndFlip()
	{
		TestGame.Reset();
		InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
		PlayerProfile.Instance.InputType = InputType.TouchAll;
		PlayerProfile.Instance.FlipControls = false;
		// Touches are placed at 10% and 90% of the screen width.
		float w = Screen.width;
		// Left half steers (left quarter: left), right half: brake inside, gas at the edge.
		EngineHost.SetTouches(Touch(0.1f * w), Touch(0.9f * w));
		EngineHost.Step();
		Assert.Equal(-1f, input.Steering);
		Assert.Equal(1f, input.Gas);

		// Flipping swaps the halves. The 0.9w touch now sits in the steering half's right quarter
		// (steer 1), and the 0.1w touch at the outer edge gives gas.
		PlayerProfile.Instance.FlipControls = true;
		EngineHost.Step();
		Assert.Equal(1f, input.Steering);
		Assert.Equal(1f, input.Gas);

		// Under GyroAutoGas no touches are needed: a tilt of -0.2 steers left, and gas stays at 1.
		PlayerProfile.Instance.InputType = InputType.GyroAutoGas;
		EngineHost.SetTouches();
		Input.acceleration = new Vector3(-0.2f, 0, 0);
		EngineHost.Step();
		Assert.True(input.Steering < 0);
		Assert.Equal(1f, input.Gas);
	}

	[Fact]
	public void BrakeOnSteerLowersTheTopSpeedWhileSteering()
	{
		TestGame.Reset();
		// The two cars differ only in BrakeOnSteer, 0 and 3 * 0.66, and both run at full gas and
		// full steering for ten seconds.
		CarControl[] cars = new[] { 0f, 3 * 0.66f }.Select(bos =>
		{
			CarControl car = new GameObject("car", typeof(Rigidbody)).AddComponent<CarControl>();
			car.BrakeOnSteer = bos;
			car.Gas = car.Steering = 1;
			return car;
		}).ToArray();
		EngineHost.Run(10);
		float free = cars[0].GetComponent<Rigidbody>().velocity.magnitude, braked = cars[1].GetComponent<Rigidbody>().velocity.magnitude;
		// The unbraked car reaches maxSpeed, and the other is expected to settle at 1 - 0.66 = 34%
		// of that speed, compared to one decimal place.
		Assert.Equal(cars[0].maxSpeed, free, 1);
		Assert.Equal(free * (1 - 0.66f), braked, 1);
	}

	static Touch Touch(float x)
	{
		// This is a stationary touch at height 100, and only x matters to the left/right split
		// tested above.
		return new Touch { position = new Vector2(x, 100), phase = TouchPhase.Stationary };
	}

	// ---- driving the race ----

	static void Pass(Component trigger, Driver driver)
	{
		// This sends the same OnTriggerEnter message a physics contact would, with the driver's
		// collider as the argument.
		trigger.SendMessage("OnTriggerEnter", driver.GetComponent<Collider>());
	}

	static void Lap(List<CheckPoint> cps, Driver d)
	{
		// The loop starts at cps[1] and ends on cps[0], because crossing cps[0] is what completes
		// a lap.
		for (int i = 1; i < cps.Count; ++i)
			Pass(cps[i], d);
		Pass(cps[0], d);
	}

	static void FinishRace(GameLogic game)
	{
		// Four simulated seconds are expected to take the game from Ending to Ended, with the
		// results panel shown.
		Assert.Equal(GameState.Ending, game.GameState);
		EngineHost.Run(4);
		Assert.Equal(GameState.Ended, game.GameState);
		Assert.True(game.ResultsPanel.gameObject.activeSelf);
	}

	static string RowText(Component row, string child)
	{
		// Each results row has children named Name and Value that hold Text components.
		return row.transform.Find(child).GetComponent<Text>().text;
	}

	static GameLogic StartQuickRace(GameMode mode, int drivers, int laps)
	{
		// RALVENIXQuickRaceSelection holds static state, so each quick race resets it to beginner
		// race 0, with no stage unlocked and an empty 8-slot race list.
		RALVENIXQuickRaceSelection.LeagueSelected = BL;
		RALVENIXQuickRaceSelection.currentRace = 0;
		RALVENIXQuickRaceSelection.BLStageUnlocked = 0;
		RALVENIXQuickRaceSelection.BeginnerLeagueRaces_ST = new QuickRaceInfo[8];
		return Racing(TestGame.StartRace(GameType.QUickRace, mode, drivers, laps, laps));
	}

	static GameLogic Racing(GameLogic game)
	{
		// Every start is expected to go straight into Racing.
		Assert.Equal(GameState.Racing, game.GameState);
		return game;
	}
}
