/*
 * Gender values; Unknown is zero and so the default for an unset field.
 */
namespace AltaZa.VCard
{
    public enum VCardGender
    {
        Unknown = 0,
        Female,
        Male
    }
}
