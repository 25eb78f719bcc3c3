/*
 * Holds an integer as the byte array it was given and returns that array from toByteArray;
 * toString formats it with BouncyCastle's BigInteger, which reads the bytes as big-endian two's
 * complement.
 */
using ObneNex.p7.lang;
using System;

namespace ObneNex.p7.math
{
	public class BigInteger : Object2
	{
		byte[] value;
		
		public BigInteger (byte value)
		{
			this.value = new byte[]{value};
		}
		
		public BigInteger (byte[] value)
		{
			this.value = value;
		}
		
		
		public byte[] toByteArray ()
		{
			return value;
		}

		public override string toString ()
		{
            return new Org.BouncyCastle.Math.BigInteger(value).ToString();
		}
	}
}
