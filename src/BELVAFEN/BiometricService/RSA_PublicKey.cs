using System;
using System.Runtime.InteropServices;

namespace BELVAFEN.BiometricService
{
    /// <summary>
    /// A public key with its expire time, in the library's layout: the server's key given at
    /// enrolment, or the user key that the library generates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct RSA_PublicKey
    {
        public const int MaxLength = 512;
        public const int TimeSize = 64;

        public int length;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxLength)]
        public byte[] data;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = TimeSize)]
        public string expireTime;

        /// <summary>
        /// Returns 0, or -1 when the key or its expire time is missing or does not fit the packet.
        /// </summary>
        public int CopyFrom(byte[] key, string expireTime)
        {
            if (key == null || key.Length > MaxLength || expireTime == null || expireTime.Length >= TimeSize)
                return -1;
            data = new byte[MaxLength];
            Array.Copy(key, data, key.Length);
            length = key.Length;
            this.expireTime = expireTime;
            return 0;
        }

        /// <summary>
        /// Returns 0, or -1 when the packet holds no key.
        /// </summary>
        public int Export(out byte[] key, out string expireTime)
        {
            key = null;
            expireTime = null;
            if (length <= 0)
                return -1;
            key = new byte[length];
            Array.Copy(data, key, length);
            expireTime = this.expireTime;
            return 0;
        }
    }
}
