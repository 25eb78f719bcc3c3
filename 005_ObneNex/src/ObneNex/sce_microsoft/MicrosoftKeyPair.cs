/*
 * Adapts a pair of .NET RSAParameters to the library's KeyPair by wrapping them in
 * MicrosoftPublicKey and MicrosoftPrivateKey.
 */
using System.Security.Cryptography;
using ObneNex.security;

namespace ObneNex.sce_microsoft
{

    public class MicrosoftKeyPair : KeyPair
    {
        public MicrosoftKeyPair(RSAParameters publicKey, RSAParameters privateKey)
            : base(new MicrosoftPublicKey(publicKey), new MicrosoftPrivateKey(privateKey))
        {
        }
    }
}
