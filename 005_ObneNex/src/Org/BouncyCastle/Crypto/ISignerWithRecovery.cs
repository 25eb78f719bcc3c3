using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Crypto
{
	/// <summary>
    /// Signer with message recovery.
    /// </summary>
	public interface ISignerWithRecovery : ISigner
	{
		/// <summary>
		/// True when the whole message was recovered from the signature.
		/// </summary>
		bool HasFullMessage();

		byte[] GetRecoveredMessage();
    }
}
