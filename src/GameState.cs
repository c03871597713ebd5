/// <summary>
/// Game modes reset drivers at Starting, update them during Starting and Racing, and rank them at
/// Ending.
/// </summary>
public enum GameState
{
	Starting,
	Racing,
	Paused,
	Ending,
	Ended
}
