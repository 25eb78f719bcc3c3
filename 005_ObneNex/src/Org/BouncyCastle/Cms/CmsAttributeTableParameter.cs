using System.Linq;
using System.Runtime.CompilerServices;

namespace Org.BouncyCastle.Cms
{
    /// <summary>
	/// Parameter for the CMSAttributeTableGenerator to include 
	/// the unsigned attributes from, if any.
	/// </summary>
	public enum CmsAttributeTableParameter
	{
        /// <summary>
        /// Keys for the parameters dictionary passed to CmsAttributeTableGenerator.GetAttributes.
        /// </summary>
        ContentType,
        Digest,
        Signature,
        DigestAlgorithmIdentifier
	}
}
