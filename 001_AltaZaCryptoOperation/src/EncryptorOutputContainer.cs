namespace AltaZa.Crypto.Operation
{
	/// <summary>
	/// This class acts as the output container for <see cref="Encryptor"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Initial data may be applicable when using an adapter / protocol
	/// which receives all at once.
	/// If you are using file or database(linked with BLOB),
	/// you don't need to put initial data, since the data will be captured after
	/// the encryption. As there are no data to feed, just call Close() on each
	/// Stream instance.
	/// </para>
	/// </remarks>
	public sealed class EncryptorOutputContainer
	{
		/// <summary>
		/// This overload sets no signature writer, so it only fits option sets without SIGNED.
		/// </summary>
		public EncryptorOutputContainer(
			System.IO.Stream ivWriter,
			System.IO.Stream dataWriter,
			System.IO.Stream hashWriter,
			System.IO.Stream keyWriter) :
			this(ivWriter, dataWriter, hashWriter, keyWriter, null)
		{
		}

		public EncryptorOutputContainer(
			System.IO.Stream ivWriter,
			System.IO.Stream dataWriter,
			System.IO.Stream hashWriter,
			System.IO.Stream keyWriter,
			System.IO.Stream sigWriter)
		{
			// Every writer receives one separate part of the output: the IV, the ciphertext, the
			// encrypted hash and the wrapped session key. The decryptor takes the same parts back
			// as its separate input streams.
			ivWriter_ = ivWriter;
			dataWriter_ = dataWriter;
			hashWriter_ = hashWriter;
			keyWriter_ = keyWriter;
			sigWriter_ = sigWriter;
		}

		/// <summary>
		/// Each getter returns the caller's own stream, so the caller still decides when the stream
		/// is closed or flushed.
		/// </summary>
		internal System.IO.Stream GetIvWriter()
		{
			return ivWriter_;
		}

		internal System.IO.Stream GetDataWriter()
		{
			return dataWriter_;
		}

		internal System.IO.Stream GetHashWriter()
		{
			return hashWriter_;
		}

		internal System.IO.Stream GetKeyWriter()
		{
			return keyWriter_;
		}

		internal System.IO.Stream GetSignatureWriter()
		{
			return sigWriter_;
		}

		private System.IO.Stream ivWriter_;
		private System.IO.Stream dataWriter_;
		private System.IO.Stream hashWriter_;
		private System.IO.Stream keyWriter_;
		private System.IO.Stream sigWriter_;
	}
}
