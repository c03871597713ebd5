using System;

/// <summary>
/// One car of the garage; Id is the Resources path of its prefab and the key kept in the
/// profile's unlocked content.
/// </summary>
[Serializable]
public class VehicleInfo
{
	public string Id;
	public string Name;
	public string Description;
	public int UnlockPrice;
	public VehiclePaintInfo[] paints;
}
