using System;

/// <summary>
/// One map: Id is its scene name, UnlockEvent the career event whose podium unlocks it.
/// </summary>
[Serializable]
public class MapInfo
{
	public string Id;
	public string Name;
	public string InfoTop;
	public int UnlockEvent;
}
