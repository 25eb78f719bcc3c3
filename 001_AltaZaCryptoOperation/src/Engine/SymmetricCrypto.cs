/*
 * AES-256 in CBC mode with PKCS#7 padding on either provider. Init records mode, key and IV in the
 * base class and every later call builds its cipher from them, so Init must come first; each
 * stream and each complete call gets a fresh cipher. Only the BouncyCastle engine keeps one cipher
 * across calls, incomplete_, which DecryptIncomplete feeds and DecryptComplete() ends; the
 * Microsoft engine throws for those two.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.IO;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace AltaZa.Crypto.Engine
{
	/// <summary>
	/// A symmetric cipher. Each stream and each complete call starts from the key and IV given to
	/// Init; the incomplete calls continue one cipher run until DecryptComplete().
	/// </summary>
	public abstract class SymmetricCrypto
	{
		/// <summary>
		/// 16 bytes, the AES block size and so the IV length.
		/// </summary>
		protected const int BlockSize = 16;

		public static SymmetricCrypto GetInstance(SymmetricEngineSpec spec, Provider provider)
		{
			return ProviderSupport.Select<SymmetricCrypto>(provider,
				() => new MicrosoftSymmetricCrypto(), () => new BouncyCastleSymmetricCrypto());
		}

		public abstract Provider Provider { get; }

		public Iv GenerateIv()
		{
			var iv = new byte[BlockSize];
			// Both providers draw the IV from BouncyCastle's SecureRandom.
			new SecureRandom().NextBytes(iv);
			return new Iv(iv);
		}

		public virtual void Init(OperationMode mode, ISecretKey key, Iv iv)
		{
			Mode = mode;
			Key = key.RawKey;
			IV = iv.IV;
		}

		public abstract Stream GetEncryptStream(Stream output);
		public abstract Stream GetDecryptStream(Stream input);
		public abstract byte[] EncryptComplete(byte[] data);
		public abstract byte[] DecryptComplete(byte[] data);
		public abstract byte[] DecryptIncomplete(byte[] buffer, int offset, int count);
		public abstract byte[] DecryptComplete();

		protected OperationMode Mode { get; private set; }
		protected byte[] Key { get; private set; }
		protected byte[] IV { get; private set; }
	}

	internal sealed class MicrosoftSymmetricCrypto : SymmetricCrypto
	{
		public override Provider Provider { get { return Provider.MICROSOFT; } }

		private ICryptoTransform Transform(bool encrypt)
		{
			using (var aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				// A new transform on each call, from the key and IV stored by Init.
				return encrypt ? aes.CreateEncryptor(Key, IV) : aes.CreateDecryptor(Key, IV);
			}
		}

		public override Stream GetEncryptStream(Stream output)
		{
			// The last padded block is written only when the stream is closed or FlushFinalBlock
			// is called.
			return new CryptoStream(output, Transform(true), CryptoStreamMode.Write);
		}

		public override Stream GetDecryptStream(Stream input)
		{
			return new CryptoStream(input, Transform(false), CryptoStreamMode.Read);
		}

		public override byte[] EncryptComplete(byte[] data)
		{
			// Padding always adds 1 to 16 bytes: 20 bytes of data give 32, and 32 give 48.
			return Transform(true).TransformFinalBlock(data, 0, data.Length);
		}

		public override byte[] DecryptComplete(byte[] data)
		{
			return Transform(false).TransformFinalBlock(data, 0, data.Length);
		}

		/// <summary>
		/// Microsoft engines are read through a decrypting stream, never fed buffer by buffer.
		/// </summary>
		public override byte[] DecryptIncomplete(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override byte[] DecryptComplete()
		{
			throw new NotSupportedException();
		}
	}

	internal sealed class BouncyCastleSymmetricCrypto : SymmetricCrypto
	{
		private IBufferedCipher incomplete_;

		public override Provider Provider { get { return Provider.ALL_IN_ONE_JAVA; } }

		public override void Init(OperationMode mode, ISecretKey key, Iv iv)
		{
			base.Init(mode, key, iv);
			// incomplete_ runs in the direction of the Init mode and is replaced on every Init.
			incomplete_ = Cipher(mode == OperationMode.ENCRYPT_MODE);
		}

		private IBufferedCipher Cipher(bool encrypt)
		{
			var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new AesEngine()), new Pkcs7Padding());
			cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(Key), IV));
			return cipher;
		}

		public override Stream GetEncryptStream(Stream output)
		{
			// Each stream gets its own cipher, apart from incomplete_.
			return new CipherStream(output, null, Cipher(true));
		}

		public override Stream GetDecryptStream(Stream input)
		{
			return new CipherStream(input, Cipher(false), null);
		}

		public override byte[] EncryptComplete(byte[] data)
		{
			return Cipher(true).DoFinal(data);
		}

		public override byte[] DecryptComplete(byte[] data)
		{
			return Cipher(false).DoFinal(data);
		}

		public override byte[] DecryptIncomplete(byte[] buffer, int offset, int count)
		{
			// ProcessBytes yields null while no output is ready, e.g. after a first call of 10
			// bytes; the empty array spares callers a null check. When decrypting, the last full
			// block is held back for DoFinal.
			return incomplete_.ProcessBytes(buffer, offset, count) ?? new byte[0];
		}

		public override byte[] DecryptComplete()
		{
			// Releases the held bytes, strips the padding and ends the run.
			return incomplete_.DoFinal();
		}
	}
}
