/*
 * Triple-DES in CBC mode with PKCS7 padding, built on the .NET TripleDESCryptoServiceProvider. The
 * one-shot and stream methods build a fresh cipher for each call from the SecretKey's encoded
 * bytes and the same fixed 8-byte IV, so their encrypt and decrypt sides match. The block methods
 * share one transform held in blockTransform. initBlock must run first to set direction, key and
 * IV. After that, EncryptBlock or DecryptBlock can be called repeatedly, carrying CBC chaining
 * across calls, and EncryptFinalBlock or DecryptFinalBlock finishes with padding.
 */
namespace ObneNex.sce_microsoft
{
using ObneNex.io;
    using ObneNex.sce;
    using ObneNex.security;
    using System;
    using System.Security.Cryptography;

    public class MicrosoftSymmetricEncryption : SymmetricEncryption
    {
        /// <summary>
        /// Shared by the block methods and null until initBlock runs, so calling those methods
        /// earlier throws NullReferenceException.
        /// </summary>
        private ICryptoTransform blockTransform;

        public MicrosoftSymmetricEncryption()
        {
        }

        public static MicrosoftSymmetricEncryption Get()
        {
            return new MicrosoftSymmetricEncryption();
        }

        public SymmetricAlgorithm GetCipher()
        {
            return new TripleDESCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
        }

        public ICryptoTransform GetBlockCipher()
        {
            return blockTransform;
        }

        public byte[] EncryptBlock(byte[] plainText)
        {
            ByteArrayInputStream input = new ByteArrayInputStream(plainText);
            ByteArrayOutputStream output = new ByteArrayOutputStream();
            ICryptoTransform blockCipher = GetBlockCipher();
            byte[] buffer = new byte[8192];
            byte[] dstBuffer = new byte[10000];
            int read;
            while (true)
            {
                // Reads one cipher block (8 bytes for 3DES) at a time and stops at the first short
                // read; for example, 20 bytes give two full blocks here and 4 bytes left over.
                read = input.read(buffer, 0, blockCipher.InputBlockSize);
                if (read < blockCipher.InputBlockSize)
                {
                    break;
                }
                int count = blockCipher.TransformBlock(buffer, 0, read, dstBuffer, 0);
                output.write(dstBuffer, 0, count);
            }
            if ((read != -1) && (read != 0))
            {
                int lastCount = blockCipher.TransformBlock(buffer, 0, read, dstBuffer, 0);
                output.write(dstBuffer, 0, lastCount);
            }
            output.flush();
            input.close();
            output.close();
            return output.toByteArray();
        }

        public byte[] EncryptFinalBlock(byte[] plainText)
        {
            ICryptoTransform blockCipher = GetBlockCipher();
            // Adds PKCS7 padding, so the output is always a whole number of 8-byte blocks: 5 bytes
            // give 8, 8 bytes give 16, and empty input gives 8.
            return blockCipher.TransformFinalBlock(plainText, 0, plainText.Length);
        }

        public byte[] Encrypt(byte[] plainText, SecretKey key)
        {
            SymmetricAlgorithm cipher = GetCipher();
            // GetEncoded must give a valid 3DES key length (16 or 24 bytes), or setting Key throws
            // CryptographicException.
            cipher.Key = key.GetEncoded();
            cipher.IV = new byte[8];
            ICryptoTransform transform = cipher.CreateEncryptor();
            return transform.TransformFinalBlock(plainText, 0, plainText.Length);
        }

        public long Encrypt(InputStream inputStream, OutputStream outputStream, SecretKey key)
        {
            long total = 0L;
            SymmetricAlgorithm cipher = GetCipher();
            cipher.Key = key.GetEncoded();
            cipher.IV = new byte[8];
            ICryptoTransform transform = cipher.CreateEncryptor();
            byte[] buffer = new byte[8192];
            byte[] dst = new byte[10000];
            while (true)
            {
                // A read shorter than one block is taken as the end of input and goes through
                // TransformFinalBlock to be padded. For example, 20 bytes are read as 8, 8 and 4,
                // so 8 + 8 + 8 = 24 bytes are written and returned.
                int read = inputStream.read(buffer, 0, transform.InputBlockSize);
                if (read < transform.InputBlockSize)
                {
                    if (read == -1)
                    {
                        // TransformFinalBlock rejects a negative count, so end of stream (-1)
                        // becomes 0; empty input then yields one 8-byte padding block.
                        read = 0;
                    }
                    dst = transform.TransformFinalBlock(buffer, 0, read);
                    int finalCount = dst.Length;
                    total += finalCount;
                    outputStream.write(dst, 0, finalCount);
                    break;
                }
                int count = transform.TransformBlock(buffer, 0, read, dst, 0);
                total += count;
                outputStream.write(dst, 0, count);
            }
            outputStream.flush();
            // Both streams are closed here, so the caller hands them over for good.
            inputStream.close();
            outputStream.close();
            return total;
        }

        public byte[] Decrypt(byte[] cipherText, SecretKey key)
        {
            byte[] buffer;
            SymmetricAlgorithm cipher = GetCipher();
            cipher.Key = key.GetEncoded();
            cipher.IV = new byte[8];
            ICryptoTransform transform = cipher.CreateDecryptor();
            int paddedLength = ((int) Math.Ceiling(((double) cipherText.Length) / ((double) transform.OutputBlockSize))) * transform.OutputBlockSize;
            // Strips the PKCS7 padding. A wrong key or damaged data usually fails the padding
            // check and throws CryptographicException.
            byte[] outputBuffer = transform.TransformFinalBlock(cipherText, 0, cipherText.Length);
            int length = outputBuffer.Length;
            // The length is rounded up to whole blocks: 24 bytes of ciphertext give paddedLength
            // 24. If they decrypt to 20 bytes, 24 != 20, so the 20 bytes are copied into a new
            // array of that length.
            if (paddedLength != length)
            {
                buffer = new byte[length];
                Array.Copy(outputBuffer, 0, buffer, 0, length);
                outputBuffer = buffer;
            }
            return outputBuffer;
        }

        public byte[] DecryptBlock(byte[] cipherText)
        {
            ByteArrayInputStream input = new ByteArrayInputStream(cipherText);
            ByteArrayOutputStream output = new ByteArrayOutputStream();
            ICryptoTransform blockCipher = GetBlockCipher();
            byte[] buffer = new byte[8192];
            byte[] dstBuffer = new byte[10000];
            int read;
            while (true)
            {
                // With PKCS7 padding, the .NET decryptor holds back the last full block it has
                // seen. An 8-byte call can therefore return 0 bytes, and output lags one block
                // until DecryptFinalBlock releases it.
                read = input.read(buffer, 0, blockCipher.InputBlockSize);
                if (read < blockCipher.InputBlockSize)
                {
                    break;
                }
                int count = blockCipher.TransformBlock(buffer, 0, read, dstBuffer, 0);
                output.write(dstBuffer, 0, count);
            }
            if ((read != 0) && (read != -1))
            {
                int lastCount = blockCipher.TransformBlock(buffer, 0, read, dstBuffer, 0);
                output.write(dstBuffer, 0, lastCount);
            }
            output.flush();
            input.close();
            output.close();
            return output.toByteArray();
        }

        public byte[] DecryptFinalBlock(byte[] cipherText)
        {
            byte[] buffer;
            ICryptoTransform blockCipher = GetBlockCipher();
            // Uses the same rounding and copy as Decrypt. The result includes any block the shared
            // decryptor held back during DecryptBlock, minus the padding.
            int paddedLength = ((int) Math.Ceiling(((double) cipherText.Length) / ((double) blockCipher.OutputBlockSize))) * blockCipher.OutputBlockSize;
            byte[] outputBuffer = blockCipher.TransformFinalBlock(cipherText, 0, cipherText.Length);
            int length = outputBuffer.Length;
            if (paddedLength != length)
            {
                buffer = new byte[length];
                Array.Copy(outputBuffer, 0, buffer, 0, length);
                outputBuffer = buffer;
            }
            return outputBuffer;
        }

        public long Decrypt(InputStream inputStream, OutputStream outputStream, SecretKey key)
        {
            byte[] buffer = new byte[0];
            // An empty digest array fails the Length != 0 checks in the overload below, so the
            // MicrosoftDigester is never fed and no digest is produced.
            return this.Decrypt(inputStream, outputStream, key, new MicrosoftDigester(), ref buffer);
        }

        /// <summary>
        /// Mirrors the stream Encrypt. When digest is non-empty, each plaintext chunk, including
        /// the unpadded final one, goes to digester in output order, and digest is then replaced by
        /// digester.Digest(); its incoming contents are never read. Returns the number of plaintext
        /// bytes written.
        /// </summary>
        public long Decrypt(InputStream inputStream, OutputStream outputStream, SecretKey key, Digester digester, ref byte[] digest)
        {
            long total = 0L;
            SymmetricAlgorithm cipher = GetCipher();
            cipher.Key = key.GetEncoded();
            cipher.IV = new byte[8];
            ICryptoTransform transform = cipher.CreateDecryptor();
            byte[] buffer = new byte[8192];
            byte[] dst = new byte[10000];
            try
            {
                while (true)
                {
                    int read = inputStream.read(buffer, 0, transform.InputBlockSize);
                    if (read < transform.InputBlockSize)
                    {
                        if (read == -1)
                        {
                            read = 0;
                        }
                        dst = transform.TransformFinalBlock(buffer, 0, read);
                        int length = dst.Length;
                        total += length;
                        if ((digest != null) && (digest.Length != 0))
                        {
                            digester.Update(dst, 0, length);
                        }
                        outputStream.write(dst, 0, length);
                        break;
                    }
                    // count can be 0 while the decryptor holds back a block; writing and hashing
                    // zero bytes then does nothing.
                    int count = transform.TransformBlock(buffer, 0, read, dst, 0);
                    total += count;
                    if ((digest != null) && (digest.Length != 0))
                    {
                        digester.Update(dst, 0, count);
                    }
                    outputStream.write(dst, 0, count);
                }
                if ((digest != null) && (digest.Length != 0))
                {
                    digest = digester.Digest();
                }
                outputStream.flush();
            }
            finally
            {
                // The streams are closed even when TransformFinalBlock throws on bad padding;
                // digest is then left as it was passed in.
                inputStream.close();
                outputStream.close();
            }
            return total;
        }

        public void initBlock(bool forEncryption, byte[] iv, SecretKey key)
        {
            SymmetricAlgorithm cipher = GetCipher();
            cipher.Key = key.GetEncoded();
            cipher.IV = iv;
            // Replaces any earlier transform and discards its chaining state; this transform then
            // serves every block call until the next initBlock.
            this.blockTransform = forEncryption ? cipher.CreateEncryptor() : cipher.CreateDecryptor();
        }

        public SecretKey GenerateSecretKey()
        {
            return new MicrosoftSecretKey();
        }
    }
}
