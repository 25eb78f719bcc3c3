/*
 * Managed layout of the Windows CryptoAPI CERT_CONTEXT; field order must match the native struct,
 * since C# structs are laid out sequentially by default.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObneNex.p7.native
{
    public struct CERT_CONTEXT
    {
        public uint dwCertEncodingType;
        public IntPtr pbCertEncoded;
        public int cbCertEncoded;
        public IntPtr pCertInfo;
        public IntPtr hCertStore;
    }
}
