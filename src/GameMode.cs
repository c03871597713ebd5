/// <summary>
/// Race rules; each name is also the child of the reference terrain that holds the mode's
/// checkpoints, objects and spawn points.
/// </summary>
public enum GameMode
{
	Race,
	Knockout,
	ABRace,
	Jam,
	Collector,
	Freeride
}
