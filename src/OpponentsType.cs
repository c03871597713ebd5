/// <summary>
/// Random: opponents drive shuffled cars. Same: every opponent drives the player's car.
/// </summary>
public enum OpponentsType
{
	Random,
	Same
}
