/*
 * Shows the logged-in user's name and a drop-down of sites from WasteAnalyserLocationHelper. Each
 * selection change writes the chosen site to Program.CurrentWasteAnalyserLocation, which other
 * forms read from Program. Tickets switches to frmSelectTicket, Utilities opens a modal
 * frmUtilities, and Log Out clears the user and returns to frmLogin. The Right and Left function
 * keys act as Tickets and Log Out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Forms.Utilities;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Main menu: the user logged in, the site chosen, and the way to tickets and utilities.
    /// </summary>
    public class frmMainMenu : Form
    {
        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components = null;
        private Label lblUser;
        private Label lblLocation;

        /// <summary>
        /// The sites; the one chosen is Program.CurrentWasteAnalyserLocation.
        /// </summary>
        private ComboBox cbLocations;

        /// <summary>
        /// Move to the pending tickets of the site.
        /// </summary>
        private Button btnTickets;
        private Button btnUtilities;

        /// <summary>
        /// Log out and return to the log-in form.
        /// </summary>
        private Button btnLogOut;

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

            base.Dispose(disposing);
        }

        /// <summary>
        /// Draw the UI screen.
        /// </summary>
        private void InitializeComponent()
        {
            lblUser = new Label();
            lblLocation = new Label();
            cbLocations = new ComboBox();
            btnTickets = new Button();
            btnUtilities = new Button();
            btnLogOut = new Button();
            SuspendLayout();

            //
            // lblUser
            //
            lblUser.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            lblUser.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            lblUser.Location = new Point(3, 7);
            lblUser.Name = "lblUser";
            lblUser.Size = new Size(232, 25);
            //
            // lblLocation
            //
            lblLocation.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            lblLocation.Location = new Point(3, 45);
            lblLocation.Name = "lblLocation";
            lblLocation.Size = new Size(232, 22);
            lblLocation.Text = "Site";
            //
            // cbLocations
            //
            cbLocations.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            cbLocations.DisplayMember = "Description";
            cbLocations.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLocations.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            cbLocations.Location = new Point(3, 70);
            cbLocations.Name = "cbLocations";
            cbLocations.Size = new Size(232, 30);
            cbLocations.TabIndex = 0;
            cbLocations.SelectedIndexChanged += cbLocations_SelectedIndexChanged;
            //
            // btnTickets
            //
            btnTickets.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            btnTickets.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnTickets.Location = new Point(3, 115);
            btnTickets.Name = "btnTickets";
            btnTickets.Size = new Size(232, 40);
            btnTickets.TabIndex = 1;
            btnTickets.Text = "Tickets";
            btnTickets.Click += btnTickets_Click;
            //
            // btnUtilities
            //
            btnUtilities.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            btnUtilities.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnUtilities.Location = new Point(3, 160);
            btnUtilities.Name = "btnUtilities";
            btnUtilities.Size = new Size(232, 40);
            btnUtilities.TabIndex = 2;
            btnUtilities.Text = "Utilities";
            btnUtilities.Click += btnUtilities_Click;
            //
            // btnLogOut
            //
            btnLogOut.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            btnLogOut.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnLogOut.Location = new Point(3, 260);
            btnLogOut.Name = "btnLogOut";
            btnLogOut.Size = new Size(100, 30);
            btnLogOut.TabIndex = 3;
            btnLogOut.Text = "Log Out";
            btnLogOut.Click += btnLogOut_Click;
            //
            // frmMainMenu
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(btnLogOut);
            Controls.Add(btnUtilities);
            Controls.Add(btnTickets);
            Controls.Add(cbLocations);
            Controls.Add(lblLocation);
            Controls.Add(lblUser);
            KeyPreview = true;
            Name = "frmMainMenu";
            Text = "Main Menu";
            Load += frmMainMenu_Load;
            KeyDown += frmMainMenu_KeyDown;
            ResumeLayout(false);
        }

        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmMainMenu"/> class.
        /// </summary>
        public frmMainMenu()
        {
            InitializeComponent();
        }

        #endregion "Constructors"

        #region "Form Events"

        /// <summary>
        /// Shows the user and the sites, with the site chosen before still chosen.
        /// </summary>
        private void frmMainMenu_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            // Without a current user the label stays empty rather than failing.
            if (Program.CurrentWasteAnalyserUser != null)
            {
                lblUser.Text = Program.CurrentWasteAnalyserUser.Name;
            }

            foreach (WasteAnalyserLocation location in WasteAnalyserLocationHelper.GetLocations())
            {
                cbLocations.Items.Add(location);
                // Matched by Code, not by reference, so a freshly loaded location for the same
                // site is chosen again. Setting SelectedItem raises SelectedIndexChanged, which
                // writes that location back to Program.
                if (Program.CurrentWasteAnalyserLocation != null && location.Code == Program.CurrentWasteAnalyserLocation.Code)
                {
                    cbLocations.SelectedItem = location;
                }
            }

            // Falls back to the first site, and the event then stores it as the current site. With
            // no sites, Program.CurrentWasteAnalyserLocation keeps whatever it held before.
            if (cbLocations.SelectedIndex < 0 && cbLocations.Items.Count > 0)
            {
                cbLocations.SelectedIndex = 0;
            }
        }

        private void cbLocations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The `as` cast yields null when nothing is selected.
            Program.CurrentWasteAnalyserLocation = cbLocations.SelectedItem as WasteAnalyserLocation;
        }

        #endregion "Form Events"

        #region "Button Events"

        private void btnTickets_Click(object sender, EventArgs e)
        {
            Program.SwitchForm(new frmSelectTicket(), true);
        }

        private void btnUtilities_Click(object sender, EventArgs e)
        {
            // Modal: the menu waits until the dialog closes. The using block then disposes the
            // dialog.
            using (frmUtilities utilities = new frmUtilities(Program.Device))
            {
                utilities.ShowDialog();
            }
        }

        private void btnLogOut_Click(object sender, EventArgs e)
        {
            // Only the user is cleared. The site stays in Program, so the next log-in's menu
            // chooses it again.
            Program.CurrentWasteAnalyserUser = null;
            Program.SwitchForm(new frmLogin(), true);
        }

        #endregion "Button Events"

        #region "KeyDown Event"

        private void frmMainMenu_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 132: // Function key Right
                    btnTickets_Click(this, null);
                    e.Handled = true;
                    break;
                case 135: // Function key Left
                    btnLogOut_Click(this, null);
                    e.Handled = true;
                    break;
            }
        }

        #endregion "KeyDown Event"
    }
}
