/*
 * Encoding parameter choices for a content line; None, the zero value, means no encoding given.
 */
namespace AltaZa.VCard
{
    public enum VCardVer3ParameterTypeEncoding
    {
        None = 0,
        B,
    }
}
