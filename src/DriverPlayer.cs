using UnityEngine;
using System.Collections;

/// <summary>
/// The player's car: it drives by the controls InputManager reads.
/// </summary>
public class DriverPlayer : Driver {

	/// <summary>
	/// Degrees per second the start camera circles the car during the countdown.
	/// </summary>
	const float startCameraSpeed = 30.0f;

	public override DriverType getType() {
		return DriverType.Human;
	}

	void Update() {
		if (CanDrive) {
			Car.Steering = InputManager.Instance.Steering;
			Car.Gas = InputManager.Instance.Gas;
		}
		else {
			Car.Steering = 0;
			Car.Gas = 0;
		}
	}

	/// <summary>
	/// Run by GameLogic at every Starting: during the countdown the scene's start camera
	/// circles the car, then it is hidden and the car camera starts from its place behind the
	/// car.
	/// </summary>
	public IEnumerator StartCamera() {
		GameObject startCamera = GameLogic.Instance.StartCamera;
		startCamera.SetActive(true);

		float angle = 0;
		while (GameLogic.Instance.GameState == GameState.Starting) {
			angle += startCameraSpeed * Time.deltaTime;
			startCamera.transform.position = transform.position + Quaternion.Euler(0, transform.rotation.eulerAngles.y + 180.0f + angle, 0) * new Vector3(0, 3.0f, 8.0f);
			startCamera.transform.LookAt(transform.position);
			yield return null;
		}

		startCamera.SetActive(false);
		GetComponentInChildren<CarCamera>().Reset();
	}
}
