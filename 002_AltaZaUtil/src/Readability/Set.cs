using System;

namespace AltaZa.Util.Readability
{
    /// <summary>
    /// Bit mask SET
    /// </summary>
    [Flags()]
    public enum Set : int
    {
        /// <summary>
        /// Bit 0
        /// </summary>
        b0 = (1 << 0),
        /// <summary>
        /// Bit 1
        /// </summary>
        b1 = (1 << 1),
        /// <summary>
        /// Bit 2
        /// </summary>
        b2 = (1 << 2),
        /// <summary>
        /// Bit 3
        /// </summary>
        b3 = (1 << 3),
        /// <summary>
        /// Bit 4
        /// </summary>
        b4 = (1 << 4),
        /// <summary>
        /// Bit 5
        /// </summary>
        b5 = (1 << 5),
        /// <summary>
        /// Bit 6
        /// </summary>
        b6 = (1 << 6),
        /// <summary>
        /// Bit 7
        /// </summary>
        b7 = (1 << 7),
        /// <summary>
        /// Bit 8
        /// </summary>
        b8 = (1 << 8),
        /// <summary>
        /// Bit 9
        /// </summary>
        b9 = (1 << 9),
        /// <summary>
        /// Bit 10
        /// </summary>
        b10 = (1 << 10),
        /// <summary>
        /// Bit 11
        /// </summary>
        b11 = (1 << 11),
        /// <summary>
        /// Bit 12
        /// </summary>
        b12 = (1 << 12),
        /// <summary>
        /// Bit 13
        /// </summary>
        b13 = (1 << 13),
        /// <summary>
        /// Bit 14
        /// </summary>
        b14 = (1 << 14),
        /// <summary>
        /// Bit 15
        /// </summary>
        b15 = (1 << 15),
        /// <summary>
        /// Bit 16
        /// </summary>
        b16 = (1 << 16),
        /// <summary>
        /// Bit 17
        /// </summary>
        b17 = (1 << 17),
        /// <summary>
        /// Bit 18
        /// </summary>
        b18 = (1 << 18),
        /// <summary>
        /// Bit 19
        /// </summary>
        b19 = (1 << 19),
        /// <summary>
        /// Bit 20
        /// </summary>
        b20 = (1 << 20),
        /// <summary>
        /// Bit 21
        /// </summary>
        b21 = (1 << 21),
        /// <summary>
        /// Bit 22
        /// </summary>
        b22 = (1 << 22),
        /// <summary>
        /// Bit 23
        /// </summary>
        b23 = (1 << 23),
        /// <summary>
        /// Bit 24
        /// </summary>
        b24 = (1 << 24),
        /// <summary>
        /// Bit 25
        /// </summary>
        b25 = (1 << 25),
        /// <summary>
        /// Bit 26
        /// </summary>
        b26 = (1 << 26),
        /// <summary>
        /// Bit 27
        /// </summary>
        b27 = (1 << 27),
        /// <summary>
        /// Bit 28
        /// </summary>
        b28 = (1 << 28),
        /// <summary>
        /// Bit 29
        /// </summary>
        b29 = (1 << 29),
        /// <summary>
        /// Bit 30
        /// </summary>
        b30 = (1 << 30),
        /// <summary>
        /// Bit 31
        /// </summary>
        b31 = (1 << 31)
    }
}
