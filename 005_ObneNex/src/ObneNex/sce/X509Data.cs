using System.IO;

namespace ObneNex.sce
{
    public interface X509Data
    {
        /// <summary>
        /// Takes a System.IO Stream, unlike the other contracts, which take ObneNex.io
        /// InputStream.
        /// </summary>
        X509Data Load(Stream inputStream);
    }
}
