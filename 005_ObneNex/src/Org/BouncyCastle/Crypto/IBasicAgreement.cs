using System.Runtime.CompilerServices;
using Org.BouncyCastle.Math;

namespace Org.BouncyCastle.Crypto
{
    /// <summary> A basic Diffie-Hellman agreement class</summary>
	public interface IBasicAgreement
	{
        /// <summary>
        /// Init takes the local private key; CalculateAgreement then takes the peer's public key.
        /// </summary>
        void Init(ICipherParameters parameters);

        BigInteger CalculateAgreement(ICipherParameters pubKey);
    }
}
