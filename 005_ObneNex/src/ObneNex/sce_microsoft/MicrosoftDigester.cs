/*
 * Implements Digester with .NET's SHA1Managed, created once per instance. Update feeds bytes
 * through TransformBlock, and Digest closes the hash with an empty final block and reads Hash.
 * UpdateAndDigest does both in one call, for an array or for a whole file read into memory.
 */
using ObneNex.io;
using ObneNex.sce;
using System.Security.Cryptography;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftDigester : Digester
    {

        private HashAlgorithm hasher;
        public MicrosoftDigester()
        {
            hasher = GetHasher();
        }

        public static MicrosoftDigester Get()
        {
            return new MicrosoftDigester();
        }

        public HashAlgorithm GetHasher()
        {
            return new SHA1Managed();
        }

        public byte[] UpdateAndDigest(byte[] content)
        {
            Update(content, 0, content.Length);
            return Digest();
        }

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
            // The input array doubles as the output buffer; TransformBlock copies the input onto
            // itself there, leaving data unchanged.
            hasher.TransformBlock(data, offset, length, data, offset);
        }

        public byte[] Digest()
        {
            hasher.TransformFinalBlock(new byte[0], 0, 0);
            return hasher.Hash;
        }
    }
}
