using System;

/// <summary>
/// One quick race of a league list: mode, laps or checkpoint count, and opponents.
/// </summary>
[Serializable]
public class QuickRaceInfo
{
	public GameMode mode;
	public int length;
	public int opponentCount;
}
