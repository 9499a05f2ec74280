/*
 * Checks that -install writes the program's quoted path under the current user's Run key and that
 * -remove deletes it. Also checks that the installer's uninstall step starts the program, which
 * then removes the value.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using InstallerWebAuth;
using Microsoft.Win32;
using Xunit;

namespace WebAuthentication.Tests
{
    /// <summary>
    /// The program's registration to start at logon, and the installer that asks for it.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Must equal Program's constants, or RunValue reads some other value.
        /// </summary>
        private const string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string productName = "BELVAFEN Web Authentication";

        /// <summary>
        /// Null when either the Run key or the value is missing.
        /// </summary>
        private static object RunValue()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey))
            {
                return key?.GetValue(productName);
            }
        }

        [Fact]
        public void InstallRegistersTheProgramAndRemoveUnregistersIt()
        {
            string quotedExe = "\"" + typeof(FormMain).Assembly.Location + "\"";

            // -install also opens the window, so it runs on ProgramRunner's UI thread, and the
            // empty steps just let it exit.
            ProgramRunner.Run(new[] { "-install" }, form => { });
            Assert.Equal(quotedExe, RunValue());

            // -remove returns before any window opens, so the entry point can be called on this
            // thread.
            typeof(FormMain).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-remove" } });
            Assert.Null(RunValue());
        }

        [Fact]
        public void UninstallStartsTheProgramToUnregisterIt()
        {
            // Seeds a value, so the poll below can see it disappear.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                key.SetValue(productName, "\"WebAuthentication.exe\"");
            }
            // Windows Installer passes the custom action's path with backslashes. Mono's
            // InstallContext and Installer.Uninstall are empty, so the test raises BeforeUninstall
            // itself, as Uninstall does on Windows.
            InstallerWA installer = new InstallerWA { Context = new InstallContext() };
            installer.Context.Parameters["AssemblyPath"] = typeof(InstallerWA).Assembly.Location.Replace('/', '\\');

            typeof(Installer).GetMethod("OnBeforeUninstall", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { new Hashtable() });

            // The program runs apart from the test, so the value is polled every 200 ms for up to
            // 30 s.
            Stopwatch waited = Stopwatch.StartNew();
            while (RunValue() != null && waited.Elapsed < TimeSpan.FromSeconds(30))
                Thread.Sleep(200);
            Assert.Null(RunValue());
        }
    }
}
