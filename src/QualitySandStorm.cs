/// <summary>
/// Two sandstorm settings, off or on, with off declared first.
/// </summary>
public enum QualitySandStorm
{
	QS_Off,
	QS_On
}
