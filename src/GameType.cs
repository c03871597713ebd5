/// <summary>
/// What kind of game the race belongs to; GameSettings.GameType holds the current one.
/// </summary>
public enum GameType
{
	Undefined,
	Career,
	QUickRace
}
