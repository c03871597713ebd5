using UnityEngine;

/// <summary>
/// A car taking part in a race. GameLogic adds a DriverPlayer or a DriverAI to every car it
/// spawns and names the car by its index in GameLogic.vehicles; the game mode keeps the race
/// state below up to date.
/// </summary>
public abstract class Driver : MonoBehaviour {

	public int Score;
	public int currentLap;
	public int RacePosition;
	public bool isRacing = true;
	public bool KnockedOut;

	/// <summary>
	/// Race time in seconds, set when the driver finishes.
	/// </summary>
	public float time;

	/// <summary>
	/// Progress in laps: laps done plus the part of the current lap. It is negative before the
	/// start line, so a gap between two drivers times the track length is a distance.
	/// </summary>
	public float DistanceTraveled;

	public string identifier = string.Empty;
	public string carName = string.Empty;

	/// <summary>
	/// The time of the last gate or item; equal scores rank the earlier one higher.
	/// </summary>
	public float lastPickupTime;

	/// <summary>
	/// Where the driver heads next: the next checkpoint, gate or item.
	/// </summary>
	public Transform Target;

	/// <summary>
	/// The last gate passed in Jam; the same gate does not count twice in a row.
	/// </summary>
	public Gate lastGate;

	CarControl car;

	protected CarControl Car {
		get {
			if (car == null)
				car = GetComponent<CarControl>();
			return car;
		}
	}

	/// <summary>
	/// Brake on steer: how much the car slows down when steering hard.
	/// </summary>
	public void SetBoS(float factor) {
		Car.BrakeOnSteer = factor;
	}

	public abstract DriverType getType();

	/// <summary>
	/// True while the race runs and this driver is still in it.
	/// </summary>
	protected bool CanDrive {
		get {
			return GameLogic.Instance.GameState == GameState.Racing && isRacing;
		}
	}
}
