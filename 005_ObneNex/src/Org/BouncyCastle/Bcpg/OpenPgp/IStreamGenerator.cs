using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Bcpg.OpenPgp
{
	/**
    * A basic reference interface for OpenPGP generator objects.
    */
	public interface IStreamGenerator
	{
		/// <summary>
		/// Close ends the generator's output.
		/// </summary>
		void Close();
    }
}
