namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Engine;

	/// <summary>
	/// This class acts as the input container for <see cref="Encryptor"/>,
	/// which is able to provide large content encryption.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Initial data may be applicable when using an adapter / protocol
	/// which sends them all at once.
	/// If you are using file or database(linked with BLOB),
	/// you don't need to put initial data, since the data will be written
	/// after the generation. Call Flush and you're done.
	/// </para>
	/// </remarks>
	public sealed class EncryptorInputContainer
	{
		/// <summary>
		/// This overload leaves the private key null, so no signature can be produced from this
		/// input.
		/// </summary>
		public EncryptorInputContainer(
			IPubKey pubKey,
			System.IO.Stream data) :
			this(pubKey, null, data)
		{
		}

		/// <summary>
		/// pteKey may be null; data is the plain stream that will be encrypted.
		/// </summary>
		public EncryptorInputContainer(
			IPubKey pubKey,
			IPteKey pteKey,
			System.IO.Stream data)
		{
			pubKey_ = pubKey;
			pteKey_ = pteKey;
			data_ = data;
		}

		internal IPubKey GetPubKey()
		{
			return pubKey_;
		}

		internal IPteKey GetPteKey()
		{
			return pteKey_;
		}

		/// <summary>
		/// The stored stream is returned as is, and it is not copied.
		/// </summary>
		internal System.IO.Stream GetData()
		{
			return data_;
		}

		private IPubKey pubKey_;
		private IPteKey pteKey_;
		private System.IO.Stream data_;
	}
}
