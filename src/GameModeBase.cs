using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What the Race (and Knockout, A-B race), Jam and Collector modes share. At every Starting
/// the drivers start afresh; the race clock starts at the first Racing after it (a resume from
/// the pause also reports Racing); while the game starts or runs the drivers are updated every
/// frame, and once more at the Ending.
/// </summary>
public abstract class GameModeBase : MonoBehaviour {

	float raceStart;
	bool started;

	protected List<Driver> Vehicles { get { return GameLogic.Instance.vehicles; } }
	protected float RaceTime { get { return Time.time - raceStart; } }

	public void OnGameStateChanged(GameState state) {
		switch (state) {
		case GameState.Starting:
			started = false;
			foreach (Driver d in Vehicles) {
				d.Score = 0;
				d.currentLap = 0;
				d.time = 0;
				d.lastPickupTime = 0;
				d.lastGate = null;
				d.KnockedOut = false;
				d.isRacing = true;
			}
			Setup();
			break;
		case GameState.Racing:
			if (!started) {
				started = true;
				raceStart = Time.time;
			}
			break;
		case GameState.Ending:
			OnRaceEnd();
			break;
		}
	}

	void Update() {
		GameState state = GameLogic.Instance.GameState;
		if (state == GameState.Starting || state == GameState.Racing)
			UpdateDrivers();
	}

	protected abstract void Setup();

	/// <summary>
	/// Each frame: the drivers' progress, targets and places.
	/// </summary>
	protected abstract void UpdateDrivers();

	protected virtual void OnRaceEnd() {
		UpdateDrivers();
	}

	/// <summary>
	/// Jam and Collector rank the drivers by score, equal scores by who reached it first.
	/// </summary>
	protected void RankByScore() {
		List<Driver> ranked = Vehicles.OrderByDescending(d => d.Score).ThenBy(d => d.lastPickupTime).ToList();
		for (int i = 0; i < ranked.Count; ++i)
			ranked[i].RacePosition = i + 1;
		GameLogic.Instance.Positions = ranked.Select(d => new KeyValuePair<Driver, float>(d, d.Score)).ToList();
	}
}
