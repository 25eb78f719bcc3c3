/*
 * Holds a public and a private key, set in the constructor and returned unchanged by GetPublic and
 * GetPrivate; nulls are not checked.
 */
namespace ObneNex.security
{
    public class KeyPair
    {
        private PrivateKey privateKey;
        private PublicKey publicKey;

        public KeyPair(PublicKey publicKey, PrivateKey privateKey)
        {
            this.publicKey = publicKey;
            this.privateKey = privateKey;
        }

        public PublicKey GetPublic()
        {
            return this.publicKey;
        }

        public PrivateKey GetPrivate()
        {
            return this.privateKey;
        }
    }
}
