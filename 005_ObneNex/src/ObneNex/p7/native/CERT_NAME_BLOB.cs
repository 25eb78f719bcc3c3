/*
 * Mirrors the CryptoAPI name blob: a byte count paired with a pointer.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObneNex.p7.native
{
    public struct CERT_NAME_BLOB
    {
        public int cbData;
        public IntPtr pbData;
    }
}
