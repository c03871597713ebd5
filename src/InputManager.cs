using UnityEngine;

/// <summary>
/// Reads the player's controls by PlayerProfile.InputType. The touch controls sit in two
/// halves of the screen: steering on the left and the pedals on the right, swapped when
/// PlayerProfile.FlipControls is set. Tilt schemes steer with the device's acceleration, the
/// auto gas schemes always accelerate unless the brake is held, and the wheel schemes steer by
/// how far the touch is from the middle of the steering half. The keyboard axes "Horizontal"
/// and "Vertical" are added on top. While InputHolder (the on-screen controls) is hidden, as
/// in the pause, there is no input.
/// </summary>
public class InputManager : MonoBehaviour {

	static InputManager instance;
	public static InputManager Instance { get { return instance; } }

	public GameObject InputHolder;

	float steering;
	float gas;

	public float Steering { get { return steering; } }
	public float Gas { get { return gas; } }

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this)
			instance = null;
	}

	void Update() {
		steering = 0;
		gas = 0;
		if (InputHolder != null && !InputHolder.activeInHierarchy)
			return;

		InputType type = PlayerProfile.Instance.InputType;
		bool flip = PlayerProfile.Instance.FlipControls;
		bool tilt = type == InputType.GyroTouchGas || type == InputType.GyroAutoGas;
		bool wheel = type == InputType.WheelTouchGas || type == InputType.WheelAutoGas;
		bool autoGas = type == InputType.TouchAutoGas || type == InputType.GyroAutoGas || type == InputType.WheelAutoGas;

		float touchSteer = 0;
		bool gasHeld = false, brakeHeld = false;
		for (int i = 0; i < Input.touchCount; ++i) {
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				continue;
			float x = Mathf.Clamp01(touch.position.x / Screen.width);
			bool steerSide = flip ? x >= 0.5f : x < 0.5f;
			// u is the place within the touched half, 0 at its left edge and 1 at its right.
			float u = x < 0.5f ? x * 2.0f : (x - 0.5f) * 2.0f;
			if (steerSide) {
				if (tilt)
					continue;
				touchSteer += wheel ? (u - 0.5f) * 2.0f : (u < 0.5f ? -1.0f : 1.0f);
			}
			else {
				// The gas pedal is the one at the screen's edge, the brake the inner one.
				bool outer = flip ? u < 0.5f : u >= 0.5f;
				if (outer)
					gasHeld = true;
				else
					brakeHeld = true;
			}
		}

		float steer = tilt ? Input.acceleration.x * (1.0f + PlayerProfile.Instance.TiltSensitivity) : touchSteer;
		float pedal = brakeHeld ? -1.0f : ((gasHeld || autoGas) ? 1.0f : 0.0f);

		steering = Mathf.Clamp(steer + Input.GetAxis("Horizontal"), -1.0f, 1.0f);
		gas = Mathf.Clamp(pedal + Input.GetAxis("Vertical"), -1.0f, 1.0f);
	}
}
