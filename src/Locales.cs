/// <summary>
/// Languages with a strings file; the int value is the language button's index.
/// </summary>
public enum Locales
{
	en
}
