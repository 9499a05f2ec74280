using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using BELVAFEN.BiometricService.Models;

namespace BELVAFEN.BiometricService.Controllers
{
    /// <summary>
    /// Lists enrolled users; only GET is served and no UserID is taken, since the search is not
    /// tied to one user.
    /// </summary>
    public class UserCandidatesApiController : BELVAFENControllerBase
    {
        public override int HandleMessage(HttpListenerContext context)
        {
            myContext = context;


            if (IsCORSRequest(context))
                return AllowCORS(context);
            

            if (GetVerb() == "GET")
            {
                //get all the parameters
                int res = GetApplicationID(out string applicationID, out string origin, out string timestamp, out byte[] challenge);
                if (res != 0)
                    return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


                string headerCmd = GetHeaderParam("CommandSignature");
                if (headerCmd == "")
                    return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


                //get command signature
                SignaturePacket commandSignature;
                try
                {
                    commandSignature = JsonConvert.DeserializeObject<SignaturePacket>(headerCmd);
                }
                catch (Exception ex)
                {
                    SetLogException(ex.Message);
                    return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);
                }

                if (commandSignature == null || commandSignature.HashType == null || commandSignature.HashData == null)
                    return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


                return SearchUser(applicationID, origin, timestamp, challenge, commandSignature);
            }

            // Non-GET verbs get 400, yet HandleMessage reports 0 here instead of the status call's
            // result.
            ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);
            return 0;
        }



        public int SearchUser(string applicationID, string origin, string timestamp, byte[] challenge , SignaturePacket commandSignature) 
        {
            // The user ID buffer's capacity, passed to GetNext as well, so a longer user ID does
            // not fit in one entry.
            const int maxUserIDLength = CommandPacket.UserSize;   //max length of a user ID


            //check the signature packet and copy all data into the command packet structure for the library API
            //check input values from controller and convert them to the correct input format for the library
            StringBuilder userID = new StringBuilder("", maxUserIDLength);
            CommandPacket cmd = new CommandPacket();

            // Same checks as ConvertInputToCommand but without SetUser, because a search carries
            // no user.
            if (!commandSignature.IsValidAlgorithm())
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);


            //copy all data to the command packet
            int res = cmd.SetCommand(CmdType.cmdSEARCH, challenge, timestamp, applicationID);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);

            res = cmd.serverSignature.CopyFrom(commandSignature.HashData);
            if (res != 0)
                return ReturnStatusError((int)AUTH_STATUS.BAD_REQUEST);



            //call the library API search functions sequentially
            //mandatory parameters for library call
            StringBuilder callingPageOrigin = new StringBuilder(origin);

            // Start must run before GetNext; it sets up the search that GetNext then walks one
            // result at a time.
            res = BELVAFENAuthenticator_Search.Start(
                    ref cmd,                        //specific verification request information send by RP                    
                    callingPageOrigin               //RP origin                             
                );
            if (res != 0)
                return ReturnStatusError(res);


            //get all the UserIDs
            RSA_SignedCommand userAttestation = new RSA_SignedCommand();
            List<UserAttestation> users = new List<UserAttestation>();

            // Loops until GetNext returns nonzero, which marks the end of the list; that final
            // code is not reported, so a search with no matches returns 200 with an empty array.
            do
            {
                res = BELVAFENAuthenticator_Search.GetNext(
                        userID,                     //the identifier – an account number                    
                        maxUserIDLength,            //max length of identifier 
                        ref userAttestation         //(optional) to be checked by RP
                );

                if (res == 0)
                {
                    UserAttestation userAttestationJson = new UserAttestation();
                    // The same StringBuilder and RSA_SignedCommand are reused on every pass, so
                    // each entry copies their content out immediately before the next call.
                    userAttestationJson.UserID = userID.ToString();
                    userAttestation.Export(out byte[] userAttestationBin);
                    userAttestationJson.SetHashData(userAttestationBin);
                    users.Add(userAttestationJson);
                }

            } while (res == 0);


            string json = JsonConvert.SerializeObject(users, Formatting.Indented);

            return ReturnStatusOk(200, json);
        }
    }
}
