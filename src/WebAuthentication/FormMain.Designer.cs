namespace WebAuthentication
{
    partial class FormMain
    {
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Button buttonStatus;
        private System.Windows.Forms.Button buttonPanelTest;
        private System.Windows.Forms.Button buttonWebKeystore;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMain;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label labelAccounts;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonDeleteAll;
        private System.Windows.Forms.ListView listViewKeys;
        private System.Windows.Forms.NotifyIcon notifyIconTray;
        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.Label labelServiceStatus;
        private System.Windows.Forms.CheckBox checkBoxSelect;
        private System.Windows.Forms.Panel panelKeystore;
        private System.Windows.Forms.Panel panelTest;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonVerify;
        private System.Windows.Forms.Label labelTest;
        private System.Windows.Forms.Button buttonEnroll;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTray;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.buttonPanelTest = new System.Windows.Forms.Button();
            this.buttonWebKeystore = new System.Windows.Forms.Button();
            this.buttonStatus = new System.Windows.Forms.Button();
            this.flowLayoutPanelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelServiceStatus = new System.Windows.Forms.Label();
            this.labelService = new System.Windows.Forms.Label();
            this.labelAccounts = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.checkBoxSelect = new System.Windows.Forms.CheckBox();
            this.buttonDeleteAll = new System.Windows.Forms.Button();
            this.panelKeystore = new System.Windows.Forms.Panel();
            this.listViewKeys = new System.Windows.Forms.ListView();
            this.panelTest = new System.Windows.Forms.Panel();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonVerify = new System.Windows.Forms.Button();
            this.labelTest = new System.Windows.Forms.Label();
            this.buttonEnroll = new System.Windows.Forms.Button();
            this.notifyIconTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStripTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.panelLeft.SuspendLayout();
            this.flowLayoutPanelMain.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelKeystore.SuspendLayout();
            this.panelTest.SuspendLayout();
            this.contextMenuStripTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            //
            this.panelLeft.BackColor = System.Drawing.SystemColors.Control;
            this.panelLeft.Controls.Add(this.buttonPanelTest);
            this.panelLeft.Controls.Add(this.buttonWebKeystore);
            this.panelLeft.Controls.Add(this.buttonStatus);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(187, 409);
            this.panelLeft.TabIndex = 0;
            // 
            // buttonPanelTest
            // 
            this.buttonPanelTest.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.buttonPanelTest.FlatAppearance.BorderSize = 0;
            this.buttonPanelTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPanelTest.Location = new System.Drawing.Point(16, 86);
            this.buttonPanelTest.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonPanelTest.Name = "buttonPanelTest";
            this.buttonPanelTest.Size = new System.Drawing.Size(155, 28);
            this.buttonPanelTest.TabIndex = 3;
            this.buttonPanelTest.Text = "Test";
            this.buttonPanelTest.UseVisualStyleBackColor = false;
            this.buttonPanelTest.Click += new System.EventHandler(this.buttonPanelTest_Click);
            // 
            // buttonWebKeystore
            // 
            this.buttonWebKeystore.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.buttonWebKeystore.FlatAppearance.BorderSize = 0;
            this.buttonWebKeystore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonWebKeystore.Location = new System.Drawing.Point(16, 50);
            this.buttonWebKeystore.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonWebKeystore.Name = "buttonWebKeystore";
            this.buttonWebKeystore.Size = new System.Drawing.Size(155, 28);
            this.buttonWebKeystore.TabIndex = 2;
            this.buttonWebKeystore.Text = "Web Keystore";
            this.buttonWebKeystore.UseVisualStyleBackColor = false;
            this.buttonWebKeystore.Click += new System.EventHandler(this.buttonWebKeystore_Click);
            // 
            // buttonStatus
            // 
            this.buttonStatus.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.buttonStatus.FlatAppearance.BorderSize = 0;
            this.buttonStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStatus.Location = new System.Drawing.Point(16, 15);
            this.buttonStatus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonStatus.Name = "buttonStatus";
            this.buttonStatus.Size = new System.Drawing.Size(155, 28);
            this.buttonStatus.TabIndex = 1;
            this.buttonStatus.Text = "Status";
            this.buttonStatus.UseVisualStyleBackColor = false;
            this.buttonStatus.Click += new System.EventHandler(this.buttonStatus_Click);
            // 
            // flowLayoutPanelMain
            // 
            this.flowLayoutPanelMain.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanelMain.Controls.Add(this.panelHeader);
            this.flowLayoutPanelMain.Controls.Add(this.panelButtons);
            this.flowLayoutPanelMain.Controls.Add(this.panelKeystore);
            this.flowLayoutPanelMain.Controls.Add(this.panelTest);
            this.flowLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelMain.Location = new System.Drawing.Point(187, 0);
            this.flowLayoutPanelMain.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.flowLayoutPanelMain.Name = "flowLayoutPanelMain";
            this.flowLayoutPanelMain.Size = new System.Drawing.Size(510, 409);
            this.flowLayoutPanelMain.TabIndex = 1;
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.labelServiceStatus);
            this.panelHeader.Controls.Add(this.labelService);
            this.panelHeader.Controls.Add(this.labelAccounts);
            this.panelHeader.Location = new System.Drawing.Point(4, 4);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(495, 87);
            this.panelHeader.TabIndex = 0;
            // 
            // labelServiceStatus
            // 
            this.labelServiceStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelServiceStatus.Location = new System.Drawing.Point(125, 36);
            this.labelServiceStatus.Name = "labelServiceStatus";
            this.labelServiceStatus.Size = new System.Drawing.Size(149, 30);
            this.labelServiceStatus.TabIndex = 5;
            this.labelServiceStatus.Text = "...";
            this.labelServiceStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelService
            // 
            this.labelService.AutoSize = true;
            this.labelService.Location = new System.Drawing.Point(3, 41);
            this.labelService.Name = "labelService";
            this.labelService.Size = new System.Drawing.Size(116, 16);
            this.labelService.TabIndex = 4;
            this.labelService.Text = "Biometric Service:";
            // 
            // labelAccounts
            //
            this.labelAccounts.AutoSize = true;
            this.labelAccounts.Location = new System.Drawing.Point(4, 7);
            this.labelAccounts.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelAccounts.Name = "labelAccounts";
            this.labelAccounts.Size = new System.Drawing.Size(230, 16);
            this.labelAccounts.TabIndex = 0;
            this.labelAccounts.Text = "Authentication Keys are stored locally";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.checkBoxSelect);
            this.panelButtons.Controls.Add(this.buttonDeleteAll);
            this.panelButtons.Location = new System.Drawing.Point(4, 99);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(495, 40);
            this.panelButtons.TabIndex = 1;
            // 
            // checkBoxSelect
            // 
            this.checkBoxSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxSelect.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxSelect.Location = new System.Drawing.Point(7, 8);
            this.checkBoxSelect.Name = "checkBoxSelect";
            this.checkBoxSelect.Size = new System.Drawing.Size(120, 26);
            this.checkBoxSelect.TabIndex = 5;
            this.checkBoxSelect.Text = "View Details";
            this.checkBoxSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxSelect.UseVisualStyleBackColor = true;
            this.checkBoxSelect.CheckedChanged += new System.EventHandler(this.checkBoxSelect_CheckedChanged);
            // 
            // buttonDeleteAll
            // 
            this.buttonDeleteAll.Enabled = false;
            this.buttonDeleteAll.Location = new System.Drawing.Point(154, 8);
            this.buttonDeleteAll.Name = "buttonDeleteAll";
            this.buttonDeleteAll.Size = new System.Drawing.Size(120, 26);
            this.buttonDeleteAll.TabIndex = 2;
            this.buttonDeleteAll.Text = "Delete All";
            this.buttonDeleteAll.UseVisualStyleBackColor = true;
            this.buttonDeleteAll.Click += new System.EventHandler(this.buttonDeleteAll_Click);
            // 
            // panelKeystore
            // 
            this.panelKeystore.Controls.Add(this.listViewKeys);
            this.panelKeystore.Location = new System.Drawing.Point(3, 146);
            this.panelKeystore.Name = "panelKeystore";
            this.panelKeystore.Size = new System.Drawing.Size(496, 138);
            this.panelKeystore.TabIndex = 3;
            // 
            // listViewKeys
            // 
            this.listViewKeys.FullRowSelect = true;
            this.listViewKeys.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewKeys.HideSelection = false;
            this.listViewKeys.HoverSelection = true;
            this.listViewKeys.Location = new System.Drawing.Point(8, 15);
            this.listViewKeys.Name = "listViewKeys";
            this.listViewKeys.Size = new System.Drawing.Size(478, 79);
            this.listViewKeys.TabIndex = 2;
            this.listViewKeys.UseCompatibleStateImageBehavior = false;
            this.listViewKeys.View = System.Windows.Forms.View.Details;
            // 
            // panelTest
            // 
            this.panelTest.Controls.Add(this.buttonDelete);
            this.panelTest.Controls.Add(this.buttonVerify);
            this.panelTest.Controls.Add(this.labelTest);
            this.panelTest.Controls.Add(this.buttonEnroll);
            this.panelTest.Location = new System.Drawing.Point(3, 290);
            this.panelTest.Name = "panelTest";
            this.panelTest.Size = new System.Drawing.Size(496, 104);
            this.panelTest.TabIndex = 4;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(304, 50);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(120, 26);
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonVerify
            // 
            this.buttonVerify.Location = new System.Drawing.Point(155, 50);
            this.buttonVerify.Name = "buttonVerify";
            this.buttonVerify.Size = new System.Drawing.Size(120, 26);
            this.buttonVerify.TabIndex = 2;
            this.buttonVerify.Text = "Verify";
            this.buttonVerify.UseVisualStyleBackColor = true;
            this.buttonVerify.Click += new System.EventHandler(this.buttonVerify_Click);
            // 
            // labelTest
            // 
            this.labelTest.AutoSize = true;
            this.labelTest.Location = new System.Drawing.Point(5, 10);
            this.labelTest.Name = "labelTest";
            this.labelTest.Size = new System.Drawing.Size(116, 16);
            this.labelTest.TabIndex = 1;
            this.labelTest.Text = "Application user ...";
            // 
            // buttonEnroll
            // 
            this.buttonEnroll.Location = new System.Drawing.Point(8, 50);
            this.buttonEnroll.Name = "buttonEnroll";
            this.buttonEnroll.Size = new System.Drawing.Size(120, 26);
            this.buttonEnroll.TabIndex = 0;
            this.buttonEnroll.Text = "Enroll";
            this.buttonEnroll.UseVisualStyleBackColor = true;
            this.buttonEnroll.Click += new System.EventHandler(this.buttonEnroll_Click);
            // 
            // notifyIconTray
            // 
            this.notifyIconTray.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIconTray.BalloonTipText = "Running in background";
            this.notifyIconTray.BalloonTipTitle = "BELVAFEN Biometric Authentication";
            this.notifyIconTray.ContextMenuStrip = this.contextMenuStripTray;
            this.notifyIconTray.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconTray.Icon")));
            this.notifyIconTray.Text = "Biometric Authentication";
            this.notifyIconTray.Visible = true;
            this.notifyIconTray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconTray_MouseDoubleClick);
            // 
            // contextMenuStripTray
            // 
            this.contextMenuStripTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemExit});
            this.contextMenuStripTray.Name = "contextMenuStripTray";
            this.contextMenuStripTray.Size = new System.Drawing.Size(94, 26);
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Size = new System.Drawing.Size(93, 22);
            this.toolStripMenuItemExit.Text = "Exit";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(697, 409);
            this.Controls.Add(this.flowLayoutPanelMain);
            this.Controls.Add(this.panelLeft);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FormMain";
            this.Text = "BELVAFEN Web Authentication";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.panelLeft.ResumeLayout(false);
            this.flowLayoutPanelMain.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelKeystore.ResumeLayout(false);
            this.panelTest.ResumeLayout(false);
            this.panelTest.PerformLayout();
            this.contextMenuStripTray.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
   }
}
