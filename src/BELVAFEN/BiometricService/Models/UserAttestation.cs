namespace BELVAFEN.BiometricService.Models
{
    /// <summary>
    /// One user found by a search, with the attestation of the search command as base64.
    /// </summary>
    public class UserAttestation
    {
        public string UserID { get; set; }
        public byte[] HashData { get; set; }

        public void SetHashData(byte[] hashData)
        {
            HashData = hashData;
        }
    }
}
