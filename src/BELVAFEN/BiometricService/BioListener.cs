using System;
using System.Net;
using System.Threading;
using BELVAFEN.BiometricService.Controllers;

namespace BELVAFEN.BiometricService
{
    /// <summary>
    /// The Biometric Service that web pages call: an HttpListener on a fixed localhost address,
    /// serving on a background thread so that the window stays free. Each request goes to a new
    /// controller by its path.
    /// </summary>
    public class BioListener
    {
        public const string Address = "http://localhost:8732/";

        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        public void Start()
        {
            listener.Prefixes.Add(Address);
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop has closed the listener.
                    return;
                }
                Dispatch(context);
            }
        }

        private static void Dispatch(HttpListenerContext context)
        {
            BELVAFENControllerBase controller;
            switch (context.Request.Url.AbsolutePath.TrimEnd('/'))
            {
                case "/api/UserAttestation":
                    controller = new UserAttestationApiController();
                    break;
                case "/api/UserCandidates":
                    controller = new UserCandidatesApiController();
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
            }

            try
            {
                controller.HandleMessage(context);
            }
            catch (Exception ex)
            {
                // One failed request must not end the service.
                Console.Error.WriteLine("Biometric Service: " + ex.Message);
                context.Response.Abort();
            }
        }
    }
}
