using System.Runtime.CompilerServices;
using Org.BouncyCastle.Math;

namespace Org.BouncyCastle.Crypto
{
    /// <summary> The base interface for implementations of DDSA.</summary>
	public interface IDsa
	{
		/**
		* Return the name of the algorithm the signer implements.
		*
		* @return the name of the algorithm the signer implements.
		*/
		string AlgorithmName
		{
			// A signature is an (r, s) pair of BigIntegers. Init with forSigning true needs a
			// private key, and with false needs a public key for verification.
			get;
		}

		/**
		 * Initialise the signer.
		 *
		 * @param param parameters for signature generation/verification.
		 */
		void Init(bool forSigning, ICipherParameters parameters);

		/**
		 * Generate a signature for the passed in message.
		 * 
		 * @param message the message to be signed.
		 * @return a two element BigInteger array containing the signature in r, s order.
		 */
		BigInteger[] GenerateSignature(byte[] message);

		/**
		 * Return true if the message signature is as expected.
		 * 
		 * @param message the message that the signature is for.
		 * @param r the r value of the signature.
		 * @param s the s value of the signature.
		 * @return boolean
		 */
		bool VerifySignature(byte[] message, BigInteger r, BigInteger s);
	}
}
