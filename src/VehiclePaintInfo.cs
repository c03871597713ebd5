using System;

/// <summary>
/// One paint job: Thumb is the sprite path (and the unlock key), Paint the chassis texture path.
/// </summary>
[Serializable]
public class VehiclePaintInfo
{
	public string Thumb;
	public string Paint;
	public int UnlockPrice;
}
