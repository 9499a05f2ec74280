using System.Runtime.InteropServices;
using System.Text;

namespace BELVAFEN.BiometricService
{
    /// <summary>
    /// The binding of the biometric device's native library (BELVAFENAuthenticator.dll on
    /// Windows, libBELVAFENAuthenticator.so elsewhere). Every call returns an AUTH_STATUS value.
    /// </summary>
    public static class BELVAFENAuthenticator
    {
        internal const string Library = "BELVAFENAuthenticator";

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateUser(ref CommandPacket cmd, StringBuilder callingPageOrigin, StringBuilder newExpireTime,
            ref RSA_PublicKey serverPublicKey, ref RSA_PublicKey userPublicKey, ref RSA_SignedCommand userAttestation);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IdentityVerification(ref CommandPacket cmd, StringBuilder callingPageOrigin, ref RSA_SignedCommand userAttestation);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int UpdateUserKey(ref CommandPacket cmd, StringBuilder callingPageOrigin, StringBuilder newExpireTime,
            ref RSA_PublicKey userPublicKey, ref RSA_SignedCommand userAttestation);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteUser(ref CommandPacket cmd, StringBuilder callingPageOrigin);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteAllUsers();

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNumAccounts(ref int numAccounts);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAccountInfo(int index, StringBuilder name, int nameCapacity, StringBuilder server, int serverCapacity, ref int info);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTrueRandom([Out] byte[] buffer, int length);

        /// <summary>
        /// Fills the whole buffer from the device's true random source.
        /// </summary>
        public static int GetTrueRandom(byte[] buffer)
        {
            return GetTrueRandom(buffer, buffer.Length);
        }
    }

    /// <summary>
    /// The library's search: Start takes a search command, then each GetNext hands out one user
    /// of its application until it returns non-zero.
    /// </summary>
    public static class BELVAFENAuthenticator_Search
    {
        [DllImport(BELVAFENAuthenticator.Library, EntryPoint = "Search_Start", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Start(ref CommandPacket cmd, StringBuilder callingPageOrigin);

        [DllImport(BELVAFENAuthenticator.Library, EntryPoint = "Search_GetNext", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNext(StringBuilder userID, int capacity, ref RSA_SignedCommand userAttestation);
    }
}
