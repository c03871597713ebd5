/// <summary>
/// Control scheme; Options cycles the first four.
/// </summary>
public enum InputType
{
	TouchAll = 0,
	TouchAutoGas,
	GyroTouchGas,
	GyroAutoGas,
	WheelTouchGas,
	WheelAutoGas
}
