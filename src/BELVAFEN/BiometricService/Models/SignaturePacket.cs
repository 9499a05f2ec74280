using Newtonsoft.Json;

namespace BELVAFEN.BiometricService.Models
{
    /// <summary>
    /// A signature in JSON, HashData as base64: the CommandSignature header that signs a command,
    /// or the attestation of a verification.
    /// </summary>
    public class SignaturePacket
    {
        public string HashType { get; set; }
        public byte[] HashData { get; set; }

        public bool IsValidAlgorithm()
        {
            return HashType == "SHA256";
        }

        public void SetHashData(byte[] hashData)
        {
            HashData = hashData;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
