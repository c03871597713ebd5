using UnityEngine;
using System;

/// <summary>
/// A checkpoint of a Race, Knockout or A-B race track: a trigger that reports the driver
/// entering it while the race runs. As with Gate, the entering collider is named after the
/// vehicle's index in GameLogic.vehicles.
/// </summary>
public class CheckPoint : MonoBehaviour {

	public delegate void CheckPointHitHandler(object sender, Driver driver);
	public event CheckPointHitHandler checkpointHandler;

	void OnTriggerEnter(Collider other) {
		if (GameLogic.Instance.GameState != GameState.Racing) {
			return;
		}

		Driver driver = GameLogic.Instance.vehicles[Convert.ToInt32(other.name)];

		if (checkpointHandler != null) {
			checkpointHandler(this, driver);
		}
	}
}
