/// <summary>
/// Voice-over lines; the int value selects the line through the voice event's parameter.
/// </summary>
public enum eVoices
{
	Three,
	Two,
	One,
	Go,
	Congratulations,
	You_Win,
	Second,
	Third,
	Fourth,
	Fifth,
	Sixth
}
