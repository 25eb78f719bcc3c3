using System;
using ObneNex.io;
using ObneNex.sce;
using ObneNex.security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Modes;

namespace ObneNex.sce_bouncycastle
{

    public class BouncyCastleSymmetricEncryption : SymmetricEncryption
    {

        PaddedBufferedBlockCipher blockCipher;

        public BouncyCastleSymmetricEncryption()
        {
        }

        public static BouncyCastleSymmetricEncryption Get()
        {
            var symmetricEncryption = new BouncyCastleSymmetricEncryption();
            return symmetricEncryption;
        }

        public PaddedBufferedBlockCipher GetCipher()
        {
            var cryptor = new PaddedBufferedBlockCipher(new CbcBlockCipher(new DesEdeEngine()),new Pkcs7Padding());

            return cryptor;
        }

        public PaddedBufferedBlockCipher GetBlockCipher()
        {
            var result = this.blockCipher;
            return result;
        }

        public byte[] EncryptBlock(byte[] plainText)
        {
            var cipher = GetBlockCipher();
            var outByteArray = new byte[cipher.GetUpdateOutputSize(plainText.Length)];
            int processSize = cipher.ProcessBytes(plainText, 0, plainText.Length, outByteArray, 0);
            Array.Resize(ref outByteArray, processSize);
            byte[] result = outByteArray;
            return result;
        }

        public byte[] EncryptFinalBlock(byte[] plainText)
        {
            var cipher = GetBlockCipher();
            var cipherText = cipher.DoFinal(plainText);
            return cipherText;
        }

        public byte[] Encrypt(byte[] plainText, SecretKey key)
        {
            var cipher = GetCipher();
            cipher.Init(true, GetIV(new DesEdeParameters(key.GetEncoded())));
            byte[] result = cipher.DoFinal(plainText);
            return result;
        }

        public long Encrypt(ObneNex.io.InputStream inputStream, ObneNex.io.OutputStream outputStream, SecretKey key)
        {
            long len = 0;
            var cipher = GetCipher();
            cipher.Init(true, GetIV(new DesEdeParameters(key.GetEncoded())));

            var b = new byte[8192];
            var result = new byte[10000];

            while (true)
            {
                int i = inputStream.read(b);
                if (i < 0) break;
                int j = cipher.ProcessBytes(b, 0, i, result, 0);
                len += j;
                outputStream.write(result, 0, j);
            }

            int k = cipher.DoFinal(new byte[0], result, 0);
            len += k;
            outputStream.write(result, 0, k);

            outputStream.flush();
            inputStream.close();
            outputStream.close();

            long resultSize = len;
            return resultSize;
        }

        public byte[] Decrypt(byte[] cipherText, SecretKey key)
        {
            var cipher = GetCipher();
            cipher.Init(false, GetIV(new DesEdeParameters(key.GetEncoded())));

            int outSize = cipher.GetOutputSize(cipherText.Length);
            byte[] result = new byte[outSize];
            int outLength = cipher.DoFinal(cipherText, 0, cipherText.Length, result, 0);

            if (outSize != outLength)
            {
                var reBuffer = new byte[outLength];
                Array.Copy(result, 0, reBuffer, 0, outLength);
                result = reBuffer;
            }

            byte[] result2 = result;
            return result2;
        }

        public byte[] DecryptBlock(byte[] cipherText)
        {
            var cipher = GetBlockCipher();
            var outByteArray = new byte[cipher.GetUpdateOutputSize(cipherText.Length)];
            int processSize = cipher.ProcessBytes(cipherText, 0, cipherText.Length, outByteArray, 0);
            Array.Resize(ref outByteArray, processSize);

            byte[] result = outByteArray;
            return result;
        }

        public byte[] DecryptFinalBlock(byte[] cipherText)
        {
            var cipher = GetBlockCipher();

            int outSize = cipher.GetOutputSize(cipherText.Length);
            byte[] plainText = new byte[outSize];
            int outLength = cipher.DoFinal(cipherText, 0, cipherText.Length, plainText, 0);

            if (outSize != outLength)
            {
                byte[] reBuffer = new byte[outLength];
                Array.Copy(plainText, 0, reBuffer, 0, outLength);
                plainText = reBuffer;
            }

            byte[] result = plainText;
            return result;
        }

        public long Decrypt(ObneNex.io.InputStream inputStream, ObneNex.io.OutputStream outputStream, SecretKey key)
        {
            byte[] digest = new byte[0];
            long result = Decrypt(inputStream, outputStream, key, null, ref digest);
            return result;
        }

        public long Decrypt(ObneNex.io.InputStream inputStream, ObneNex.io.OutputStream outputStream, SecretKey key, Digester digester, ref byte[] digest)
        {
            long len = 0;

            var cipher = GetCipher();
            cipher.Init(false, GetIV(new DesEdeParameters(key.GetEncoded())));

            var bufferEncrypt = new byte[8192];
            var bufferDecrypt = new byte[10000];

            try
            {
                while (true)
                {
                    int i = inputStream.read(bufferEncrypt);
                    if (i < 0) break;
                    int j = cipher.ProcessBytes(bufferEncrypt, 0, i, bufferDecrypt, 0);
                    len += j;

                    if (digest != null && digest.Length > 0)
                    {
                        digester.Update(bufferDecrypt, 0, j);
                    }

                    outputStream.write(bufferDecrypt, 0, j);
                }

                int k = cipher.DoFinal(new byte[0], 0, 0, bufferDecrypt, 0);
                len += k;

                if (digest != null && digest.Length > 0)
                {
                    digester.Update(bufferDecrypt, 0, k);
                }

                outputStream.write(bufferDecrypt, 0, k);

                if (digest != null && digest.Length > 0)
                {
                    digest = digester.Digest();
                }

                outputStream.flush();
            }
            finally
            {
                inputStream.close();
                outputStream.close();
            }

            long resultSize = len;
            return resultSize;
        }

        public void initBlock(bool forEncryption, byte[] iv, SecretKey key)
        {
            blockCipher = GetCipher();

            blockCipher.Init(forEncryption, new ParametersWithIV(new DesEdeParameters(key.GetEncoded()), iv));
        }

        public SecretKey GenerateSecretKey()
        {
            var key = new BouncyCastleSecretKey();
            return key;
        }
        public ICipherParameters GetIV(ICipherParameters inner)
        {
            return new ParametersWithIV(inner,new byte[8]);
        }
    }
}
