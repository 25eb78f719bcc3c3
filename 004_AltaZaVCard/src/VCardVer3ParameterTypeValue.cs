/*
 * Value-type parameter choices for a content line; None is the zero default when no value type is
 * given.
 */
namespace AltaZa.VCard
{
    internal enum VCardVer3ParameterTypeValue
    {
        None = 0,

        Uri,
        Text,
        Date,
    }
}
