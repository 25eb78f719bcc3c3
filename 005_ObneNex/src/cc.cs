/// <summary>
/// Plain stand-in for the accessor of the library's hidden strings (messages, OIDs, path patterns,
/// date formats, algorithm names). It decodes nothing: each string is its number as text, so what
/// rests on a hidden string fails as it will.
/// </summary>
internal static class cc
{
	internal static string aao(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
