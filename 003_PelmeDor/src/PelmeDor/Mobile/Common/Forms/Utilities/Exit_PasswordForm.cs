/*
 * Modal prompt that asks for the exit password. OK compares the entry with the ExitPassword value
 * from FileSettings and closes with DialogResult.OK only on a match. Cancel, or Escape through
 * CancelButton, closes with DialogResult.Cancel.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Answers OK only when the password entered is the ExitPassword setting; with no such
    /// setting, no password opens it.
    /// </summary>
    public class Exit_PasswordForm : Form
    {
        private IContainer components;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblMessage;
        private Button btnOK;
        private Button btnCancel;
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
            lblPassword = new Label();
            txtPassword = new TextBox();
            lblMessage = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblPassword
            // 
            lblPassword.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            lblPassword.Location = new System.Drawing.Point(3, 10);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new System.Drawing.Size(232, 50);
            lblPassword.Text = "Enter the password to exit";
            // 
            // txtPassword
            // 
            txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtPassword.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            txtPassword.Location = new System.Drawing.Point(3, 63);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new System.Drawing.Size(232, 30);
            txtPassword.TabIndex = 0;
            // 
            // lblMessage
            // 
            lblMessage.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            lblMessage.ForeColor = System.Drawing.Color.Red;
            lblMessage.Location = new System.Drawing.Point(3, 100);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new System.Drawing.Size(232, 20);
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnOK.Location = new System.Drawing.Point(135, 260);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(100, 30);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnCancel.Location = new System.Drawing.Point(3, 260);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 30);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            // 
            // Exit_PasswordForm
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(238, 295);
            ControlBox = false;
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(lblMessage);
            Controls.Add(txtPassword);
            Controls.Add(lblPassword);
            Name = "Exit_PasswordForm";
            Text = "Exit Application";
            Load += new System.EventHandler(this.Exit_PasswordForm_Load);
            ResumeLayout(false);

        }
        #endregion

        public Exit_PasswordForm()
        {
            InitializeComponent();
        }

        private void Exit_PasswordForm_Load(object sender, EventArgs e)
        {
            // This needs DeviceInfo.CurrentDevice to be set before the form is shown.
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Enter also reaches this handler through AcceptButton. On a mismatch DialogResult
            // stays unset, so the dialog stays open with the message shown and the box cleared for
            // another try.
            if (txtPassword.Text == FileSettings.Get("ExitPassword"))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                lblMessage.Text = "Incorrect password";
                txtPassword.Text = "";
            }
        }
    }
}
