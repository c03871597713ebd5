/// <summary>
/// Graphics level chosen in the options; stored as its int value.
/// </summary>
public enum QualityGame
{
	QG_Low,
	QG_Medium,
	QG_High
}
