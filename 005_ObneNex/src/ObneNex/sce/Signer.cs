/*
 * Contract for signing content or a digest, and for recovering a digest from a signature.
 */
using ObneNex.security;

namespace ObneNex.sce
{
    public interface Signer
    {
        byte[] SignByContent(byte[] content, PrivateKey key);

        byte[] SignByDigest(byte[] digest, Key key);

        byte[] RecoverDigest(byte[] sign, Key key);
    }
}
