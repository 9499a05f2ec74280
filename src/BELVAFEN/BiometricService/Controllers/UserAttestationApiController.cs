/*
 * Exposes one HTTP endpoint that turns a request for a single user into a command for the
 * BELVAFENAuthenticator library and writes the library's result back as JSON. HandleMessage first
 * answers CORS preflight requests. It then reads the application, user and signature parameters
 * through GetAllUsersParameters and picks the operation from the HTTP verb. Each operation builds
 * a CommandPacket with ConvertInputToCommand, passes it with the calling origin to the library,
 * and maps a nonzero library result straight to the error status. The request context is stored in
 * myContext before anything else, because the base-class helpers that read parameters and write
 * responses use it.
 */
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using BELVAFEN.BiometricService.Models;

namespace BELVAFEN.BiometricService.Controllers
{
    public class UserAttestationApiController : BELVAFENControllerBase
    {
        public override int HandleMessage(HttpListenerContext context)
        {
            // Must come first, since GetVerb, GetQueryParam, GetHeaderParam and the ReturnStatus
            // helpers all work on the stored context.
            myContext = context;


            if (IsCORSRequest(context))
                return AllowCORS(context);


            // All four verbs share this parsing, so a request missing UserID or CommandSignature
            // is rejected before the verb is looked at.
            int res = GetAllUsersParameters(
                out string applicationID, out string origin, out string userID, out string timestamp, out byte[] challenge, out SignaturePacket commandSignature, out PublicKeyPacket serverPublicKey);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


            // POST enrolls, GET verifies, PUT renews the user key and DELETE removes the user; any
            // other verb falls through to the 400 below.
            switch (GetVerb())
            {
                case "POST":
                    return CreateUser(applicationID, origin, userID, timestamp, challenge, commandSignature, serverPublicKey);
                case "GET":
                    return VerifyUser(applicationID, origin, userID, timestamp, challenge, commandSignature);
                case "PUT":
                    return UpdateUser(applicationID, origin, userID, timestamp, challenge, commandSignature);
                case "DELETE":
                    return DeleteUser(applicationID, origin, userID, timestamp, challenge, commandSignature);
            }


            return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);
        }


        /// <summary>
        /// Returns 0 on success and -1 on any missing or malformed value; the caller turns -1 into
        /// a 400 status without giving a reason.
        /// </summary>
        private int GetAllUsersParameters(out string applicationID, out string origin, out string userID, out string timestamp, out byte[] challenge, out SignaturePacket commandSignature, out PublicKeyPacket serverPublicKey)
        {
            // Every out parameter is given a default first, so each early return leaves them
            // defined.
            timestamp = "";
            applicationID = origin = userID = "";
            challenge = null;
            commandSignature = null;
            serverPublicKey = null;


            // Fills applicationID, origin, timestamp and challenge, overwriting the defaults set
            // above.
            if (GetApplicationID(out applicationID, out origin, out timestamp, out challenge) != 0)
                return -1;


            userID = GetQueryParam("UserID");
            if (userID == "")
                return -1;


            //get command signature packet
            string headerCmd = GetHeaderParam("CommandSignature");
            if (headerCmd == "")
                return -1;

            try
            {
                // Malformed JSON throws and is logged below; valid JSON that lacks fields gives an
                // object with null members, which the next check rejects.
                commandSignature = JsonConvert.DeserializeObject<SignaturePacket>(headerCmd);
            }
            catch (Exception ex)
            {
                SetLogException(ex.Message);
                return -1;
            }

            // A packet is usable only with both a hash type and hash data; both are needed later
            // by IsValidAlgorithm and CopyFrom.
            if (commandSignature == null || commandSignature.HashData==null || commandSignature.HashType==null )
                return -1;


            //optional parameter
            //get server public key packet
            headerCmd = GetHeaderParam("ServerPublicKey");
            // ServerPublicKey is optional here, so an empty header succeeds and leaves
            // serverPublicKey null; CreateUser is the only caller that then requires it.
            if (headerCmd == "")
                return 0;

            try
            {
                serverPublicKey = JsonConvert.DeserializeObject<PublicKeyPacket>(headerCmd);
            }
            catch (Exception ex)
            {
                SetLogException(ex.Message);
                return -1;
            }

            // When the header is present, all three key fields must be set, because CreateUser
            // copies PublicKey and ExpireTime into the library key.
            if (serverPublicKey == null || serverPublicKey.KeyType==null || serverPublicKey.PublicKey==null || serverPublicKey.ExpireTime==null )
                return -1;


            return 0;
        }


        /// <summary>
        /// Returns null only when the header lookup returns null; any other value, even an empty
        /// string, is wrapped in a StringBuilder and passed on to the library.
        /// </summary>
        private StringBuilder GetOptionalNewExpireTime()
        {
            string tmp = GetHeaderParam("newExpireTime");
            if (tmp == null)
                return null;
            return new StringBuilder(tmp);
        }


        //insert parameters from the rest api into the command packet and copy the signature to the command packet
        //the command packet is later needed for the library
        private int ConvertInputToCommand(
            string applicationID, string userID, string timestamp, byte[] challenge, SignaturePacket commandSignature,
            CmdType ctype, out CommandPacket cmd)
        {
            // Created before any check, so the out parameter is assigned even when a later step
            // returns -1.
            cmd = new CommandPacket();

            //get the signature and check it
            if (!commandSignature.IsValidAlgorithm())
                return -1;


            //copy all the data to the command packet
            if (cmd.SetCommand(ctype, challenge, timestamp, applicationID) != 0)
                return -1;


            // Only the user operations call SetUser; the command carries the user ID that the
            // library acts on.
            if (cmd.SetUser(userID) != 0)
                return -1;


            // Only the signature bytes are copied; the hash type was used above for the algorithm
            // check and is not stored in the command.
            if (cmd.serverSignature.CopyFrom(commandSignature.HashData) != 0)
                return -1;

            return 0;
        }


        private string ConvertNewUserKeyToJson (RSA_PublicKey rsa_userPublicKey, RSA_SignedCommand rsa_userSignature)
        {
            NewUserKey newUserKey = new NewUserKey();
            // If the key export returns nonzero, the JSON carries no key data or expire time, but
            // the signature hash below is still set.
            if (rsa_userPublicKey.Export(out byte[] userPublicKeyBin, out string expireTime) == 0)
            {
                newUserKey.SetKeyData(userPublicKeyBin);
                newUserKey.ExpireTime = expireTime;
            }

            rsa_userSignature.Export(out byte[] userSignatureBin);
            newUserKey.SetHashData(userSignatureBin);
            return newUserKey.ToJson();
        }


        public int CreateUser(
            string applicationID, string origin, string userID, string timestamp, byte[] challenge, SignaturePacket commandSignature,
            PublicKeyPacket serverPublicKey)
        {
            //check input values from controller and convert them to the correct input format for the library (all parameters mandatory)
            int res = 0;

            //check
            //serverPublicKey is mandatory for enroll
            if (serverPublicKey == null)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);

            // Checked here rather than during parsing, because only enrollment uses the server
            // key.
            if (!serverPublicKey.IsValidAlgorithm())
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


            //convert
            //general command
            res = ConvertInputToCommand(applicationID, userID, timestamp, challenge, commandSignature, CmdType.cmdENROLL, out CommandPacket cmd);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);



            //optional setting
            StringBuilder newExpireTime = GetOptionalNewExpireTime();


            //mandatory parameters for library call
            StringBuilder callingPageOrigin = new StringBuilder(origin);
            RSA_PublicKey rsa_serverPublicKey = new RSA_PublicKey();
            // Converts the JSON key fields into the library's key form; a failure counts as a bad
            // request and not as a library error.
            res = rsa_serverPublicKey.CopyFrom(serverPublicKey.PublicKey, serverPublicKey.ExpireTime);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);



            //call the library
            RSA_PublicKey rsa_generatedUserPublicKey = new RSA_PublicKey();
            RSA_SignedCommand rsa_signedUserAttestation = new RSA_SignedCommand();
            // The generated user key and its signed attestation come back through the ref
            // parameters, so both objects must exist before the call.
            res = BELVAFENAuthenticator.CreateUser(ref cmd, callingPageOrigin, newExpireTime, ref rsa_serverPublicKey, ref rsa_generatedUserPublicKey, ref rsa_signedUserAttestation);
            // A nonzero library code is used directly as the HTTP status, e.g. a library result of
            // 409 becomes a 409 response.
            if (res != 0)
                return ReturnStatusError(res);


            string json = ConvertNewUserKeyToJson(rsa_generatedUserPublicKey, rsa_signedUserAttestation);

            // Returns 0 itself rather than the value from ReturnStatusOk, which the other three
            // operations pass back.
            ReturnStatusOk(200, json);
            return 0;
        }


        public int DeleteUser(string applicationID, string origin, string userID, string timestamp, byte[] challenge, SignaturePacket commandSignature)
        {
            //check input values from controller and convert them to the correct input format for the library (all parameters mandatory)
            int res = ConvertInputToCommand(applicationID, userID, timestamp, challenge, commandSignature, CmdType.cmdDELETE, out CommandPacket cmd);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


            //mandatory parameters for library call
            StringBuilder callingPageOrigin = new StringBuilder(origin);


            //call the library
            res = BELVAFENAuthenticator.DeleteUser(ref cmd, callingPageOrigin);
            if (res != 0)
                return ReturnStatusError(res);


            // A successful delete answers 204 with no body.
            ReturnStatusOk(204, null);
            return 0;
        }


        public int UpdateUser(string applicationID, string origin, string userID, string timestamp, byte[] challenge, SignaturePacket commandSignature)
        {
            //check input values from controller and convert them to the correct input format for the library (all parameters mandatory)
            int res = ConvertInputToCommand(applicationID, userID, timestamp, challenge, commandSignature, CmdType.cmdUPDATE_UserKey, out CommandPacket cmd);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


            //optional setting
            StringBuilder newExpireTime = GetOptionalNewExpireTime();


            //mandatory parameters for library call
            StringBuilder callingPageOrigin = new StringBuilder(origin);


            //call the library
            RSA_PublicKey rsa_newUserPublicKey = new RSA_PublicKey();
            RSA_SignedCommand rsa_signedUserAttestation = new RSA_SignedCommand();
            // The library issues a new user key, and the response has the same JSON shape as for
            // enrollment.
            res = BELVAFENAuthenticator.UpdateUserKey(ref cmd, callingPageOrigin, newExpireTime, ref rsa_newUserPublicKey, ref rsa_signedUserAttestation);
            if (res != 0)
                return ReturnStatusError(res);


            string json = ConvertNewUserKeyToJson (rsa_newUserPublicKey, rsa_signedUserAttestation);

            return ReturnStatusOk(200, json);
        }


        public int VerifyUser(string applicationID, string origin, string userID, string timestamp, byte[] challenge , SignaturePacket commandSignature)
        {
            //check input values from controller and convert them to the correct input format for the library (all parameters mandatory)
            int res = ConvertInputToCommand(applicationID, userID, timestamp, challenge, commandSignature, CmdType.cmdVERIFY, out CommandPacket cmd);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


            //mandatory parameters for library call
            StringBuilder callingPageOrigin = new StringBuilder(origin);


            //call the library
            RSA_SignedCommand userAttestation = new RSA_SignedCommand();
            // The result is a signed user attestation instead of a key, so nothing is created or
            // changed here.
            res = BELVAFENAuthenticator.IdentityVerification(ref cmd, callingPageOrigin, ref userAttestation);
            if (res != 0)
                return ReturnStatusError(res);


            //convert the user attestation to the API response
            userAttestation.Export(out byte[] userAttestationBin);
            // A new packet gets only the attestation bytes as hash data, and its other fields stay
            // at their defaults.
            SignaturePacket signaturePacket = new SignaturePacket();
            signaturePacket.SetHashData(userAttestationBin);
            string json = signaturePacket.ToJson();

            return ReturnStatusOk(200, json);
        }
    }
}
