/*
 * Managed layout of CryptoAPI's CRYPT_KEY_PROV_INFO, naming a key's container and provider; both
 * strings are marshaled as UTF-16 pointers, so native code sees LPWSTR fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObneNex.p7.native
{
    public struct CRYPT_KEY_PROV_INFO
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ContainerName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProvName;
        public uint ProvType;
        public uint Flags;
        public uint ProvParam;
        public IntPtr rgProvParam;
        public uint KeySpec;

    }
}
