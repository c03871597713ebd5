/// <summary>
/// Three rain quality levels, declared in order from off to best.
/// </summary>
public enum QualityRain
{
	QR_Off,
	QR_Simple,
	QR_Best
}
