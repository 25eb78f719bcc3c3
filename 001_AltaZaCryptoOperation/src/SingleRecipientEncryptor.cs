/*
 * Encrypts one input stream for a single recipient. A fresh symmetric key and IV encrypt the data
 * while a digest of the plaintext is taken in the same pass. That digest is then encrypted with
 * the same symmetric cipher, and the symmetric key is encrypted with the recipient's public key.
 * When SIGNED is set, the digest is also signed with the sender's private key. Init must run
 * before Encrypt: it fills the fields that Encrypt's steps share, and each output stream written
 * is closed right after its single write.
 */
using System;
using System.IO;
using AltaZa.Crypto.Common;
using AltaZa.Crypto.Engine;
using AltaZa.Util.IO;

namespace AltaZa.Crypto.Operation
{
    public class SingleRecipientEncryptor : Encryptor
    {
        private CryptoOptions _option;
        private Stream _ivOutput;
        private Stream _encryptedDataOutput;
        private Stream _encryptedHashOutput;
        private Stream _encryptedKeyOutput;
        private Stream _signatureOutput;
        private IPteKey _senderPteKey;
        private IPubKey _receiverPubKey;
        private Stream _rawFileContent;
        private SymmetricCrypto _symmetricCrypto;
        private AsymmetricCrypto _asymmetricCrypto;
        private DigestCrypto _digestCrypto;
        private SignatureCrypto _signCrypto;
        private SymmetricKeyFactoryCrypto _symmetricKeyFactoryCrypto;

        internal SingleRecipientEncryptor(CryptoOptions option)
        {
            _option = option;

            // Fails at construction rather than at the later flag checks that read _option.
            checkArgument();
        }

        private void checkArgument()
        {
            if (_option == null)
            {
                throw new ArgumentNullException();
            }
        }

        public override void Init(EncryptorInputContainer input, EncryptorOutputContainer output, CryptoContainer crypto)
        {
            _senderPteKey = input.GetPteKey();
            _receiverPubKey = input.GetPubKey();
            _rawFileContent = input.GetData();

            _ivOutput = output.GetIvWriter();
            _encryptedDataOutput = output.GetDataWriter();
            _encryptedHashOutput = output.GetHashWriter();
            _encryptedKeyOutput = output.GetKeyWriter();
            _signatureOutput = output.GetSignatureWriter();

            _symmetricCrypto = crypto.GetSymmetricCrypto();
            _asymmetricCrypto = crypto.GetAsymmetricCrypto();
            _digestCrypto = crypto.GetDigestCrypto();
            _signCrypto = crypto.GetSignatureCrypto();
            _symmetricKeyFactoryCrypto = crypto.GetSymmetricKeyFactory();

            checkInitStreamContainer();
        }

        private void checkInitStreamContainer()
        {
            // These keys, streams and engines are used on every Encrypt path, so any null here
            // stops Init before any output is written.
            bool hasCorrectInit = _receiverPubKey != null && _rawFileContent != null && _ivOutput != null && _encryptedDataOutput != null
                                  && _encryptedHashOutput != null && _encryptedKeyOutput != null && _symmetricCrypto != null && _asymmetricCrypto != null;
            if (!hasCorrectInit)
            {
                throw new ArgumentNullException();
            }

            // The sender key and signature writer are required only when SIGNED is set;
            // otherwise they may be null.
            hasCorrectInit = !_option.HasFlag(CryptoOption.SIGNED) || (_senderPteKey != null && _signatureOutput != null);
            if (!hasCorrectInit)
            {
                throw new ArgumentNullException();
            }
        }

        public override void Encrypt()
        {
            // Order matters: generateSecretKey puts _symmetricCrypto into encrypt mode, which
            // encryptToFile and encryptHash rely on. The hash from the data pass is reused for
            // both the encrypted hash and the signature.
            ISecretKey secretKey = generateSecretKey();
            byte[] hashValue = encryptToFile();

            encryptHash(hashValue);
            encryptKey(secretKey);
            encryptSignature(hashValue);
        }

        private ISecretKey generateSecretKey()
        {
            ISecretKey skey = _symmetricKeyFactoryCrypto.GenerateSecretKey();
            Iv iv = _symmetricCrypto.GenerateIv();

            // The IV goes out in the clear, in full, and its stream is closed before the cipher is
            // initialised with it.
            _ivOutput.Write(iv.IV, 0, iv.IV.Length);
            _ivOutput.Close();
            _symmetricCrypto.Init(OperationMode.ENCRYPT_MODE, skey, iv);

            return skey;
        }

        private byte[] encryptToFile()
        {
            // Stream chain: bytes copied into digestStream are hashed, then passed to the encrypt
            // stream, which writes ciphertext to _encryptedDataOutput. The hash therefore covers
            // the plaintext.
            Stream inCrypto = _symmetricCrypto.GetEncryptStream(_encryptedDataOutput);
            DigestCryptoStream digestStream = _digestCrypto.GetDigestStream(inCrypto);

            StreamUtil.Copy(_rawFileContent, digestStream);

            // Closing runs from the outermost wrapper inward: digest, then cipher stream, then the
            // data output.
            byte[] hashValue = digestStream.CloseAndGetHashValue();
            inCrypto.Close();
            _encryptedDataOutput.Close();
            return hashValue;
        }

        private byte[] encryptHash(byte[] hashValue)
        {
            // Runs on the same cipher instance after the data stream is closed, so the hash is
            // encrypted under the same key and IV as the data.
            byte[] encryptedHash = _symmetricCrypto.EncryptComplete(hashValue);
            _encryptedHashOutput.Write(encryptedHash, 0, encryptedHash.Length);
            _encryptedHashOutput.Close();
            return encryptedHash;
        }

        private void encryptKey(ISecretKey skey)
        {
            _asymmetricCrypto.Init(OperationMode.ENCRYPT_MODE, _receiverPubKey);
            // Only the raw key bytes are wrapped; the IV travels separately, unencrypted.
            byte[] encryptedKey = _asymmetricCrypto.Encrypt(skey.RawKey);
            _encryptedKeyOutput.Write(encryptedKey, 0, encryptedKey.Length);
            _encryptedKeyOutput.Close();
        }

        private void encryptSignature(byte[] value)
        {
            // Without SIGNED nothing is written, and the signature stream is neither used nor
            // closed.
            if (!_option.HasFlag(CryptoOption.SIGNED))
            {
                return;
            }

            _signCrypto.InitSign(_senderPteKey);
            byte[] signedSign = _signCrypto.Sign(value);
            _signatureOutput.Write(signedSign, 0, signedSign.Length);
            _signatureOutput.Close();
        }
    }
}
