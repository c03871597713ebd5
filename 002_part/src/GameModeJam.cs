using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Jam: the drivers race through gates anywhere on the map. Each gate passed scores gateScore,
/// but the same gate twice in a row does not count. Every driver heads for the nearest other
/// gate. The first driver to pass gateAmmount gates ends the game; drivers are ranked by score,
/// equal scores by who reached it first (lastPickupTime).
/// </summary>
public class GameModeJam : MonoBehaviour {

	public Transform[] Checkpoints;
	public int gateAmmount;
	public int gateScore;

	Gate[] gates;
	float raceStart;
	bool started;

	List<Driver> Vehicles { get { return GameLogic.Instance.vehicles; } }

	public void OnGameStateChanged(GameState state) {
		switch (state) {
		case GameState.Starting:
			if (gates == null) {
				gates = new Gate[Checkpoints.Length];
				for (int i = 0; i < Checkpoints.Length; ++i) {
					gates[i] = Checkpoints[i].GetComponentInChildren<Gate>();
					gates[i].pushToGround();
					gates[i].gateHandler += OnGate;
				}
			}
			started = false;
			foreach (Driver d in Vehicles)
				d.ResetRace();
			foreach (Gate g in gates)
				g.LastDriver = null;
			UpdateDrivers();
			break;
		case GameState.Racing:
			if (!started) {
				started = true;
				raceStart = Time.time;
			}
			break;
		case GameState.Ending:
			UpdateDrivers();
			break;
		}
	}

	void Update() {
		GameState state = GameLogic.Instance.GameState;
		if (state == GameState.Starting || state == GameState.Racing)
			UpdateDrivers();
	}

	void OnGate(object sender, Driver driver) {
		Gate gate = (Gate)sender;
		if (!driver.isRacing)
			return;
		if (driver.lastGate == gate) {
			if (driver == GameLogic.Instance.PlayerVehicle)
				GameLogic.Instance.StartCoroutine(GameLogic.Instance.WrongcheckpointShow());
			return;
		}
		driver.lastGate = gate;
		driver.Score += gateScore;
		driver.lastPickupTime = Time.time - raceStart;
		if (driver.Score >= gateAmmount * gateScore) {
			driver.time = driver.lastPickupTime;
			GameLogic.Instance.finished.Add(driver);
			GameLogic.Instance.GameOver();
		}
	}

	/// <summary>
	/// Points every driver at the nearest gate other than its last one, and ranks them.
	/// </summary>
	void UpdateDrivers() {
		foreach (Driver d in Vehicles) {
			Transform best = null;
			float bestDistance = float.MaxValue;
			for (int i = 0; i < gates.Length; ++i) {
				float distance = Vector3.Distance(d.transform.position, Checkpoints[i].position);
				if (gates[i] != d.lastGate && distance < bestDistance) {
					bestDistance = distance;
					best = Checkpoints[i];
				}
			}
			d.Target = best;
		}

		Driver.RankByScore(Vehicles);
	}
}
