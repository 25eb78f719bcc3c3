namespace AltaZa.Crypto.Operation
{
	using AltaZa.Crypto.Common;
	using AltaZa.Crypto.Engine;

	/// <summary>
	/// You can use <see cref="Encryptor"/> and <see cref="Decryptor"/> in any way,
	/// Either as a direct instance using Init() and Encrypt() or DecryptSuccessful()
	/// or as a factory using GetInstance(), which will return internal object.
	/// </summary>
	/// <remarks>
	/// To implement your own operation, you need to inherit both <see cref="Encryptor"/> and <see cref="Decryptor"/>.
	/// </remarks>
	public abstract class Encryptor
	{
		public abstract void Init(
			EncryptorInputContainer input,
			EncryptorOutputContainer output,
			CryptoContainer crypto);

		public abstract void Encrypt();

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Encryptor()
		{
		}

		/// <exception cref="System.ArgumentException">thrown if the options is not supported</exception>
		public static Encryptor GetInstance(
			CryptoOptions options)
		{
			// Same selection as in Decryptor.GetInstance, so both sides of an operation have to be
			// built from options that include SINGLE_RECIPIENT.
			if (options.HasFlag(CryptoOption.SINGLE_RECIPIENT))
			{
				return new SingleRecipientEncryptor(options);
			}
			else
			{
				// No encryptor exists for any option set lacking SINGLE_RECIPIENT.
				throw new System.ArgumentException("not supported yet");
			}
		}
	}
}
