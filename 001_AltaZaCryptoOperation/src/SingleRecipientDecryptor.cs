/*
 * Opens a single-recipient envelope. The private key unwraps the symmetric key, the stored IV
 * initialises the symmetric engine, and the data is decrypted into the output while a digest is
 * computed over the plaintext. The separately encrypted hash is then decrypted with the same
 * engine and compared, and with SIGNED that hash is verified against the signature. Init must run
 * before DecryptSuccessful. Each input stream is read to its end and closed; the output stream is
 * written but not closed here.
 */
namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Common;
	using AltaZa.Crypto.Engine;
	using AltaZa.Util.IO;
	using AltaZa.Util;

	/// <summary>
	/// Internal class to implement decryption.
	/// </summary>
	public class SingleRecipientDecryptor: Decryptor
	{
		internal SingleRecipientDecryptor(CryptoOptions options)
		{
			options_ = options;

			PreInit();
		}

		private void PreInit()
		{
			if (options_ == null)
			{
				throw new System.ArgumentNullException();
			}
		}

		/// <inheritdoc/>
		public override void Init(
			DecryptorInputContainer input,
			System.IO.Stream output,
			CryptoContainer crypto)
		{
			pteKey_ = input.GetPteKey();
			pubKey_ = input.GetPubKey();
			inputIv_ = input.GetIv();
			inputEncKey_ = input.GetEncryptedKey();
			inputEncData_ = input.GetEncryptedData();
			inputEncHash_ = input.GetEncryptedHash();
			inputSig_ = input.GetSignature();
			outputData_ = output;

			symKeyFactory_ = crypto.GetSymmetricKeyFactory();
			symEngine_ = crypto.GetSymmetricCrypto();
			asymEngine_ = crypto.GetAsymmetricCrypto();
			digestGenerator_ = crypto.GetDigestCrypto();
			signatureGenerator_ = crypto.GetSignatureCrypto();

			PostInit();
		}

		private void PostInit()
		{
			// The signature engine, the digest engine and the key factory are not checked here.
			bool cond = (pteKey_ != null && inputIv_ != null && inputEncKey_ != null
				&& inputEncData_ != null && inputEncHash_ != null && outputData_ != null
				&& symEngine_ != null && asymEngine_ != null);
			if (!cond)
			{
				throw new System.ArgumentNullException();
			}
			// The public key and the signature stream are required only when SIGNED is set.
			cond = !options_.HasFlag(CryptoOption.SIGNED)
				|| (pubKey_ != null && inputSig_ != null);
			if (!cond)
			{
				throw new System.ArgumentNullException();
			}
		}

		/// <inheritdoc/>
		public override bool DecryptSuccessful()
		{
			ISecretKey sKey = RetrieveInsideKey();

			Init(sKey);

			byte[] computedHash;
			// Providers other than ALL_IN_ONE_JAVA decrypt through a stream; that provider is fed
			// chunk by chunk instead.
			if (symEngine_.Provider != Provider.ALL_IN_ONE_JAVA)
			{
				computedHash = WriteLargeCompleteInput(sKey);
			}
			else
			{
				computedHash = WriteLargeIncompleteInput(sKey);
			}
			// This runs after the data pass and reuses the engine already initialised with the key
			// and IV.
			byte[] storedHash = FinalDecryptedHash();
			// On a mismatch it returns false before any signature check.
			bool cond = CompareHashValue(storedHash, computedHash);
			if (!cond)
			{
				return false;
			}

			// The signature is checked over the decrypted stored hash, not over the data.
			cond = VerifySignature(storedHash);
			if (!cond)
			{
				return false;
			}

			Clear(storedHash);
			Clear(computedHash);

			return true;
		}

		private ISecretKey RetrieveInsideKey()
		{
			asymEngine_.Init(OperationMode.DECRYPT_MODE, pteKey_);
			byte[] packed = ReadAll(inputEncKey_);
			byte[] unpacked = asymEngine_.Decrypt(packed);
			return symKeyFactory_.RecoverSecretKey(unpacked);
		}

		/// <summary>
		/// Reads the stream fully and closes it, so each input can be consumed only once.
		/// </summary>
		private static byte[] ReadAll(System.IO.Stream stream)
		{
			byte[] bytes = StreamUtil.ToBytes(stream);
			stream.Close();

			return bytes;
		}

		private void Init(ISecretKey sKey)
		{
			byte[] iv = ReadAll(inputIv_);
			Iv callerIv = new Iv(iv);
			symEngine_.Init(OperationMode.DECRYPT_MODE, sKey, callerIv);
		}

		private byte[] WriteLargeCompleteInput(ISecretKey sKey)
		{
			System.IO.Stream ss = symEngine_.GetDecryptStream(inputEncData_);
			DigestCryptoStream cs = digestGenerator_.GetDigestStream(
				new NonClosingWrapperStream(outputData_));
			StreamUtil.Copy(ss, cs);
			inputEncData_.Close();
			ss.Close();
			return cs.CloseAndGetHashValue();
		}

		private byte[] WriteLargeIncompleteInput(ISecretKey sKey)
		{
			// Data is read in chunks of up to 8192 bytes. For example, 20000 bytes might arrive as
			// 8192, 8192 and 3616, and then a read of 0 ends the loop.
			byte[] buffer = new byte[8192];
			while (true)
			{
				int read = inputEncData_.Read(buffer, 0, buffer.Length);
				if (read == 0)
				{
					break;
				}
				WriteNDigest(symEngine_.DecryptIncomplete(buffer, 0, read));
			}
			inputEncData_.Close();
			// The final call returns whatever output the engine still held back after the last
			// chunk.
			WriteNDigest(symEngine_.DecryptComplete());
			// The digest was built up by the Update calls in WriteNDigest.
			return digestGenerator_.Digest();
		}

		private void WriteNDigest(byte[] decrypted)
		{
			outputData_.Write(decrypted, 0, decrypted.Length);
			digestGenerator_.Update(decrypted);
		}

		private byte[] FinalDecryptedHash()
		{
			return symEngine_.DecryptComplete(ReadAll(inputEncHash_));
		}

		private bool CompareHashValue(byte[] storedHash, byte[] computedHash)
		{
			return ArrayUtil.ArrayEquals(storedHash, computedHash);
		}

		private bool VerifySignature(byte[] hash)
		{
			if (!options_.HasFlag(CryptoOption.SIGNED))
			{
				return true;
			}
			signatureGenerator_.InitVerify(pubKey_);
			return signatureGenerator_.Verify(hash, ReadAll(inputSig_));
		}

		private static void Clear(byte[] arr)
		{
			// Zeroes the hash bytes once they are no longer needed.
			System.Array.Clear(arr, 0, arr.Length);
		}

		private CryptoOptions options_;
		private System.IO.Stream outputData_;
		private IPteKey pteKey_;
		private IPubKey pubKey_;
		private System.IO.Stream inputIv_;
		private System.IO.Stream inputEncKey_;
		private System.IO.Stream inputEncData_;
		private System.IO.Stream inputEncHash_;
		private System.IO.Stream inputSig_;
		private SymmetricKeyFactoryCrypto symKeyFactory_;
		private SymmetricCrypto symEngine_;
		private AsymmetricCrypto asymEngine_;
		private DigestCrypto digestGenerator_;
		private SignatureCrypto signatureGenerator_;
	}
}
