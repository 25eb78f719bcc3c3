/*
 * Performs DES-EDE encryption in CBC mode with PKCS#7 padding through BouncyCastle, in three
 * styles: one-shot byte arrays, streams and incremental blocks. The one-shot and stream methods
 * each build a fresh cipher from GetCipher and key it through GetIV, which pairs the key with the
 * same 8-byte zero IV on every call. The block methods instead share the blockCipher field.
 * initBlock must set that field with a caller-supplied IV before EncryptBlock, DecryptBlock or
 * their Final variants are used, and the Final call completes the message.
 */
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

        /// <summary>
        /// Shared state for the block methods. It stays null until initBlock runs, so calling a
        /// block method first throws NullReferenceException.
        /// </summary>
        PaddedBufferedBlockCipher blockCipher;

        public BouncyCastleSymmetricEncryption()
        {
        }

        public static BouncyCastleSymmetricEncryption Get()
        {
            return new BouncyCastleSymmetricEncryption();
        }

        public PaddedBufferedBlockCipher GetCipher()
        {
            return new PaddedBufferedBlockCipher(new CbcBlockCipher(new DesEdeEngine()),new Pkcs7Padding());
        }

        public PaddedBufferedBlockCipher GetBlockCipher()
        {
            return this.blockCipher;
        }

        public byte[] EncryptBlock(byte[] plainText)
        {
            var cipher = GetBlockCipher();
            // GetUpdateOutputSize leaves room for the blocks this input can complete. The result
            // is trimmed to what ProcessBytes actually wrote, because padding mode holds back a
            // block. For example, 20 bytes into an empty buffer emit 16 bytes and keep 4.
            var outByteArray = new byte[cipher.GetUpdateOutputSize(plainText.Length)];
            int processSize = cipher.ProcessBytes(plainText, 0, plainText.Length, outByteArray, 0);
            Array.Resize(ref outByteArray, processSize);
            return outByteArray;
        }

        public byte[] EncryptFinalBlock(byte[] plainText)
        {
            var cipher = GetBlockCipher();
            // DoFinal emits the held-back bytes plus these, adds padding, and resets the cipher to
            // its initial IV. A later EncryptBlock therefore starts a new message with the same
            // key and IV.
            return cipher.DoFinal(plainText);
        }

        public byte[] Encrypt(byte[] plainText, SecretKey key)
        {
            var cipher = GetCipher();
            // DesEdeParameters accepts only 16- or 24-byte keys, so key.GetEncoded must have one
            // of those lengths.
            cipher.Init(true, GetIV(new DesEdeParameters(key.GetEncoded())));
            return cipher.DoFinal(plainText);
        }

        public long Encrypt(ObneNex.io.InputStream inputStream, ObneNex.io.OutputStream outputStream, SecretKey key)
        {
            long len = 0;
            var cipher = GetCipher();
            cipher.Init(true, GetIV(new DesEdeParameters(key.GetEncoded())));

            // The output buffer is larger than the read buffer because ProcessBytes can emit bytes
            // held from the last call plus the new ones. For example, 8 held bytes plus 8192 read
            // give at most 8200.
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

            // Finishing with empty input emits the last padded block. Every ProcessBytes and
            // DoFinal output here is whole 8-byte blocks, so len is always a multiple of 8.
            int k = cipher.DoFinal(new byte[0], result, 0);
            len += k;
            outputStream.write(result, 0, k);

            // Both streams are closed once the final block is written, so the caller cannot reuse
            // them.
            outputStream.flush();
            inputStream.close();
            outputStream.close();

            return len;
        }

        public byte[] Decrypt(byte[] cipherText, SecretKey key)
        {
            var cipher = GetCipher();
            cipher.Init(false, GetIV(new DesEdeParameters(key.GetEncoded())));

            // For decryption GetOutputSize is an upper bound, because padding removal makes
            // DoFinal return fewer bytes. For example, 10 plain bytes encrypt to 16; decrypting
            // gives outSize 16 and outLength 10, and the buffer is trimmed.
            int outSize = cipher.GetOutputSize(cipherText.Length);
            byte[] result = new byte[outSize];
            int outLength = cipher.DoFinal(cipherText, 0, cipherText.Length, result, 0);

            if (outSize != outLength)
            {
                var reBuffer = new byte[outLength];
                Array.Copy(result, 0, reBuffer, 0, outLength);
                result = reBuffer;
            }

            return result;
        }

        public byte[] DecryptBlock(byte[] cipherText)
        {
            var cipher = GetBlockCipher();
            var outByteArray = new byte[cipher.GetUpdateOutputSize(cipherText.Length)];
            int processSize = cipher.ProcessBytes(cipherText, 0, cipherText.Length, outByteArray, 0);
            Array.Resize(ref outByteArray, processSize);

            return outByteArray;
        }

        public byte[] DecryptFinalBlock(byte[] cipherText)
        {
            var cipher = GetBlockCipher();

            // The size accounts for bytes already held back by earlier DecryptBlock calls. It is
            // still an upper bound, trimmed once padding is removed.
            int outSize = cipher.GetOutputSize(cipherText.Length);
            byte[] plainText = new byte[outSize];
            int outLength = cipher.DoFinal(cipherText, 0, cipherText.Length, plainText, 0);

            if (outSize != outLength)
            {
                byte[] reBuffer = new byte[outLength];
                Array.Copy(plainText, 0, reBuffer, 0, outLength);
                plainText = reBuffer;
            }

            return plainText;
        }

        public long Decrypt(ObneNex.io.InputStream inputStream, ObneNex.io.OutputStream outputStream, SecretKey key)
        {
            // An empty digest array turns hashing off in the five-argument overload, so no
            // Digester is needed and null is passed.
            byte[] digest = new byte[0];
            return Decrypt(inputStream, outputStream, key, null, ref digest);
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

                    // Hashing is on only when the digest array is non-empty. Its contents are
                    // ignored and replaced by the finished hash, so digester must be non-null in
                    // that case.
                    if (digest != null && digest.Length > 0)
                    {
                        digester.Update(bufferDecrypt, 0, j);
                    }

                    outputStream.write(bufferDecrypt, 0, j);
                }

                // DoFinal strips the padding and throws when the padding does not check out, as a
                // wrong key typically causes. The finally block still closes both streams.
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

            return len;
        }

        public void initBlock(bool forEncryption, byte[] iv, SecretKey key)
        {
            // A fresh cipher replaces any earlier block session, so one instance runs one
            // incremental message at a time.
            blockCipher = GetCipher();

            // iv must be 8 bytes, the DES-EDE block size, or CBC initialisation rejects it.
            blockCipher.Init(forEncryption, new ParametersWithIV(new DesEdeParameters(key.GetEncoded()), iv));
        }

        public SecretKey GenerateSecretKey()
        {
            return new BouncyCastleSecretKey();
        }
        /// <summary>
        /// Every one-shot and stream call keys its cipher here, so encryption and decryption agree
        /// on the IV without storing it.
        /// </summary>
        public ICipherParameters GetIV(ICipherParameters inner)
        {
            return new ParametersWithIV(inner,new byte[8]);
        }
    }
}
