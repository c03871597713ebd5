using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Race: laps of a circuit of checkpoints. Checkpoint 0 is the start and finish line; each
/// driver must pass the checkpoints in order, and one out of order does not count. Passing the
/// line starts lap 1 and every later pass completes a lap; after GameSettings.laps laps the
/// driver has finished. The race ends when the player finishes; the drivers still racing are
/// placed by GameLogic from their progress.
/// </summary>
public class GameModeCircuitRace : GameModeBase {

	public List<CheckPoint> Checkpoints;

	/// <summary>
	/// Each vehicle's next checkpoint, by its index in GameLogic.vehicles.
	/// </summary>
	int[] nextCheckpoint = new int[0];
	/// <summary>
	/// Distance along the track from checkpoint 0 to each checkpoint, and the length of a lap.
	/// </summary>
	float[] along;
	float lapLength = 1;
	bool subscribed;

	protected Driver Player { get { return GameLogic.Instance.PlayerVehicle; } }

	/// <summary>
	/// A circuit drives back from the last checkpoint to the first; an A-B race ends at the last.
	/// </summary>
	protected virtual bool IsCircuit { get { return true; } }

	protected override void Setup() {
		int n = Checkpoints.Count;
		if (!subscribed) {
			subscribed = true;
			for (int i = 0; i < n; ++i)
				Checkpoints[i].checkpointHandler += OnCheckpoint;
			along = new float[n];
			for (int i = 1; i < n; ++i)
				along[i] = along[i - 1] + Vector3.Distance(Checkpoints[i - 1].transform.position, Checkpoints[i].transform.position);
			lapLength = along[n - 1] + (IsCircuit ? Vector3.Distance(Checkpoints[n - 1].transform.position, Checkpoints[0].transform.position) : 0);
			if (lapLength <= 0)
				lapLength = 1;
		}

		nextCheckpoint = new int[Vehicles.Count];
		foreach (Driver d in Vehicles)
			d.Target = Checkpoints[0].transform;
		UpdateDrivers();
	}

	protected override void UpdateDrivers() {
		foreach (Driver d in Vehicles)
			UpdateProgress(d);
		UpdatePositions();
	}

	void OnCheckpoint(object sender, Driver driver) {
		if (!driver.isRacing)
			return;
		int v = Vehicles.IndexOf(driver);
		int index = Checkpoints.IndexOf((CheckPoint)sender);
		int n = Checkpoints.Count;

		if (index != nextCheckpoint[v]) {
			// Out of order: it does not count. The player is told, unless it only drove back
			// through the checkpoint it has just passed.
			int previous = (nextCheckpoint[v] + n - 1) % n;
			if (driver == Player && (driver.currentLap == 0 || index != previous))
				GameLogic.Instance.StartCoroutine(GameLogic.Instance.WrongcheckpointShow());
			return;
		}

		nextCheckpoint[v] = (index + 1) % n;
		driver.Target = Checkpoints[nextCheckpoint[v]].transform;

		if (index == 0) {
			driver.currentLap++;
			if (driver.currentLap > 1)
				OnLapCompleted(driver);
		}
		else if (!IsCircuit && index == n - 1) {
			driver.currentLap++;
			Finish(driver);
		}
	}

	/// <summary>
	/// A driver has just completed lap currentLap - 1.
	/// </summary>
	protected virtual void OnLapCompleted(Driver driver) {
		int laps = GameSettings.Instance.laps;
		if (driver.currentLap > laps) {
			Finish(driver);
		}
		else if (driver == Player && driver.currentLap == laps) {
			GameLogic.Instance.StartCoroutine(GameLogic.Instance.IngameTextShow("Final lap!"));
		}
	}

	/// <summary>
	/// The driver crossed the finish: its time is taken and it joins GameLogic.finished. The
	/// race is over when the player finishes.
	/// </summary>
	void Finish(Driver driver) {
		driver.isRacing = false;
		driver.time = RaceTime;
		driver.DistanceTraveled = GameSettings.Instance.laps;
		if (!GameLogic.Instance.finished.Contains(driver))
			GameLogic.Instance.finished.Add(driver);
		if (driver == Player)
			GameLogic.Instance.GameOver();
	}

	protected override void OnRaceEnd() {
		UpdatePositions();
	}

	/// <summary>
	/// DistanceTraveled: laps done plus the way along the current lap, measured on the line
	/// between the last checkpoint passed and the next one. Before the start line it is the
	/// distance still to go to it, negative.
	/// </summary>
	void UpdateProgress(Driver d) {
		if (!d.isRacing)
			return;
		int v = Vehicles.IndexOf(d);
		Vector3 p = d.transform.position;
		if (d.currentLap < 1) {
			d.DistanceTraveled = -Vector3.Distance(p, Checkpoints[0].transform.position) / lapLength;
			return;
		}
		int n = Checkpoints.Count;
		int to = nextCheckpoint[v];
		int from = (to + n - 1) % n;
		Vector3 a = Checkpoints[from].transform.position;
		Vector3 segment = Checkpoints[to].transform.position - a;
		float length = segment.magnitude;
		float done = length > 0 ? Mathf.Clamp(Vector3.Dot(p - a, segment / length), 0, length) : 0;
		d.DistanceTraveled = d.currentLap - 1 + (along[from] + done) / lapLength;
	}

	/// <summary>
	/// The value GameLogic sorts the drivers by, highest first: finishers in their finishing
	/// order, then the progress of the others.
	/// </summary>
	protected virtual float PositionValue(Driver d) {
		int place = GameLogic.Instance.finished.IndexOf(d);
		return place >= 0 ? d.DistanceTraveled + Vehicles.Count - place : d.DistanceTraveled;
	}

	void UpdatePositions() {
		List<KeyValuePair<Driver, float>> positions = Vehicles.Select(d => new KeyValuePair<Driver, float>(d, PositionValue(d))).OrderByDescending(p => p.Value).ToList();
		for (int i = 0; i < positions.Count; ++i)
			positions[i].Key.RacePosition = i + 1;
		GameLogic.Instance.Positions = positions;
	}
}
