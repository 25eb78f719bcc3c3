/*
 * Java-style int helpers; parseInt uses Convert.ToInt32, which throws FormatException on
 * non-numeric text.
 */
namespace ObneNex.p7.lang
{
	public static class Integer
	{
		public const int MAX_VALUE = 2147483647;
		public static int parseInt (string s)
		{
			return System.Convert.ToInt32(s);
		}
	}
}
