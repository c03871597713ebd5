using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A computer driver: after its start delay it steers toward its Target at full gas, keeps off
/// the other cars close ahead, and drives faster or slower by its level (0 .. 6) and by how far
/// it is behind or ahead of the player, scaled by GameLogic.GetCatchupFactor() (in percent of
/// its speed).
/// </summary>
public class DriverAI : Driver {

	/// <summary>
	/// Seconds the car waits after the start.
	/// </summary>
	public float timeDelay;
	public float baseLevel;

	/// <summary>
	/// The gap to the player (in metres, or in points in the score modes) at which the
	/// catch-up is full.
	/// </summary>
	const float catchupRange = 100.0f;

	float level;
	float drivenTime;
	List<Transform> opponents = new List<Transform>();

	public override DriverType getType() {
		return DriverType.Computer;
	}

	public void SetLevel(float newLevel) {
		level = Mathf.Clamp(newLevel, 0.0f, 6.0f);
	}

	public void AddOpponent(Transform opponent) {
		if (!opponents.Contains(opponent))
			opponents.Add(opponent);
	}

	void Update() {
		if (GameLogic.Instance.GameState == GameState.Starting)
			drivenTime = 0;

		if (!CanDrive || Target == null) {
			Car.Steering = 0;
			Car.Gas = 0;
			return;
		}

		drivenTime += Time.deltaTime;
		if (drivenTime < timeDelay) {
			Car.Gas = 0;
			return;
		}

		Vector3 to = Target.position - transform.position;
		float wanted = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
		float steer = Mathf.DeltaAngle(transform.rotation.eulerAngles.y, wanted) / 30.0f;

		// A car within 6 m ahead pushes the steering away from its side.
		for (int i = 0; i < opponents.Count; ++i) {
			if (opponents[i] == null)
				continue;
			Vector3 local = Quaternion.Euler(0, -transform.rotation.eulerAngles.y, 0) * (opponents[i].position - transform.position);
			if (local.z > 0 && local.z < 6.0f && Mathf.Abs(local.x) < 2.0f)
				steer += local.x >= 0 ? -0.5f : 0.5f;
		}

		Car.Steering = Mathf.Clamp(steer, -1.0f, 1.0f);
		Car.Gas = 1.0f;
		Car.SpeedFactor = (0.75f + 0.25f * level / 6.0f) * (1.0f + CatchUp() * GameLogic.Instance.GetCatchupFactor() / 100.0f);
	}

	/// <summary>
	/// -1 .. 1: positive while the player is ahead, negative while this car leads.
	/// </summary>
	float CatchUp() {
		Driver player = GameLogic.Instance.PlayerVehicle;
		if (player == null)
			return 0;
		float gap = GameLogic.Instance.trackLength > 0 ? (player.DistanceTraveled - DistanceTraveled) * GameLogic.Instance.trackLength : (player.Score - Score) * catchupRange / 2.0f;
		return Mathf.Clamp(gap / catchupRange, -1.0f, 1.0f);
	}
}
