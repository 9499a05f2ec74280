/*
 * Runs the main window of a biometric authentication service: on load it starts a background
 * listener, and it reads, lists and deletes stored key accounts through the static authenticator
 * class. The window never really closes from its close box; closing minimizes it, minimizing hides
 * it behind a tray icon, and only the tray Exit item or a Windows shutdown lets it end, at which
 * point the listener is stopped. Three left-hand buttons switch which panels of the main flow
 * layout are visible: status, key list, or a test panel that enrolls, verifies and deletes one
 * fixed test account.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Drawing;
using System.Security.Cryptography;
using BELVAFEN.BiometricService;


namespace WebAuthentication
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Created and started once in FormMain_Load and stopped in FormMain_FormClosed, so it
        /// lives as long as the window.
        /// </summary>
        private BioListener authenticator = null;
        /// <summary>
        /// Set only by the tray Exit item; FormMain_FormClosing checks it to tell a real exit from
        /// a close that should go to the tray.
        /// </summary>
        private bool _doClose;

        /// <summary>
        /// Starts on the status view with only the header showing; the Exit menu click handler is
        /// attached here, not in the designer code.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            panelHeader.Visible = true;
            panelButtons.Visible = false;
            listViewKeys.Visible = false;
            panelTest.Visible = false;
            _doClose = false;
            toolStripMenuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
        }
        /// <summary>
        /// Resets the list to tile view with hover selection and refreshes it. If the checkbox was
        /// checked, clearing it raises CheckedChanged, which calls this method again once; the
        /// nested call finds the box already clear, so the recursion stops there and RefreshInfo
        /// runs twice.
        /// </summary>
        private void OpenListView()
        {
            listViewKeys.Visible = true;
            checkBoxSelect.Checked = false;
            checkBoxSelect.Text = "View Details";
            listViewKeys.CheckBoxes = false;
            listViewKeys.View = View.Tile;
            listViewKeys.HoverSelection = true;
            RefreshInfo();
        }

        /// <summary>
        /// Rebuilds the list by asking the authenticator for each account index from 0 to
        /// numUserAccounts - 1; an index whose lookup returns nonzero is skipped rather than ending
        /// the loop. The view is switched to Details while items are added and restored afterwards;
        /// with zero accounts the list is only cleared and the view is left as it was.
        /// </summary>
        private void UpdateListView(int numUserAccounts)
        {
            View savedView = listViewKeys.View;
            if (numUserAccounts > 0) { listViewKeys.View = View.Details; }
            listViewKeys.Items.Clear();

            for (int i = 0; i < numUserAccounts; i++)
            {
                int info = 0;
                System.Text.StringBuilder sname = new StringBuilder(CommandPacket.UserSize);
                System.Text.StringBuilder sserver = new StringBuilder(CommandPacket.ApplicationSize);
                // The capacities passed here must match the StringBuilder capacities above, so the
                // native call never writes past them.
                if (BELVAFENAuthenticator.GetAccountInfo(i, sname, CommandPacket.UserSize, sserver, CommandPacket.ApplicationSize, ref info) == 0)
                {
                    // Image index 0 is the form icon that CreateMyListView puts in both image
                    // lists.
                    ListViewItem lvi = new ListViewItem(sname.ToString(), 0) { Checked = false };
                    lvi.SubItems.Add(sserver.ToString());
                    // The key type column comes from the numeric info value: 40 gives "32 bytes
                    // passcode", 500 gives "RSA 1024 bit", and 1000 or more gives a blank cell.
                    if (info < 50)
                    {
                        lvi.SubItems.Add("32 bytes passcode");
                    }
                    else if (info < 1000)
                    {
                        lvi.SubItems.Add("RSA 1024 bit");
                    }
                    else
                    {
                        lvi.SubItems.Add(" ");
                    }
                    listViewKeys.Items.Add(lvi);
                }
            }
            if (numUserAccounts > 0) { listViewKeys.View = savedView; }
        }

        /// <summary>
        /// Must run only once, in FormMain_Shown: each call would add another three columns. A
        /// width of -2 sizes each column to its header text, and Ascending sorting keeps rows
        /// ordered by user name.
        /// </summary>
        private void CreateMyListView()
        {
            panelKeystore.Dock = DockStyle.Fill;
            listViewKeys.Dock = DockStyle.Fill;
            listViewKeys.LabelEdit = false;
            listViewKeys.CheckBoxes = false;
            listViewKeys.FullRowSelect = true;
            listViewKeys.GridLines = false;
            listViewKeys.Sorting = System.Windows.Forms.SortOrder.Ascending;
            listViewKeys.View = View.Details;
            listViewKeys.Columns.Add("User name", -2, HorizontalAlignment.Left);
            listViewKeys.Columns.Add("Server/Web Application name", -2, HorizontalAlignment.Left);
            listViewKeys.Columns.Add("Key type", -2, HorizontalAlignment.Center);

            ImageList smallImageList = new ImageList();
            ImageList largeImageList = new ImageList();
            Bitmap targetBitmap = this.Icon.ToBitmap();
            smallImageList.Images.Add(targetBitmap);
            largeImageList.Images.Add(targetBitmap);
            listViewKeys.LargeImageList = largeImageList;
            listViewKeys.SmallImageList = smallImageList;
        }

        /// <summary>
        /// Stretches the header and button panels to the flow panel width less 10 and gives the
        /// keystore panel the rest of the height. For a 510 x 409 flow panel and a 40-high button
        /// panel, header and buttons become 500 wide and the keystore 500 x 349 (409 - 40 - 20).
        /// Sizes of 50 or less on either side are ignored so a collapsed window does not produce
        /// negative sizes.
        /// </summary>
        private void SetPanelSize()
        {
            System.Drawing.Size sz = flowLayoutPanelMain.Size;
            if (sz.Width > 50 && sz.Height > 50)
            {
                sz.Width = sz.Width - 10;
                sz.Height = panelHeader.Size.Height;
                panelHeader.Size = sz;
                sz.Height = panelButtons.Size.Height;
                panelButtons.Size = sz;

                sz = flowLayoutPanelMain.Size;
                sz.Width = sz.Width - 10;
                sz.Height = sz.Height - panelButtons.Size.Height;
                sz.Height = sz.Height - 20;
                panelKeystore.Size = sz;
            }

        }

        /// <summary>
        /// Minimizing hides the form and shows the tray icon with a balloon tip requested for 5000
        /// ms; any other state change refreshes the account data and relays out the panels.
        /// </summary>
        private void FormMain_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
                notifyIconTray.Visible = true;
                notifyIconTray.ShowBalloonTip(5000);
            }
            else {
                RefreshInfo();
                SetPanelSize();
            }
        }

        /// <summary>
        /// Setting WindowState to Normal raises Resize again, so the account list is refreshed as
        /// the window comes back.
        /// </summary>
        private void notifyIconTray_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            notifyIconTray.Visible = false;
        }

        /// <summary>
        /// The null check stops a second listener from being created; the short sleep gives the
        /// started listener a moment before the label reports Ready.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            labelServiceStatus.Text = "Starting...";
            if (authenticator == null)
            {
                authenticator = new BioListener();
                authenticator.Start();
                Thread.Sleep(100);
                labelServiceStatus.Text = "Ready";
            }
        }

        /// <summary>
        /// Turns an authenticator status into a message for dialogs; a code with no listed case is
        /// shown as its number, for example 7 becomes "Authenticator Error 7".
        /// </summary>
        private string GetAuthenticatorError(int errorCode)
        {
            string strMsg;
            switch ((AUTH_STATUS)errorCode)
            {
                case AUTH_STATUS.BAD_REQUEST:
                    strMsg = "Authenticator error: bad request";
                    break;
                case AUTH_STATUS.FORBIDDEN :
                    strMsg = "Authenticator error: forbidden access ";
                    break;
                case AUTH_STATUS.NOTFOUND:
                    strMsg = "Authenticator error: not found";
                    break;
                case AUTH_STATUS.CONFLICT:
                    strMsg = "Authenticator error: conflict";
                    break;
                case AUTH_STATUS.TIMEOUT:
                    strMsg = "Authenticator error: timeout";
                    break;
                case AUTH_STATUS.INTERNAL_ERROR:
                    strMsg = "Internal Authenticator error";
                    break;
                default:
                    strMsg = "Authenticator Error " + errorCode.ToString();
                    break;
            }
            return strMsg;
        }
        /// <summary>
        /// Delete All is disabled first, so it stays off on every path except a successful count
        /// above zero. For 3 accounts the label reads "The KeyVault has 3 authentication keys
        /// stored". When the count call fails the count stays 0, so UpdateListView still runs and
        /// empties the list.
        /// </summary>
        private void RefreshInfo()
        {
            int numUserAccount = 0;
            buttonDeleteAll.Enabled = false;
            if (BELVAFENAuthenticator.GetNumAccounts(ref numUserAccount) == 0)
            {
                if (numUserAccount > 0)
                {
                    buttonDeleteAll.Enabled = true;
                    if (numUserAccount == 1) { labelAccounts.Text = "The KeyVault has one authentication key"; }
                    else { labelAccounts.Text = "The KeyVault has " + numUserAccount.ToString() + " authentication keys stored"; }
                }
                else { labelAccounts.Text = "New installation for the current user. Authenticator ready to store new key"; }
            }
            else { labelAccounts.Text = "Authentication keys not found"; }
            UpdateListView(numUserAccount);
        }

        /// <summary>
        /// Runs after the form is first shown, when the form icon and the flow panel size are
        /// available for the list images and layout.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            CreateMyListView();
            RefreshInfo();
            SetPanelSize();
        }

        /// <summary>
        /// Setting _doClose before Application.Exit lets FormMain_FormClosing allow the close
        /// instead of cancelling it back to the tray.
        /// </summary>
        private void menuItemExit_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to stop the authentication service?", "Stop running?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _doClose = true;
                Application.Exit();
            }
        }

        /// <summary>
        /// Stops the listener only after a close that FormMain_FormClosing let through, then waits
        /// briefly before dropping the reference.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            authenticator.Stop();
            Thread.Sleep(100);
            authenticator = null;
        }

        /// <summary>
        /// Any close other than a Windows shutdown or the Exit item is cancelled and turned into a
        /// minimize, which through FormMain_Resize hides the window to the tray.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown || _doClose) 
            {
                labelServiceStatus.Text = "Halting...";
                return; 
            }
            e.Cancel = true;
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Returns to the status view, showing only the header panel.
        /// </summary>
        private void buttonStatus_Click(object sender, EventArgs e)
        {
            panelHeader.Visible = true;
            panelButtons.Visible = false;
            listViewKeys.Visible = false;
            panelTest.Visible = false;
        }

        /// <summary>
        /// Shows the keystore panel again because the test view hides it, then resets and refreshes
        /// the list.
        /// </summary>
        private void buttonWebKeystore_Click(object sender, EventArgs e)
        {
            panelHeader.Visible = false;
            panelButtons.Visible = true;
            panelKeystore.Visible = true;
            panelTest.Visible = false;
            OpenListView();
        }

        /// <summary>
        /// Enroll is enabled only while the test account is absent, and Verify and Delete only
        /// while it exists, so each test action can only be started in the state it needs.
        /// </summary>
        private void SetPanelTestButtons(bool userCreated)
        {
            if (userCreated)
            {
                labelTest.Text = "Test user created. You can use this panel to verify/delete the test user";
                buttonEnroll.Enabled = false;
                buttonVerify.Enabled = true;
                buttonDelete.Enabled = true;
            }
            else
            {
                labelTest.Text = "You can use this panel to enroll and verify a test user";
                buttonEnroll.Enabled = true;
                buttonVerify.Enabled = false;
                buttonDelete.Enabled = false;
            }
        }

        private void buttonPanelTest_Click(object sender, EventArgs e)
        {
            panelHeader.Visible = false;
            panelButtons.Visible = false;
            listViewKeys.Visible = false;
            // The keystore panel keeps its height while its list is hidden, so it is hidden too,
            // or it pushes the test panel out of view.
            panelKeystore.Visible = false;
            panelTest.Visible = true;
            // Button states come from looking up the stored accounts each time the panel opens,
            // not from a remembered flag.
            SetPanelTestButtons(HasTestUser());
        }


        /// <summary>
        /// Checked shows the detail columns with hover selection off; unchecked goes back through
        /// OpenListView to tiles.
        /// </summary>
        private void checkBoxSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSelect.Checked) {
                listViewKeys.View = View.Details;
                listViewKeys.HoverSelection = false;
                checkBoxSelect.Text = "View Icons";
            }
            else
            {
                OpenListView();
            }
        }

        /// <summary>
        /// The list is refreshed only when deletion returns 0; otherwise the mapped error is shown
        /// and the list stays as it was.
        /// </summary>
        private void buttonDeleteAll_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to delete all account informations?", "Delete All?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                int status = BELVAFENAuthenticator.DeleteAllUsers();
                if (status == 0) { RefreshInfo(); }
                else { MessageBox.Show("Operation non completed!\n" + GetAuthenticatorError(status), "Delete All", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
            }
        }

        /// <summary>
        /// Uses a 16-byte random number request as a scanner presence check: a zero status means
        /// the device answered, and the returned bytes are not used.
        /// </summary>
        private bool TestScanner()
        {
            byte[] rndBuf = new byte[16];
            int reqError = BELVAFENAuthenticator.GetTrueRandom(rndBuf);
            if (reqError != 0)
            {
                MessageBox.Show("Scanner not found!\n" + GetAuthenticatorError(reqError), "Scanner check", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the accounts until one matches both the server and user name that CreateNewCommand
        /// writes; a failed count, zero accounts or no match all give false.
        /// </summary>
        private bool HasTestUser()
        {
            int numUserAccount = 0;

            if (BELVAFENAuthenticator.GetNumAccounts(ref numUserAccount) == 0)
            {
                if (numUserAccount > 0)
                {
                    bool found = false;
                    for (int i = 0; (i < numUserAccount) && !found; i++)
                    {
                        int info = 0;
                        System.Text.StringBuilder sname = new StringBuilder(CommandPacket.UserSize);
                        System.Text.StringBuilder sserver = new StringBuilder(CommandPacket.ApplicationSize);
                        if (BELVAFENAuthenticator.GetAccountInfo(i, sname, CommandPacket.UserSize, sserver, CommandPacket.ApplicationSize, ref info) == 0)
                        {
                            if ((sserver.ToString() == "BELVAFEN_Web_Authentication") && (sname.ToString() == "TestUser")) { found = true; }
                        }
                    }
                    return found;
                }
                else return false;
            }
            return false;
        }

        /// <summary>
        /// Builds the command every test button sends: a fresh 16-byte random buffer, the current
        /// UTC time in round-trip "O" format, the fixed server name and user, and apkData copied
        /// into the server signature. Each setter returns nonzero on failure and the method returns
        /// false at the first one; both out values are assigned even then.
        /// </summary>
        private bool CreateNewCommand(CmdType type, out CommandPacket cmd, out RSA_PublicKey applicationPublicKey)
        {
            byte[] apkData = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                              0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                              0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                              0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            //  --------------  Command data -----------------------
            string server = "BELVAFEN_Web_Authentication";
            string username = "TestUser";

            byte[] buffer = new byte[16];

            applicationPublicKey = new RSA_PublicKey();
            applicationPublicKey.CopyFrom(apkData, "2100-01-01T00:00:00.001Z");
            using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
            {
                rnd.GetBytes(buffer);
            }
            string strTime = DateTime.Now.ToUniversalTime().ToString("O", System.Globalization.CultureInfo.InvariantCulture);
            cmd = new CommandPacket();
            if (cmd.SetCommand(type, buffer, strTime, server) != 0)
            {
                return false;
            }
            if (cmd.SetUser(username) != 0)
            {
                return false;
            }
            if (cmd.serverSignature.CopyFrom(apkData) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the scanner, builds an enroll command and asks the authenticator to create the
        /// test user; only the returned status decides whether the panel switches to the verify and
        /// delete state.
        /// </summary>
        private void buttonEnroll_Click(object sender, EventArgs e)
        {
            int createKeyStatus = 0;
            if (!TestScanner()) { return; }
            CommandPacket cmd;
            RSA_PublicKey applicationPublicKey;
            if (!CreateNewCommand(CmdType.cmdENROLL, out cmd, out applicationPublicKey))
            {
                MessageBox.Show("Internal parameters error", "Enrolment", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            RSA_PublicKey publicKey = new RSA_PublicKey();
            RSA_SignedCommand signedCmd = new RSA_SignedCommand();
            StringBuilder displayName = new StringBuilder("");
            StringBuilder info = new StringBuilder("Local computer");
            createKeyStatus = BELVAFENAuthenticator.CreateUser(ref cmd, info, displayName, ref applicationPublicKey, ref publicKey, ref signedCmd);

            if (createKeyStatus != 0)
            {
                MessageBox.Show("Error creating test user." + "\n" + GetAuthenticatorError(createKeyStatus), "Enrolment", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            SetPanelTestButtons(true);
        }

        /// <summary>
        /// Sends a verify command for the test user after the scanner check; any nonzero status is
        /// shown with its mapped message and ends the handler before the success dialog.
        /// </summary>
        private void buttonVerify_Click(object sender, EventArgs e)
        {
            int verifyStatus = 0;
            CommandPacket cmd;
            RSA_PublicKey applicationPublicKey;
            RSA_SignedCommand signedCmd = new RSA_SignedCommand();
            StringBuilder info = new StringBuilder("Local computer");

            if (!TestScanner()) { return; }

            if (!CreateNewCommand(CmdType.cmdVERIFY, out cmd, out applicationPublicKey))
            {
                MessageBox.Show("Internal parameters error", "Verification", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            verifyStatus = BELVAFENAuthenticator.IdentityVerification(ref cmd, info, ref signedCmd);
            if (verifyStatus != 0)
            {
                MessageBox.Show("Verification error." + "\n" + GetAuthenticatorError(verifyStatus), "Verification", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            MessageBox.Show("User verified", "Verification", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Sends a delete command for the test user; only on success does the panel go back to its
        /// enroll state, so a failed delete leaves Verify and Delete enabled.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int deleteStatus;
            CommandPacket cmd;
            RSA_PublicKey applicationPublicKey;

            StringBuilder info = new StringBuilder("Local computer");

            if (!TestScanner()) { return; }
            if (!CreateNewCommand(CmdType.cmdDELETE, out cmd, out applicationPublicKey))
            {
                MessageBox.Show("Internal parameters error", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            deleteStatus = BELVAFENAuthenticator.DeleteUser(ref cmd, info);
            if (deleteStatus != 0)
            {
                MessageBox.Show("TestUser account not deleted" + "\n" + GetAuthenticatorError(deleteStatus), "Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            SetPanelTestButtons(false);
        }
    }
}
