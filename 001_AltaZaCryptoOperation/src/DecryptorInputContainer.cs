namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Engine;

	/// <summary>
	/// This class acts as the input container for <see cref="Decryptor"/>,
	/// which is able to provide large content decryption.
	/// </summary>
	public class DecryptorInputContainer
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pteKey"></param>
		/// <param name="iv"></param>
		/// <param name="encryptedKey"></param>
		/// <param name="encryptedData"></param>
		/// <param name="encryptedHash"></param>
		public DecryptorInputContainer(
			IPteKey pteKey,
			System.IO.Stream iv,
			System.IO.Stream encryptedKey,
			System.IO.Stream encryptedData,
			System.IO.Stream encryptedHash) :
			this(null, pteKey, iv, encryptedKey,
				encryptedData, encryptedHash, null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pubKey"></param>
		/// <param name="pteKey"></param>
		/// <param name="iv"></param>
		/// <param name="encryptedKey"></param>
		/// <param name="encryptedData"></param>
		/// <param name="encryptedHash"></param>
		/// <param name="signature">may be null unless <see cref="AltaZa.Crypto.Common.CryptoOption.SIGNED"/> is explicitly stated</param>
		public DecryptorInputContainer(
			IPubKey pubKey,
			IPteKey pteKey,
			System.IO.Stream iv,
			System.IO.Stream encryptedKey,
			System.IO.Stream encryptedData,
			System.IO.Stream encryptedHash,
			System.IO.Stream signature)
		{
			// Nothing is checked at construction; SingleRecipientDecryptor.PostInit rejects null
			// streams and keys only when Init is called.
			pubKey_ = pubKey;
			pteKey_ = pteKey;
			iv_ = iv;
			encryptedKey_ = encryptedKey;
			encryptedData_ = encryptedData;
			encryptedHash_ = encryptedHash;
			// Signature stays null through the short constructor, which is accepted only while the
			// options do not carry SIGNED.
			signature_ = signature;
		}

		/// <summary>
		/// The getters hand back the stored references, so each stream is shared with the caller
		/// and is read and closed by the decryptor.
		/// </summary>
		internal IPubKey GetPubKey()
		{
			return pubKey_;
		}

		internal IPteKey GetPteKey()
		{
			return pteKey_;
		}

		internal System.IO.Stream GetIv()
		{
			return iv_;
		}

		internal System.IO.Stream GetEncryptedKey()
		{
			return encryptedKey_;
		}

		internal System.IO.Stream GetEncryptedData()
		{
			return encryptedData_;
		}

		internal System.IO.Stream GetEncryptedHash()
		{
			return encryptedHash_;
		}

		internal System.IO.Stream GetSignature()
		{
			return signature_;
		}

		/// <summary>
		/// pubKey_ is needed only to verify a signature; pteKey_ always has to be present to unwrap
		/// the session key.
		/// </summary>
		private IPubKey pubKey_;
		private IPteKey pteKey_;
		private System.IO.Stream iv_;
		private System.IO.Stream encryptedKey_;
		private System.IO.Stream encryptedData_;
		private System.IO.Stream encryptedHash_;
		private System.IO.Stream signature_;
	}
}
