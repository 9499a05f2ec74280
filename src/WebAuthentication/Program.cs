using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WebAuthentication
{
    static class Program
    {
        // The same name as InstallerWA's productName, under which the program starts at logon.
        private const string productName = "BELVAFEN Web Authentication";
        private const string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// InstallerWA starts the program with -install after commit, which registers it to start
        /// at logon and then runs it as usual, and with -remove before uninstall, which
        /// unregisters it and exits without opening the window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string option = args.Length > 0 ? args[0] : "";
            if (option == "-remove")
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey, true))
                {
                    key?.DeleteValue(productName, false);
                }
                return;
            }
            if (option == "-install")
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
                {
                    key.SetValue(productName, "\"" + typeof(Program).Assembly.Location + "\"");
                }
            }
            Run();
        }

        // Kept out of Main, so that -remove loads none of the assemblies that the window needs.
        private static void Run()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}
