using System.Runtime.CompilerServices;
using System.IO;

namespace Org.BouncyCastle.Cms
{
	/// <remarks>
	/// Generic interface for objects that can be processed into CMS Signed Data objects.
	/// </remarks>
	public interface CmsProcessable
	{
		/// <summary>
		/// Read gives the content as a stream; Write copies it to outStream.
		/// </summary>
		Stream Read();
		void   Write(Stream outStream);
        object GetContent();
    }
}
