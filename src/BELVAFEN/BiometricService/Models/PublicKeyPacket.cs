namespace BELVAFEN.BiometricService.Models
{
    /// <summary>
    /// The server's public key in the ServerPublicKey header, PublicKey as base64.
    /// </summary>
    public class PublicKeyPacket
    {
        public string KeyType { get; set; }
        public byte[] PublicKey { get; set; }
        public string ExpireTime { get; set; }

        public bool IsValidAlgorithm()
        {
            return KeyType == "RSA1024";
        }
    }
}
