namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Common;

	/// <summary>
	/// You can use <see cref="Encryptor"/> and <see cref="Decryptor"/> in any way,
	/// Either as a direct instance using Init() and Encrypt() or DecryptSuccessful()
	/// or as a factory using GetInstance(), which will return internal object.
	/// <para>
	/// To implement your own operation, you need to inherit both <see cref="Encryptor"/> and <see cref="Decryptor"/>.
	/// </para>
	/// </summary>
	public abstract class Decryptor
	{
		/// <summary>
		/// Initialize the Decryptor instance.
		/// </summary>
		/// <param name="input">All parameters needed</param>
		/// <param name="output">This Stream will be populated with the real decrypted content</param>
		public abstract void Init(
			DecryptorInputContainer input,
			System.IO.Stream output,
			CryptoContainer crypto);

		/// <summary>
		/// Decrypt
		/// </summary>
		public abstract bool DecryptSuccessful();

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Decryptor()
		{
		}

		/// <summary>
		/// Get Decryptor instance by the configured options.
		/// </summary>
		/// <param name="options"></param>
		/// <returns>Decryptor instance</returns>
		/// <exception cref="System.ArgumentException">thrown if the options is not supported</exception>
		public static Decryptor GetInstance(
			CryptoOptions options)
		{
			// Only the SINGLE_RECIPIENT flag is checked here; any other flags are carried into the
			// instance and read later, for example SIGNED.
			if (options.HasFlag(CryptoOption.SINGLE_RECIPIENT))
			{
				return new SingleRecipientDecryptor(options);
			}
			else
			{
				// Every option set without SINGLE_RECIPIENT ends here, so callers must always set
				// that flag to get a decryptor.
				throw new System.ArgumentException("not supported yet");
			}
		}
	}
}
