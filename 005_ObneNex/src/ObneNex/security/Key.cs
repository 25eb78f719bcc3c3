/*
 * Contract exposing a key's algorithm name, format name and encoded bytes.
 */
namespace ObneNex.security
{
    public interface Key
    {
        string GetAlgorithm();

        string GetFormat();

        byte[] GetEncoded();
    }
}
