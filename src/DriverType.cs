/// <summary>
/// Collector mode lets only Computer drivers claim items; Human marks the player's car.
/// </summary>
public enum DriverType
{
	Human,
	Computer
}
