using UnityEngine;

/// <summary>
/// Drives a car prefab: a simple kinematic car. Each frame the speed follows the gas input,
/// the heading turns with the steering input and the car moves forward by speed × time,
/// resting on the terrain of the race.
/// </summary>
public class CarControl : MonoBehaviour {

	/// <summary>
	/// Top speed in m/s.
	/// </summary>
	public float maxSpeed = 30.0f;
	const float acceleration = 8.0f;
	const float brakeDeceleration = 16.0f;
	const float rollingDrag = 2.0f;
	/// <summary>
	/// Degrees per second at full steering and speed.
	/// </summary>
	const float turnRate = 90.0f;

	/// <summary>
	/// The driver's input: steering -1 (left) .. 1 (right), gas -1 (brake/reverse) .. 1.
	/// </summary>
	public float Steering;
	public float Gas;

	/// <summary>
	/// Scales the top speed; the AI sets it from its level.
	/// </summary>
	public float SpeedFactor = 1.0f;

	/// <summary>
	/// Brake on steer, from Driver.SetBoS: at full steering the top speed is lowered by
	/// BrakeOnSteer / 3 of itself (the player's strongest, 3 × 0.66, leaves 34%).
	/// </summary>
	public float BrakeOnSteer;

	bool menuMode;
	float speed;

	/// <summary>
	/// In the menu (garage) the car is only shown: it takes no input and does not move.
	/// </summary>
	public void MenuMode(bool enable) {
		menuMode = enable;
		reset();
	}

	/// <summary>
	/// Stops the car and clears its input, as after a respawn.
	/// </summary>
	public void reset() {
		speed = 0;
		Steering = 0;
		Gas = 0;
		SetVelocity(Vector3.zero);
	}

	void Update() {
		if (menuMode)
			return;

		float dt = Time.deltaTime;
		if (dt <= 0)
			return;

		float steer = Mathf.Clamp(Steering, -1.0f, 1.0f);
		float gas = Mathf.Clamp(Gas, -1.0f, 1.0f);
		float top = maxSpeed * SpeedFactor * (1.0f - Mathf.Abs(steer) * BrakeOnSteer / 3.0f);

		if (gas > 0) {
			speed = speed < 0 ? speed + brakeDeceleration * gas * dt : (speed < top ? Mathf.Min(speed + acceleration * gas * dt, top) : speed);
		}
		else if (gas < 0) {
			speed = speed > 0 ? speed + brakeDeceleration * gas * dt : Mathf.Max(speed + acceleration * gas * dt, -maxSpeed * 0.25f);
		}
		else {
			speed = Mathf.MoveTowards(speed, 0, rollingDrag * dt);
		}
		// Above the top speed (brake on steer, slower level) the car slows down to it.
		if (speed > top)
			speed = Mathf.Max(top, speed - brakeDeceleration * dt);

		// The car turns only while it rolls, reversed when backing up.
		float turn = steer * turnRate * dt * Mathf.Clamp(speed / 5.0f, -1.0f, 1.0f);
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turn, 0);

		Vector3 move = transform.forward * speed;
		Vector3 position = transform.position + move * dt;
		if (GameLogic.Instance != null && GameLogic.Instance.TerrainManager != null && GameLogic.Instance.TerrainManager.GetPlayerArea() != null)
			position.y = GameLogic.Instance.TerrainManager.GetHeight(position.x, position.z);
		transform.position = position;
		SetVelocity(move);
	}

	void SetVelocity(Vector3 velocity) {
		GetComponent<Rigidbody>().velocity = velocity;
	}
}
