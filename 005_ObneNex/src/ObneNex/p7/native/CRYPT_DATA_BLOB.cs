/*
 * Mirrors the CryptoAPI data blob: a byte count paired with a pointer.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObneNex.p7.native
{
    public struct CRYPT_DATA_BLOB
    {
        public int cbData;
        public IntPtr pbData;
    }
}
