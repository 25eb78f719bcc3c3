using System;
using System.Runtime.CompilerServices;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
	/// <remarks>
    /// Parent class for X.509 V2 Extension Classes.
    /// </remarks>
	public interface IX509Extension
	{
        /// <returns> Returns the set of Critical Extension OIDs. </returns>
		ISet GetCriticalExtensionOids();

        /// <returns> Returns the set of Non-critical Extension OIDs. </returns>
		ISet GetNonCriticalExtensionOids();

        /// <summary>
        /// String form of the OID lookup, kept alongside the typed overload below.
        /// </summary>
        [Obsolete("Use version taking a DerObjectIdentifier instead")]
		Asn1OctetString GetExtensionValue(string oid);

		/// <summary>
		/// The extension value comes wrapped in an OCTET STRING, as encoded.
		/// </summary>
		Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
    }
}
