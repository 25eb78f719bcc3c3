using ObneNex.io;
using ObneNex.sce;
using System.Security.Cryptography;

namespace ObneNex.sce_microsoft
{
    public class MicrosoftDigester : Digester
    {

        private HashAlgorithm IDigester;
        public MicrosoftDigester()
        {
            IDigester = GetHasher();
        }

        public static MicrosoftDigester Get()
        {
            var digester = new MicrosoftDigester();
            return digester;
        }

        public HashAlgorithm GetHasher()
        {
            HashAlgorithm hasher = new SHA1Managed();
            return hasher;
        }

        public byte[] UpdateAndDigest(byte[] content)
        {
            Update(content, 0, content.Length);
            byte[] result = Digest();
            return result;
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
            byte[] result = UpdateAndDigest(byteContent);
            return result;
        }

        public void Update(byte[] data, int offset, int length)
        {
            IDigester.TransformBlock(data, offset, length, data, offset);
        }

        public byte[] Digest()
        {
            IDigester.TransformFinalBlock(new byte[0], 0, 0);
            byte[] result = IDigester.Hash;
            return result;
        }
    }
}
