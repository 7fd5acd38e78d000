/*
 * Dialog that shows the identifier string passed to its constructor and goes full screen on load.
 * Its only button, Close, ends it with DialogResult.Cancel.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the device identifier, e.g. for registering the device on the server.
    /// </summary>
    public class frmDeviceInfo : Form
    {
        private IContainer components;
        private Label lblDeviceIdTitle;
        private Label lblDeviceId;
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
            lblDeviceIdTitle = new Label();
            lblDeviceId = new Label();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lblDeviceIdTitle
            // 
            lblDeviceIdTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            lblDeviceIdTitle.Location = new System.Drawing.Point(3, 10);
            lblDeviceIdTitle.Name = "lblDeviceIdTitle";
            lblDeviceIdTitle.Size = new System.Drawing.Size(232, 25);
            lblDeviceIdTitle.Text = "Device ID";
            // 
            // lblDeviceId
            // 
            lblDeviceId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblDeviceId.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            lblDeviceId.Location = new System.Drawing.Point(3, 40);
            lblDeviceId.Name = "lblDeviceId";
            lblDeviceId.Size = new System.Drawing.Size(232, 60);
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnClose.Location = new System.Drawing.Point(3, 260);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(232, 30);
            btnClose.TabIndex = 0;
            btnClose.Text = "Close";
            // 
            // frmDeviceInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(238, 295);
            ControlBox = false;
            Controls.Add(btnClose);
            Controls.Add(lblDeviceId);
            Controls.Add(lblDeviceIdTitle);
            Name = "frmDeviceInfo";
            Text = "Device Information";
            Load += new System.EventHandler(this.frmDeviceInfo_Load);
            ResumeLayout(false);

        }
        #endregion

        public frmDeviceInfo(string deviceId)
        {
            InitializeComponent();
            // The label exists only once InitializeComponent has run, so the text is set after it.
            lblDeviceId.Text = deviceId;
        }

        private void frmDeviceInfo_Load(object sender, EventArgs e)
        {
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);
        }
    }
}
