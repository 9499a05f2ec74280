using System;
using System.Net;
using System.Text;

namespace BELVAFEN.BiometricService.Controllers
{
    /// <summary>
    /// What the REST controllers share: reading the request's parameters and answering it. Every
    /// answer closes the response, returns the status that it sent and carries
    /// Access-Control-Allow-Origin, so that a page's script can read it.
    /// </summary>
    public abstract class BELVAFENControllerBase
    {
        protected HttpListenerContext myContext;

        public abstract int HandleMessage(HttpListenerContext context);

        protected bool IsCORSRequest(HttpListenerContext context)
        {
            return context.Request.HttpMethod == "OPTIONS";
        }

        /// <summary>
        /// Answers a preflight: the four verbs and the headers that the controllers read.
        /// </summary>
        protected int AllowCORS(HttpListenerContext context)
        {
            context.Response.AddHeader("Access-Control-Allow-Methods", "POST, GET, PUT, DELETE");
            context.Response.AddHeader("Access-Control-Allow-Headers", "CommandSignature, ServerPublicKey, newExpireTime");
            return Reply(context, 200, null);
        }

        protected string GetVerb()
        {
            return myContext.Request.HttpMethod;
        }

        protected string GetQueryParam(string name)
        {
            return myContext.Request.QueryString[name] ?? "";
        }

        protected string GetHeaderParam(string name)
        {
            return myContext.Request.Headers[name] ?? "";
        }

        /// <summary>
        /// Returns 0 when the query holds ApplicationID, Timestamp and Challenge (base64) and the
        /// request has an Origin header, -1 otherwise.
        /// </summary>
        protected int GetApplicationID(out string applicationID, out string origin, out string timestamp, out byte[] challenge)
        {
            applicationID = GetQueryParam("ApplicationID");
            timestamp = GetQueryParam("Timestamp");
            origin = GetHeaderParam("Origin");
            challenge = null;
            if (applicationID == "" || timestamp == "" || origin == "")
                return -1;

            try
            {
                challenge = Convert.FromBase64String(GetQueryParam("Challenge"));
            }
            catch (FormatException ex)
            {
                SetLogException(ex.Message);
                return -1;
            }
            return challenge.Length > 0 ? 0 : -1;
        }

        protected void SetLogException(string message)
        {
            Console.Error.WriteLine("Biometric Service: " + message);
        }

        protected int ReturnStatusError(int status)
        {
            return Reply(myContext, status, null);
        }

        protected int ReturnStatusOk(int status, string json)
        {
            return Reply(myContext, status, json);
        }

        private static int Reply(HttpListenerContext context, int status, string json)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.AddHeader("Access-Control-Allow-Origin", "*");
            if (json != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(json);
                response.ContentType = "application/json";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
            return status;
        }
    }
}
