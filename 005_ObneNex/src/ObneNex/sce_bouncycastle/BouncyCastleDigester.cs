using ObneNex.io;
using ObneNex.sce;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;

namespace ObneNex.sce_bouncycastle
{
    public class BouncyCastleDigester : Digester
    {

        IDigest IDigester;

        public BouncyCastleDigester()
        {
            IDigester = GetHasher();
        }

        public static BouncyCastleDigester Get()
        {
            var digester = new BouncyCastleDigester();
            return digester;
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
            IDigester.BlockUpdate(data, offset, length);
        }

        public byte[] Digest()
        {
            byte[] tmpResult = new byte[IDigester.GetDigestSize()];
            IDigester.DoFinal(tmpResult, 0);
            byte[] result = tmpResult;
            return result;
        }

        public IDigest GetHasher()
        {
            IDigest hasher = DigestUtilities.GetDigest(cc.aao(1183837491));
            return hasher;
        }
    }
}
