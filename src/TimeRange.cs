using System;

/// <summary>
/// Seconds range a random duration is picked from.
/// </summary>
[Serializable]
public struct TimeRange
{
	public float min;
	public float max;
}
