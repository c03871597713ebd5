using UnityEngine;

/// <summary>
/// Sits on the "CarCamera" child of a car and moves the main camera after that car. The type
/// picks the view; GameLogic.OnCameraChange cycles it from Chase to RearAerial and back, and
/// every change is remembered in PlayerProfile.LastCamera.
/// </summary>
public class CarCamera : MonoBehaviour {

	public enum CameraType {
		Chase,
		Far,
		Hood,
		RearAerial
	}

	/// <summary>
	/// How fast the camera catches up with its place; higher is stiffer.
	/// </summary>
	const float damping = 5.0f;

	CameraType type = CameraType.Chase;

	public CameraType Type {
		get { return type; }
		set {
			type = value;
			PlayerProfile.Instance.LastCamera = value;
		}
	}

	Transform Car { get { return transform.parent; } }

	/// <summary>
	/// The camera's place behind the car and the point it looks at, for the current type.
	/// </summary>
	void GetView(out Vector3 position, out Vector3 lookAt) {
		Transform car = Car;
		Quaternion heading = Quaternion.Euler(0, car.rotation.eulerAngles.y, 0);
		Vector3 offset;
		switch (type) {
		case CameraType.Far:
			offset = new Vector3(0, 4.0f, -10.0f);
			break;
		case CameraType.Hood:
			offset = new Vector3(0, 1.2f, 0.5f);
			break;
		case CameraType.RearAerial:
			offset = new Vector3(0, 12.0f, -12.0f);
			break;
		default:
			offset = new Vector3(0, 2.5f, -6.0f);
			break;
		}
		position = car.position + heading * offset;
		// The hood view looks ahead of the car, the others at the car.
		lookAt = type == CameraType.Hood ? car.position + heading * new Vector3(0, 1.0f, 20.0f) : car.position + Vector3.up;
	}

	/// <summary>
	/// Puts the camera straight at its place, without catching up.
	/// </summary>
	public void Reset() {
		Camera cam = Camera.main;
		if (cam == null)
			return;
		Vector3 position, lookAt;
		GetView(out position, out lookAt);
		cam.transform.position = position;
		cam.transform.LookAt(lookAt);
	}

	void LateUpdate() {
		Camera cam = Camera.main;
		if (cam == null)
			return;
		Vector3 position, lookAt;
		GetView(out position, out lookAt);
		cam.transform.position = Vector3.Lerp(cam.transform.position, position, 1.0f - Mathf.Exp(-damping * Time.deltaTime));
		cam.transform.LookAt(lookAt);
	}
}
