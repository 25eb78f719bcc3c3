using ObneNex.io;

namespace ObneNex.sce
{
    /// <summary>
    /// Reads a password-protected key store from a stream and returns its contents as Pkcs12Data.
    /// </summary>
    public interface Pkcs12er {
        /// <summary>
        /// The load function.
        /// </summary>
        /// <param name="inputStream">the input stream.</param>
        /// <param name="password">the password.</param>
        Pkcs12Data Load(InputStream inputStream, string password);
    }
}
