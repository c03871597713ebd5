public static class Extensions
{
	/// <summary>
	/// Analytics names are trimmed, lower case, with spaces and dashes as underscores:
	/// " Red-Rock 3" gives "red_rock_3".
	/// </summary>
	public static string FormatForFirebase(this string s)
	{
		return s.Trim().ToLower().Replace(" ", "_").Replace("-", "_");
	}
}
