/*
 * Wraps a BouncyCastle IDigest, chosen by a name string, in the Digester interface. Callers feed
 * bytes with Update and finish with Digest, or hash a whole byte array or file in one call. One
 * digest object is created at construction and kept for the life of the instance. Digest finishes
 * it through DoFinal, which also resets a BouncyCastle digest, so the same instance can hash
 * another message.
 */
using ObneNex.io;
using ObneNex.sce;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastleDigester : Digester
    {

        IDigest hasher;

        public BouncyCastleDigester()
        {
            hasher = GetHasher();
        }

        public static BouncyCastleDigester Get()
        {
            return new BouncyCastleDigester();
        }

        public byte[] UpdateAndDigest(byte[] content)
        {
            Update(content, 0, content.Length);
            return Digest();
        }

        /// <summary>
        /// Copies the file into memory one byte at a time, then hashes the copy through the
        /// byte-array overload. Any bytes already passed to Update are included in the result.
        /// </summary>
        public byte[] UpdateAndDigest(File content)
        {
            var output = new ByteArrayOutputStream();
            var input = new FileInputStream(content);
            while (true)
            {
                int t = input.read();
                if (t < 0) break;
                output.write(t);
            }
            input.close();
            byte[] byteContent = output.toByteArray();
            return UpdateAndDigest(byteContent);
        }

        public void Update(byte[] data, int offset, int length)
        {
            hasher.BlockUpdate(data, offset, length);
        }

        public byte[] Digest()
        {
            // The buffer is sized from the digest's own output length, so DoFinal writes exactly
            // one hash and no trimming is needed.
            byte[] digest = new byte[hasher.GetDigestSize()];
            hasher.DoFinal(digest, 0);
            return digest;
        }

        public IDigest GetHasher()
        {
            return DigestUtilities.GetDigest(cc.aao(1183837491));
        }
    }
}
