using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Knockout: a circuit race in which the last driver of every lap is knocked out. When all
/// drivers still in the race but one have completed a lap, that one is out. The race ends when
/// one driver is left, when the player is knocked out, or when the player finishes the last
/// lap. Score holds the order: the first knocked out gets 0, the next 1 and so on, and at the
/// end the drivers still in the race get the scores above by their places, so the winner has
/// the highest.
/// </summary>
public class GameModeKnockout : GameModeCircuitRace {

	int knockedOut;

	protected override void Setup() {
		knockedOut = 0;
		base.Setup();
	}

	protected override void OnLapCompleted(Driver driver) {
		int lap = driver.currentLap - 1;
		List<Driver> behind = Vehicles.Where(d => !d.KnockedOut && d.currentLap <= lap).ToList();
		if (behind.Count == 1)
			KnockOut(behind[0]);

		if (GameLogic.Instance.GameState != GameState.Racing)
			return;
		if (Vehicles.Count(d => !d.KnockedOut) <= 1)
			GameLogic.Instance.GameOver();
		else
			base.OnLapCompleted(driver);
	}

	void KnockOut(Driver driver) {
		driver.KnockedOut = true;
		driver.isRacing = false;
		driver.time = RaceTime;
		driver.Score = knockedOut++;
		if (driver == Player)
			GameLogic.Instance.GameOver();
		else
			GameLogic.Instance.OpponentKnockedOut(knockedOut);
	}

	protected override void OnRaceEnd() {
		// The drivers still in the race are ranked by finish, then by progress.
		List<Driver> left = Vehicles.Where(d => !d.KnockedOut).OrderByDescending(d => base.PositionValue(d)).ToList();
		for (int i = 0; i < left.Count; ++i)
			left[i].Score = knockedOut + left.Count - 1 - i;
		base.OnRaceEnd();
	}

	protected override float PositionValue(Driver d) {
		return d.KnockedOut ? d.Score - Vehicles.Count : base.PositionValue(d);
	}
}
