using UnityEngine;

/// <summary>
/// Jam: the drivers race through gates anywhere on the map. Each gate passed scores gateScore,
/// but the same gate twice in a row does not count. Every driver heads for the nearest other
/// gate. The first driver to pass gateAmmount gates ends the game; drivers are ranked by score,
/// equal scores by who reached it first (lastPickupTime).
/// </summary>
public class GameModeJam : GameModeBase {

	public Transform[] Checkpoints;
	public int gateAmmount;
	public int gateScore;

	Gate[] gates;

	protected override void Setup() {
		if (gates == null) {
			gates = new Gate[Checkpoints.Length];
			for (int i = 0; i < Checkpoints.Length; ++i) {
				gates[i] = Checkpoints[i].GetComponentInChildren<Gate>();
				gates[i].pushToGround();
				gates[i].gateHandler += OnGate;
			}
		}
		foreach (Gate g in gates)
			g.LastDriver = null;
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
		driver.lastPickupTime = RaceTime;
		if (driver.Score >= gateAmmount * gateScore) {
			driver.time = driver.lastPickupTime;
			GameLogic.Instance.finished.Add(driver);
			GameLogic.Instance.GameOver();
		}
	}

	/// <summary>
	/// Points every driver at the nearest gate other than its last one, and ranks them.
	/// </summary>
	protected override void UpdateDrivers() {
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

		RankByScore();
	}
}
