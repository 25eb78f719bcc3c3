/*
 * Fixed-size array of bits kept as bools; indices outside 0 to size()-1 throw
 * IndexOutOfRangeException.
 */
namespace ObneNex.p7.asn1
{
	public class BitArray
	{		
		bool[] bits;
	
		public BitArray(int size)
		{
			bits = new bool[size];
		}
	
		public bool get (int index)
		{
			return bits[index];
		}
		
		public void set (int index, bool value)
		{
			bits[index] = value;
		}
		
		public int size ()
		{
			return bits.Length;
		}
	}
}
