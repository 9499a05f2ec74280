/*
 * Drives the running program's window through its panels while pages call the same program's
 * Biometric Service, and checks its labels, key list and button states. Each test runs the program
 * through ProgramRunner.Run, which opens the window from the tray before the steps and leaves the
 * program afterwards. The tests read the window's private controls by field name.
 */
using System.Linq;
using System.Windows.Forms;
using BELVAFEN.BiometricService;
using Xunit;
using static WebAuthentication.Tests.ProgramRunner;

namespace WebAuthentication.Tests
{
    /// <summary>
    /// The window's panels, each test on an empty key vault.
    /// </summary>
    public class FormMainTests
    {
        // The application of FormMain's test commands.
        private const string testServer = "BELVAFEN_Web_Authentication";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no stored users.
        /// </summary>
        public FormMainTests()
        {
            BELVAFENAuthenticator.DeleteAllUsers();
        }

        [Fact]
        public void StatusPanelCountsTheKeys()
        {
            // An empty argument list runs the program as a plain start, with no change to the
            // registry.
            ProgramRunner.Run(new string[0], form =>
            {
                Assert.Equal("Ready", Part<Label>(form, "labelServiceStatus").Text);
                Assert.Equal("New installation for the current user. Authenticator ready to store new key", Part<Label>(form, "labelAccounts").Text);

                // The program's own service takes this enrolment, and the label is expected to
                // show the new count once the status panel is opened again.
                Service.Enroll("status.example", "alice", out _);
                Click(form, "buttonWebKeystore");
                Click(form, "buttonPanelTest");
                Click(form, "buttonStatus");

                Assert.Equal("The KeyVault has one authentication key", Part<Label>(form, "labelAccounts").Text);
                Assert.False(Part<Panel>(form, "panelTest").Visible, "the test panel stays beside the status");
            });
        }

        [Fact]
        public void WebKeystoreListsTheAccountsAndDeleteAllEmptiesIt()
        {
            ProgramRunner.Run(new string[0], form =>
            {
                Service.Enroll("keystore.example", "alice", out _);
                Click(form, "buttonPanelTest");
                // Stores the test user under testServer, so the list holds one key of each kind.
                Click(form, "buttonEnroll");

                Click(form, "buttonWebKeystore");
                Assert.False(Part<Panel>(form, "panelTest").Visible, "the test panel stays beside the keystore");
                ListView keys = Part<ListView>(form, "listViewKeys");
                string[][] rows = keys.Items.Cast<ListViewItem>()
                    .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray()).ToArray();
                // One row per key, giving user, application and key kind, with the web key before
                // the test user's passcode.
                Assert.Equal(new[]
                {
                    new[] { "alice", "keystore.example", "RSA 1024 bit" },
                    new[] { "TestUser", testServer, "32 bytes passcode" },
                }, rows);

                // Yes confirms the delete-all prompt, and with nothing left the button is expected
                // to turn off.
                AnswerMessageBox(DialogResult.Yes, () => Click(form, "buttonDeleteAll"));
                Assert.Empty(keys.Items);
                Assert.False(Part<Button>(form, "buttonDeleteAll").Enabled);
            });
        }

        [Fact]
        public void TestPanelEnrolsVerifiesAndDeletesTheTestUser()
        {
            ProgramRunner.Run(new string[0], form =>
            {
                Button enroll = Part<Button>(form, "buttonEnroll"), verify = Part<Button>(form, "buttonVerify"), delete = Part<Button>(form, "buttonDelete");
                Click(form, "buttonPanelTest");
                Assert.True(Part<Panel>(form, "flowLayoutPanelMain").ClientRectangle.Contains(Part<Panel>(form, "panelTest").Bounds), "the test panel is out of view");
                // Before enrolment only Enroll is enabled. After it the other two take its place,
                // and deleting brings back the first state.
                Assert.Equal(new[] { true, false, false }, new[] { enroll.Enabled, verify.Enabled, delete.Enabled });

                Click(form, "buttonEnroll");
                Assert.StartsWith("Test user created", Part<Label>(form, "labelTest").Text);
                Assert.Equal(new[] { false, true, true }, new[] { enroll.Enabled, verify.Enabled, delete.Enabled });

                // AnswerMessageBox returns the text of the box that verification opens.
                Assert.Equal("User verified", AnswerMessageBox(DialogResult.OK, () => Click(form, "buttonVerify")));

                Click(form, "buttonDelete");
                Assert.Equal(new[] { true, false, false }, new[] { enroll.Enabled, verify.Enabled, delete.Enabled });
            });
        }

        [Fact]
        public void TestPanelReportsTheVaultsRefusals()
        {
            ProgramRunner.Run(new string[0], form =>
            {
                // A page enrols the test user behind the open panel, then deletes it.
                Click(form, "buttonPanelTest");
                // The test user now exists without the window having made it, so Enroll is
                // expected to report the vault's conflict.
                Service.Enroll(testServer, "TestUser", out _);
                Assert.Equal("Error creating test user.\nAuthenticator error: conflict",
                    AnswerMessageBox(DialogResult.OK, () => Click(form, "buttonEnroll")));

                // The panel is opened again and the service then deletes the test user, so Verify
                // is expected to find nobody.
                Click(form, "buttonPanelTest");
                Service.Call("DELETE", testServer, "TestUser", out _);
                Assert.Equal("Verification error.\nAuthenticator error: not found",
                    AnswerMessageBox(DialogResult.OK, () => Click(form, "buttonVerify")));
            });
        }
    }
}
