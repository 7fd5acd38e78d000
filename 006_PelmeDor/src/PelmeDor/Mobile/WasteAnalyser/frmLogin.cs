/*
 * Lists the users from WasteAnalyserUserHelper and logs the chosen one in when
 * WasteAnalyserUserHelper.Authenticate accepts the typed password; it then stores the user in
 * Program.CurrentWasteAnalyserUser and switches to the main menu. While the form is open it
 * listens to the SyncManager's AfterSynchronisation event, subscribing on Load and unsubscribing
 * on Closing. Each synchronisation refills the list on the UI thread and keeps the current choice.
 * The Right function key runs the same log-in as the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Log-in form: choose the user and enter the password.
    /// </summary>
    public class frmLogin : Form
    {
        /// <summary>
        /// Parameterless so that RefreshUsers fits it when passed to Control.Invoke.
        /// </summary>
        public delegate void SynchronisationDelegate();

        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The users, by name.
        /// </summary>
        private ListBox lbUsers;
        private Label lblPassword;
        private TextBox txtPassword;

        /// <summary>
        /// Says why a log-in was refused.
        /// </summary>
        private Label lblMessage;

        /// <summary>
        /// Log in and move to the main menu.
        /// </summary>
        private Button btnLogin;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">A value indicating whether managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base Form dispose also disposes the child controls added in InitializeComponent.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Draw the UI screen.
        /// </summary>
        private void InitializeComponent()
        {
            lbUsers = new ListBox();
            lblPassword = new Label();
            txtPassword = new TextBox();
            lblMessage = new Label();
            btnLogin = new Button();
            SuspendLayout();

            //
            // lbUsers
            //
            lbUsers.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            lbUsers.DisplayMember = "Name";
            lbUsers.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            lbUsers.Location = new Point(3, 3);
            lbUsers.Name = "lbUsers";
            lbUsers.Size = new Size(232, 150);
            lbUsers.TabIndex = 0;
            //
            // lblPassword
            //
            lblPassword.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            lblPassword.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            lblPassword.Location = new Point(3, 162);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new Size(232, 22);
            lblPassword.Text = "Password";
            //
            // txtPassword
            //
            txtPassword.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            txtPassword.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            txtPassword.Location = new Point(3, 187);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new Size(232, 30);
            txtPassword.TabIndex = 1;
            //
            // lblMessage
            //
            lblMessage.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            lblMessage.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            lblMessage.ForeColor = Color.Red;
            lblMessage.Location = new Point(3, 222);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(232, 32);
            //
            // btnLogin
            //
            btnLogin.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            btnLogin.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnLogin.Location = new Point(135, 260);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new Size(100, 30);
            btnLogin.TabIndex = 2;
            btnLogin.Text = "Log In";
            btnLogin.Click += btnLogin_Click;
            //
            // frmLogin
            //
            AcceptButton = btnLogin;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(btnLogin);
            Controls.Add(lblMessage);
            Controls.Add(txtPassword);
            Controls.Add(lblPassword);
            Controls.Add(lbUsers);
            KeyPreview = true;
            Name = "frmLogin";
            Text = "Log In";
            Load += frmLogin_Load;
            Closing += frmLogin_Closing;
            KeyDown += frmLogin_KeyDown;
            ResumeLayout(false);
        }

        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmLogin"/> class.
        /// </summary>
        public frmLogin()
        {
            InitializeComponent();
        }

        #endregion "Constructors"

        #region "Form Events"

        private void frmLogin_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            // Users downloaded by a synchronisation appear when it ends.
            PelmeDor.Mobile.Common.SyncHelper.SyncManager.AfterSynchronisation += new EventHandler(SyncManager_AfterSynchronisation);

            // This is the first fill; later fills come only from the synchronisation event.
            RefreshUsers();
        }

        private void frmLogin_Closing(object sender, CancelEventArgs e)
        {
            // Removal works with a new delegate instance because delegates compare by target and
            // method. If it were left out, the event would keep this closed form alive and still
            // call into it.
            PelmeDor.Mobile.Common.SyncHelper.SyncManager.AfterSynchronisation -= new EventHandler(SyncManager_AfterSynchronisation);
        }

        private void SyncManager_AfterSynchronisation(object sender, EventArgs e)
        {
            // The form can be disposed between the event firing and Invoke running. That refresh
            // is then skipped.
            try
            {
                // Synchronisation ends off the UI thread.
                this.Invoke(new SynchronisationDelegate(RefreshUsers));
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Lists the users again, keeping the one chosen.
        /// </summary>
        private void RefreshUsers()
        {
            // Read before Clear, which drops the selection. It is matched below by Id rather than
            // by reference, so a newly loaded object for the same user is chosen again.
            WasteAnalyserUser selectedUser = lbUsers.SelectedItem as WasteAnalyserUser;

            lbUsers.Items.Clear();
            foreach (WasteAnalyserUser user in WasteAnalyserUserHelper.GetUsers())
            {
                lbUsers.Items.Add(user);
                if (selectedUser != null && user.Id == selectedUser.Id)
                {
                    lbUsers.SelectedItem = user;
                }
            }

            // Falls back to the first user when the previous one is gone. With no users, nothing
            // is chosen and log-in shows "Choose your name."
            if (lbUsers.SelectedIndex < 0 && lbUsers.Items.Count > 0)
            {
                lbUsers.SelectedIndex = 0;
            }
        }

        #endregion "Form Events"

        #region "Button Events"

        /// <summary>
        /// A wrong or empty password is refused and the form stays.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            WasteAnalyserUser user = lbUsers.SelectedItem as WasteAnalyserUser;
            if (user == null)
            {
                lblMessage.Text = "Choose your name.";
                return;
            }

            // An empty password is refused without calling Authenticate.
            if (txtPassword.Text.Length == 0 || !WasteAnalyserUserHelper.Authenticate(user.Username, txtPassword.Text))
            {
                lblMessage.Text = "Incorrect password.";
                // The password is cleared after each refusal, so the next attempt starts empty.
                txtPassword.Text = "";
                return;
            }

            // Set before the switch because frmMainMenu_Load reads it to show the name.
            Program.CurrentWasteAnalyserUser = user;
            Program.SwitchForm(new frmMainMenu(), true);
        }

        #endregion "Button Events"

        #region "KeyDown Event"

        private void frmLogin_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 132: // Function key Right
                    // Passing null EventArgs is fine because the handler never reads it.
                    btnLogin_Click(this, null);
                    e.Handled = true;
                    break;
            }
        }

        #endregion "KeyDown Event"
    }
}
