using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.OpenSsl
{
    /// <remarks>
    /// Interface for password finders for private keys.
    /// </remarks>
	public interface IPasswordFinder
	{
		/// <summary>
		/// Supplies the password for decrypting a PEM-encoded private key.
		/// </summary>
		char[] GetPassword();
    }
}
