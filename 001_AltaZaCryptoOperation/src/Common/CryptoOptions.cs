namespace AltaZa.Crypto.Common
{
	/// <summary>
	/// What an operation does: for one recipient, and whether it is signed.
	/// </summary>
	[System.Flags]
	public enum CryptoOption
	{
		SINGLE_RECIPIENT = 1,
		SIGNED = 2
	}

	/// <summary>
	/// The options an Encryptor or Decryptor is made for.
	/// </summary>
	public class CryptoOptions
	{
		public CryptoOptions(CryptoOption options)
		{
			options_ = options;
		}

		public bool HasFlag(CryptoOption option)
		{
			return options_.HasFlag(option);
		}

		private CryptoOption options_;
	}
}
