namespace AltaZa.Util
{
    /// <summary>
    /// Byte order.
    /// </summary>
    public enum Endian
    {
        /// <summary>
        /// NumericString2PackedBcd returns bytes in built order for Big and reversed for Little.
        /// </summary>
        Big = 0,
        Little = 1
    }
}
