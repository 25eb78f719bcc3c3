using System.Runtime.CompilerServices;
using Org.BouncyCastle.Security;

namespace Org.BouncyCastle.Crypto
{
    /// <remarks>Interface that a public/private key pair generator should conform to.</remarks>
	public interface IAsymmetricCipherKeyPairGenerator
	{
        /// <summary>
        /// Init supplies key size and randomness and must come before GenerateKeyPair.
        /// </summary>
        void Init(KeyGenerationParameters parameters);

        AsymmetricCipherKeyPair GenerateKeyPair();
    }
}
