/*
 * A menu form of maintenance actions: each button opens a modal tool form, calls a helper or shows
 * a message. The form is made full screen on load. The IDevice passed to the constructor is used
 * only by the Device Information button, while full-screen changes go through
 * DeviceInfo.CurrentDevice. The Update Version button depends on Updater.ClientUpdateMethod: Load
 * checks it to hide the button, and the click handler checks it again before calling it.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Database;
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using ApplicationContext = PelmeDor.Mobile.Common.ApplicationContext;

    public class frmUtilities : Form
    {
        private IContainer components;
        private Button btnRecreateDatabase;
        private Button btnViewLogs;
        private Button btnSettings;
        private Button btnClose;
        private Button btnViewDatabaseTables;
        private Button btnSynchronise;
        private Button exitButton;
        private Button btnDeviceInfo;
        private Button btnUpdateVersion;
        private Button btnSetDateTime;
        /// <summary>
        /// Null when the parameterless constructor is used; the Device Information button then does
        /// nothing.
        /// </summary>
        private IDevice _device;
        public PelmeDor.Mobile.Common.Database.DatabaseInfo Database;
        #region Windows Form Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnClose has no click handler: its DialogResult of Cancel closes the form when the form
        /// is shown with ShowDialog. Because ControlBox is false, Close and Exit Application are
        /// the only buttons that leave the form.
        /// </summary>
        private void InitializeComponent()
        {
            btnRecreateDatabase = new Button();
            btnViewLogs = new Button();
            btnSettings = new Button();
            btnClose = new Button();
            btnViewDatabaseTables = new Button();
            btnSynchronise = new Button();
            exitButton = new Button();
            btnDeviceInfo = new Button();
            btnUpdateVersion = new Button();
            btnSetDateTime = new Button();
            SuspendLayout();
            // 
            // btnRecreateDatabase
            // 
            btnRecreateDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnRecreateDatabase.Location = new System.Drawing.Point(3, 120);
            btnRecreateDatabase.Name = "btnRecreateDatabase";
            btnRecreateDatabase.Size = new System.Drawing.Size(234, 30);
            btnRecreateDatabase.TabIndex = 0;
            btnRecreateDatabase.Text = "Delete and Recreate Database";
            btnRecreateDatabase.Click += new System.EventHandler(this.btnRecreateDatabase_Click);
            // 
            // btnViewLogs
            // 
            btnViewLogs.Location = new System.Drawing.Point(3, 59);
            btnViewLogs.Name = "btnViewLogs";
            btnViewLogs.Size = new System.Drawing.Size(112, 27);
            btnViewLogs.TabIndex = 1;
            btnViewLogs.Text = "View Logs";
            btnViewLogs.Click += new System.EventHandler(this.btnViewLogs_Click);
            // 
            // btnSettings
            // 
            btnSettings.Location = new System.Drawing.Point(3, 31);
            btnSettings.Name = "btnSettings";
            btnSettings.Size = new System.Drawing.Size(112, 26);
            btnSettings.TabIndex = 2;
            btnSettings.Text = "Settings";
            btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new System.Drawing.Point(3, 214);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(234, 30);
            btnClose.TabIndex = 3;
            btnClose.Text = "Close";
            // 
            // btnViewDatabaseTables
            // 
            btnViewDatabaseTables.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnViewDatabaseTables.Location = new System.Drawing.Point(3, 88);
            btnViewDatabaseTables.Name = "btnViewDatabaseTables";
            btnViewDatabaseTables.Size = new System.Drawing.Size(234, 30);
            btnViewDatabaseTables.TabIndex = 1;
            btnViewDatabaseTables.Text = "View Database Tables";
            btnViewDatabaseTables.Click += new System.EventHandler(this.btnViewDatabaseTables_Click);
            // 
            // btnSynchronise
            // 
            btnSynchronise.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnSynchronise.Location = new System.Drawing.Point(3, 3);
            btnSynchronise.Name = "btnSynchronise";
            btnSynchronise.Size = new System.Drawing.Size(234, 26);
            btnSynchronise.TabIndex = 4;
            btnSynchronise.Text = "Synchronise";
            btnSynchronise.Click += new System.EventHandler(this.btnSynchronise_Click);
            // 
            // exitButton
            // 
            exitButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            exitButton.Location = new System.Drawing.Point(3, 181);
            exitButton.Name = "exitButton";
            exitButton.Size = new System.Drawing.Size(234, 30);
            exitButton.TabIndex = 5;
            exitButton.Text = "Exit Application";
            exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // btnDeviceInfo
            // 
            btnDeviceInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnDeviceInfo.Location = new System.Drawing.Point(3, 151);
            btnDeviceInfo.Name = "btnDeviceInfo";
            btnDeviceInfo.Size = new System.Drawing.Size(234, 28);
            btnDeviceInfo.TabIndex = 6;
            btnDeviceInfo.Text = "Device Information";
            btnDeviceInfo.Click += new System.EventHandler(this.btnDeviceInfo_Click);
            // 
            // btnUpdateVersion
            // 
            btnUpdateVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnUpdateVersion.Location = new System.Drawing.Point(121, 59);
            btnUpdateVersion.Name = "btnUpdateVersion";
            btnUpdateVersion.Size = new System.Drawing.Size(116, 27);
            btnUpdateVersion.TabIndex = 7;
            btnUpdateVersion.Text = "Update Version";
            btnUpdateVersion.Click += new System.EventHandler(this.btnUpdateVersion_Click);
            // 
            // btnSetDateTime
            // 
            btnSetDateTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnSetDateTime.Location = new System.Drawing.Point(121, 31);
            btnSetDateTime.Name = "btnSetDateTime";
            btnSetDateTime.Size = new System.Drawing.Size(116, 26);
            btnSetDateTime.TabIndex = 8;
            btnSetDateTime.Text = "Set DateTime";
            btnSetDateTime.Click += new System.EventHandler(this.btnSetDateTime_Click);
            // 
            // frmUtilities
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(240, 247);
            ControlBox = false;
            Controls.Add(btnSetDateTime);
            Controls.Add(btnUpdateVersion);
            Controls.Add(btnDeviceInfo);
            Controls.Add(exitButton);
            Controls.Add(btnSynchronise);
            Controls.Add(btnClose);
            Controls.Add(btnSettings);
            Controls.Add(btnViewDatabaseTables);
            Controls.Add(btnViewLogs);
            Controls.Add(btnRecreateDatabase);
            Name = "frmUtilities";
            Text = "Utilities";
            Load += new System.EventHandler(this.frmUtilities_Load);
            ResumeLayout(false);

        }
        #endregion

        public frmUtilities()
        {
            InitializeComponent();
            _device = null;
        }

        public frmUtilities(IDevice device)
        {
            InitializeComponent();
            _device = device;
        }

        private void btnRecreateDatabase_Click(object sender, EventArgs e)
        {
            // True asks the user to confirm before the delete request is made.
            SQLiteDatabaseHelper.CreateDatabaseDeleteRequest(true);
        }

        private void btnViewLogs_Click(object sender, EventArgs e)
        {
            // The viewer gets the folder that holds the current log file, not the file itself.
            string path = Path.GetDirectoryName(Oxbow.Tools.TextLogger.LogPath);
            using (frmLogViewer logViewer = new frmLogViewer(path))
            {
                logViewer.ShowDialog();
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            using (frmFileSettings fileSettings = new frmFileSettings())
            {
                fileSettings.ShowDialog();
            }

        }

        private void btnViewDatabaseTables_Click(object sender, EventArgs e)
        {
            using (frmTableViewer tableViewer = new frmTableViewer())
            {
                tableViewer.ShowDialog();
            }

        }

        /// <summary>
        /// The sync form comes from the application context rather than being created here. It is
        /// shown with Show, not ShowDialog, and is not disposed by this form.
        /// </summary>
        private void btnSynchronise_Click(object sender, EventArgs e)
        {
            Form frmSync = ApplicationContext.Context.frmSync;
            if (frmSync != null)
            {
                ApplicationContext.Context.frmSync.Show();
            }
            else
            {
                MessageBox.Show("Option Not Supported On This Application", "Synchronise");
            }
        }

        /// <summary>
        /// With no update method, the Update Version button is hidden and View Logs widens from 112
        /// to btnSynchronise's 234 pixels. It then fills the row it shared with the hidden button
        /// at x 121.
        /// </summary>
        private void frmUtilities_Load(object sender, EventArgs e)
        {
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);

            if (Updater.ClientUpdateMethod == null)
            {
                btnUpdateVersion.Visible = false;
                btnViewLogs.Width = btnSynchronise.Width;
            }
        }

        /// <summary>
        /// Exits only when the password form returns OK. Full screen is turned off first, undoing
        /// the call made in frmUtilities_Load.
        /// </summary>
        private void exitButton_Click(object sender, EventArgs e)
        {
          using (Exit_PasswordForm pwdForm = new Exit_PasswordForm())
          {
            if (pwdForm.ShowDialog() == DialogResult.OK)
            {
                DeviceInfo.CurrentDevice.MakeFullScreen(this, false);
                Application.Exit();
            }
          }
        }

        private void btnDeviceInfo_Click(object sender, EventArgs e)
        {
            if (_device != null)
            {
                using (frmDeviceInfo deviceInfo = new frmDeviceInfo(_device.DeviceID))
                {
                    deviceInfo.ShowDialog();
                }
            }
        }

        private void btnUpdateVersion_Click(object sender, EventArgs e)
        {
            if (Updater.ClientUpdateMethod != null)
            {
                Updater.ClientUpdateMethod(Updater.ShowNoUpdateMessage);
            }
            else
            {
                MessageBox.Show("Over the air update is not supported on this unit");
            }
        }

        private void btnSetDateTime_Click(object sender, EventArgs e)
        {
            using (frmSetSystemTime setSystemTime = new frmSetSystemTime())
            {
                setSystemTime.ShowDialog();
            }
        }
    }
}
