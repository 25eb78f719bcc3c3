using System.Runtime.CompilerServices;
using Org.BouncyCastle.Asn1.Cms;

namespace Org.BouncyCastle.Cms
{
	/// <remarks>
	/// Generator for CMS signed attribute tables.
	/// </remarks>
	public interface CmsAttributeTableGenerator
	{
		/// <param name="parameters">Source map containing (at least) parameters specific to <see cref="CmsSignedGenerator"/>.</param>
		AttributeTable GetAttributes(System.Collections.IDictionary parameters);
	}
}
