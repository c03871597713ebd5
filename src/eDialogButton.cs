/// <summary>
/// Which buttons Dialog.ShowDialog shows.
/// </summary>
public enum eDialogButton
{
	Ok,
	Cancel,
	Later_BuyCoins
}
