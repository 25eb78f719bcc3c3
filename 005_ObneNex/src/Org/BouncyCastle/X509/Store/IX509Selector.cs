using System;
using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.X509.Store
{
	/// <remarks>
    /// Parent class for certificate selectors used for finding objects in an X.509
    /// store.
    /// </remarks>
	public interface IX509Selector : ICloneable
	{
		/// <summary>
        /// Decides if the given object matches all criteria defined for this selector.
		/// </summary>
        /// <param name="obj">The object to be checked.</param>
        /// <returns><code>true</code> if the object matches this selector, <code>false</code>
        /// otherwise.</returns>
		bool Match(object obj);
    }
}
