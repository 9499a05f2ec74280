using System;
using System.Runtime.InteropServices;

namespace BELVAFEN.BiometricService
{
    /// <summary>
    /// One command for the library, in its layout: what is asked (CmdType), the page's challenge
    /// and timestamp, the application and user it is for, and the server's signature of it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct CommandPacket
    {
        public const int MaxChallenge = 64;
        public const int TimeSize = 64;
        // Also the capacities of the account info buffers of FormMain and of the search's user ID.
        public const int UserSize = 64;
        public const int ApplicationSize = 255;

        public int commandType;
        public int challengeLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxChallenge)]
        public byte[] challenge;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = TimeSize)]
        public string timestamp;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ApplicationSize)]
        public string applicationID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = UserSize)]
        public string userID;
        public RSA_SignedCommand serverSignature;

        /// <summary>
        /// Returns 0, or -1 when a value is missing or does not fit the packet.
        /// </summary>
        public int SetCommand(CmdType type, byte[] challenge, string timestamp, string applicationID)
        {
            if (challenge == null || challenge.Length > MaxChallenge || !Fits(timestamp, TimeSize) || !Fits(applicationID, ApplicationSize))
                return -1;
            commandType = (int)type;
            this.challenge = new byte[MaxChallenge];
            Array.Copy(challenge, this.challenge, challenge.Length);
            challengeLength = challenge.Length;
            this.timestamp = timestamp;
            this.applicationID = applicationID;
            return 0;
        }

        public int SetUser(string userID)
        {
            if (!Fits(userID, UserSize))
                return -1;
            this.userID = userID;
            return 0;
        }

        // A text field keeps one byte for its terminating zero.
        private static bool Fits(string value, int size)
        {
            return value != null && value.Length < size;
        }
    }
}
