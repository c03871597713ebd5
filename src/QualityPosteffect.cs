/// <summary>
/// Three post-effect quality levels, declared in order from none to full.
/// </summary>
public enum QualityPosteffect
{
	QP_None,
	QP_WithoutFlare,
	QP_Full
}
