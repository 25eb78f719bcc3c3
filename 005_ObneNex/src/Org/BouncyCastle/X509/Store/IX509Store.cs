using System.Collections;
using System.Runtime.CompilerServices;
using Org.BouncyCastle.Utilities.IO;

namespace Org.BouncyCastle.X509.Store
{
	/// <remarks>
    /// X.509 Store interface.
    /// </remarks>
	public interface IX509Store
	{
        /// <summary>
        /// Returns a collection of certificates or CRLs from this store which
        /// match the given selector.
        /// </summary>
        /// <param name="selector">
        /// A <code>IX509Selector</code> object to decide whether or not a
        /// <code>X509Object</code> should be returned.
        /// </param>
        /// <returns>
        /// A collection of certificates or CRLs found in this store which
        /// match the given selector.
        /// </returns>
		ICollection GetMatches(IX509Selector selector);
    }
}
