/*
 * Base class that routes .NET ToString to a lower-case toString each subclass must implement.
 */
namespace ObneNex.p7.lang
{
	public abstract class Object2 
	{
		public abstract string toString ();
		
		public override string ToString ()
		{
			return toString ();
		}
	}
}
