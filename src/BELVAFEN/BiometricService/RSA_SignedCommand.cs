using System;
using System.Runtime.InteropServices;

namespace BELVAFEN.BiometricService
{
    /// <summary>
    /// Signed data as it crosses into the library: the server's signature of a command, or the
    /// attestation that the library returns for one. The layout is the library's, so the buffer
    /// keeps its fixed size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RSA_SignedCommand
    {
        public const int MaxLength = 256;

        public int length;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxLength)]
        public byte[] data;

        /// <summary>
        /// Returns 0, or -1 when the signature is missing or longer than the packet holds.
        /// </summary>
        public int CopyFrom(byte[] signature)
        {
            if (signature == null || signature.Length > MaxLength)
                return -1;
            data = new byte[MaxLength];
            Array.Copy(signature, data, signature.Length);
            length = signature.Length;
            return 0;
        }

        public int Export(out byte[] signature)
        {
            signature = new byte[length];
            if (length > 0)
                Array.Copy(data, signature, length);
            return 0;
        }
    }
}
