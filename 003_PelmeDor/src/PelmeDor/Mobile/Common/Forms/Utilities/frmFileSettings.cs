/*
 * Settings editor. On load it lists the keys found in the file at FileSettings.SettingsFilePath.
 * Choosing a key shows its value from FileSettings.Get, and Save stores the edited value with
 * FileSettings.Set and then writes it with FileSettings.Save.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Edits the values of the settings file: choose a key, change its value and Save writes the
    /// file.
    /// </summary>
    public class frmFileSettings : Form
    {
        private IContainer components;
        private ListBox lbKeys;
        private TextBox txtValue;
        private Button btnSave;
        private Button btnClose;
        #region Windows Form Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lbKeys = new ListBox();
            txtValue = new TextBox();
            btnSave = new Button();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lbKeys
            // 
            lbKeys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbKeys.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            lbKeys.Location = new System.Drawing.Point(3, 3);
            lbKeys.Name = "lbKeys";
            lbKeys.Size = new System.Drawing.Size(232, 184);
            lbKeys.TabIndex = 0;
            lbKeys.SelectedIndexChanged += new System.EventHandler(this.lbKeys_SelectedIndexChanged);
            // 
            // txtValue
            // 
            txtValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtValue.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            txtValue.Location = new System.Drawing.Point(3, 192);
            txtValue.Name = "txtValue";
            txtValue.Size = new System.Drawing.Size(232, 26);
            txtValue.TabIndex = 1;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnSave.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnSave.Location = new System.Drawing.Point(3, 224);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(232, 30);
            btnSave.TabIndex = 2;
            btnSave.Text = "Save";
            btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnClose.Location = new System.Drawing.Point(3, 260);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(232, 30);
            btnClose.TabIndex = 3;
            btnClose.Text = "Close";
            // 
            // frmFileSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(238, 295);
            ControlBox = false;
            Controls.Add(btnClose);
            Controls.Add(btnSave);
            Controls.Add(txtValue);
            Controls.Add(lbKeys);
            Name = "frmFileSettings";
            Text = "Settings";
            Load += new System.EventHandler(this.frmFileSettings_Load);
            ResumeLayout(false);

        }
        #endregion

        public frmFileSettings()
        {
            InitializeComponent();
        }

        private void frmFileSettings_Load(object sender, EventArgs e)
        {
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);

            // With no file the list stays empty, so neither handler below ever has a selected key
            // to act on.
            if (File.Exists(FileSettings.SettingsFilePath))
            {
                foreach (string key in FileSettings.LoadFromFile(FileSettings.SettingsFilePath).Keys)
                {
                    lbKeys.Items.Add(key);
                }
            }
        }

        private void lbKeys_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbKeys.SelectedItem != null)
            {
                // The value is read through FileSettings.Get, not from the dictionary that was
                // loaded to fill the list.
                txtValue.Text = FileSettings.Get(lbKeys.SelectedItem.ToString());
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (lbKeys.SelectedItem != null)
            {
                // Nothing is written when no key is selected; Set comes before Save so that Save
                // writes the new value.
                FileSettings.Set(lbKeys.SelectedItem.ToString(), txtValue.Text);
                FileSettings.Save();
            }
        }
    }
}
