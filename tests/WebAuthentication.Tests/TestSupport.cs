using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BELVAFEN.BiometricService;
using WebAuthentication;
using Xunit;

// The program and the tests' own listener share one fixed address, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebAuthentication.Tests
{
    /// <summary>
    /// Runs the program's entry point on a UI thread of its own. Once the window is idle, the
    /// steps open it from the tray as its user does; then the program is left from the tray menu.
    /// </summary>
    internal static class ProgramRunner
    {
        public static void Run(string[] args, Action<FormMain> steps)
        {
            ExceptionDispatchInfo failure = null;
            Thread thread = new Thread(() =>
            {
                EventHandler idle = null;
                idle = (sender, e) =>
                {
                    Application.Idle -= idle;
                    FormMain form = Application.OpenForms.OfType<FormMain>().Single();
                    try
                    {
                        Invoke(form, "notifyIconTray_MouseDoubleClick");
                        steps(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                    }
                    ContextMenuStrip tray = Part<ContextMenuStrip>(form, "contextMenuStripTray");
                    AnswerMessageBox(DialogResult.Yes, () => tray.Items[0].PerformClick());
                    // Mono's Application.Exit raises no FormClosed, which stops the service on
                    // Windows; the next test needs its address.
                    if (Part<BioListener>(form, "authenticator") != null)
                        Invoke(form, "FormMain_FormClosed");
                };
                Application.Idle += idle;
                typeof(FormMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the program did not exit");
            failure?.Throw();
        }

        public static T Part<T>(FormMain form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Invoke(FormMain form, string handler)
        {
            typeof(FormMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        public static void Click(FormMain form, string button)
        {
            Part<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// Does the action and answers the message box that it opens; returns the box's text, or
        /// null when none opened.
        /// </summary>
        public static string AnswerMessageBox(DialogResult answer, Action action)
        {
            string text = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Modal);
                    if (box == null)
                        return;
                    timer.Stop();
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.DialogResult = answer;
                };
                timer.Start();
                action();
            }
            return text;
        }
    }

    /// <summary>
    /// A web page's calls to the Biometric Service.
    /// </summary>
    internal static class Service
    {
        public const string Signature = "{\"HashType\":\"SHA256\",\"HashData\":\"c2lnbmF0dXJlIG9mIHRoZSBjb21tYW5k\"}";

        // A 1024-bit RSA modulus, as a server's key for enrolment.
        public static readonly string ServerKey =
            "{\"KeyType\":\"RSA1024\",\"PublicKey\":\"" + Convert.ToBase64String(new byte[128]) + "\",\"ExpireTime\":\"2030-01-01T00:00:00Z\"}";

        public static string Query(string applicationID, string userID)
        {
            string query = "ApplicationID=" + applicationID + "&Timestamp=2026-12-13T10:00:00Z&Challenge=" +
                Uri.EscapeDataString(Convert.ToBase64String(Guid.NewGuid().ToByteArray()));
            return userID == null ? query : query + "&UserID=" + userID;
        }

        public static int Enroll(string applicationID, string userID, out string body)
        {
            return Send("POST", "api/UserAttestation?" + Query(applicationID, userID), out body,
                "CommandSignature", Signature, "ServerPublicKey", ServerKey);
        }

        public static int Call(string verb, string applicationID, string userID, out string body)
        {
            return Send(verb, "api/UserAttestation?" + Query(applicationID, userID), out body, "CommandSignature", Signature);
        }

        /// <summary>
        /// Sends the request from the page https://example.com with the given headers, name
        /// then value; returns the status and puts the answer's body in body.
        /// </summary>
        public static int Send(string verb, string path, out string body, params string[] headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BioListener.Address + path);
            request.Method = verb;
            request.Headers["Origin"] = "https://example.com";
            for (int i = 0; i < headers.Length; i += 2)
                request.Headers[headers[i]] = headers[i + 1];
            if (verb == "POST" || verb == "PUT")
                request.ContentLength = 0;

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                body = reader.ReadToEnd();
                LastHeaders = response.Headers;
                return (int)response.StatusCode;
            }
        }

        public static WebHeaderCollection LastHeaders { get; private set; }
    }
}
