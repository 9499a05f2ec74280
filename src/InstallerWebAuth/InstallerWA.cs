/*
 * Hooks the setup's commit and pre-uninstall stages to run WebAuthentication.exe, found beside the
 * installed assembly, with "-install" after commit and "-remove" before uninstall. Both handlers
 * share one path lookup, and an empty path skips the launch.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;

namespace InstallerWebAuth
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class InstallerWA : Installer
    {
        private const string productName = "BELVAFEN Web Authentication";       

        public InstallerWA()
        {
            InitializeComponent();
            Committed += new InstallEventHandler(Committed_EventHandler);
            BeforeUninstall += new InstallEventHandler(BeforeUninstall_EventHandler);
        }

        string GetAppPath()
        {
            string appPath = "WebAuthentication.exe";
            // Example: AssemblyPath "C:\App\Setup.dll" gives "C:\App\WebAuthentication.exe", while
            // a path with no backslash past its first character returns "" instead.
            string fullpath = Context.Parameters["AssemblyPath"];
            // Get the directory name     
            if (fullpath.LastIndexOf('\\') > 0)
            {
                fullpath = Path.GetDirectoryName(fullpath);
                fullpath = fullpath + '\\' + appPath;
                return fullpath;
            }
            return "";
        }

        void Committed_EventHandler(object sender, InstallEventArgs e)
        {
            string appPath = GetAppPath();
            if (appPath != "")
            {
                // Process.Start launches without waiting, so the commit step does not wait for the
                // program to finish.
                Process.Start(appPath, "-install");
            }
        }

        void BeforeUninstall_EventHandler(object sender, InstallEventArgs e)
        {
            string appPath = GetAppPath();
            if (appPath != "")
            {
                Process.Start(appPath, "-remove");
            }
        }
    }
}
