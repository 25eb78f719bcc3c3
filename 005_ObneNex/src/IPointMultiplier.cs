using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;

internal interface IPointMultiplier
{
	ECPoint Multiply(ECPoint p, BigInteger k, au e);
}
