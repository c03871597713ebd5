/// <summary>
/// Two shader quality levels, with simple declared before full.
/// </summary>
public enum QualityShader
{
	QS_Simple,
	QS_Full
}
