using Newtonsoft.Json;

namespace BELVAFEN.BiometricService.Models
{
    /// <summary>
    /// The answer to an enrolment or a key renewal: the new user key with its expire time, and
    /// the attestation of the command, binary data as base64.
    /// </summary>
    public class NewUserKey
    {
        public byte[] KeyData { get; set; }
        public string ExpireTime { get; set; }
        public byte[] HashData { get; set; }

        public void SetKeyData(byte[] keyData)
        {
            KeyData = keyData;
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
