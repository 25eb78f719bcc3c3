/*
 * Contract for multiplying an elliptic-curve point by a scalar, given precomputation info.
 */
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Math.EC.Multiplier;

internal interface IPointMultiplier
{
	ECPoint Multiply(ECPoint p, BigInteger k, PreCompInfo e);
}
