/*
 * Contract for symmetric encryption and decryption of byte arrays or streams with a secret key,
 * plus key generation and block-level calls. Stream overloads return a long; one decrypt overload
 * also takes a digester and a digest passed by ref.
 */
using ObneNex.io;
using ObneNex.security;

namespace ObneNex.sce
{
    public interface SymmetricEncryption
    {
        byte[] Encrypt(byte[] plainText, SecretKey key);

        long Encrypt(InputStream input, OutputStream output, SecretKey key);

        byte[] Decrypt(byte[] cipherText, SecretKey key);

        long Decrypt(InputStream input, OutputStream output, SecretKey key);

        long Decrypt(InputStream input, OutputStream output, SecretKey key, Digester digester, ref byte[] digest);

        SecretKey GenerateSecretKey();

        byte[] EncryptBlock(byte[] plainText);

        byte[] EncryptFinalBlock(byte[] plainText);

        byte[] DecryptBlock(byte[] cipherText);

        byte[] DecryptFinalBlock(byte[] cipherText);

        void initBlock(bool forEncryption, byte[] iv, SecretKey key);
    }
}
