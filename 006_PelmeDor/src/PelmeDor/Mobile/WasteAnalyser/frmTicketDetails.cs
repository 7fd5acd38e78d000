using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Shows the details of a ticket for the user to confirm
    /// </summary>
    public class frmTicketDetails : Form
    {
        WasteAnalyserTicket ticket;

        private System.ComponentModel.IContainer components = null;
        private Button btnBack;
        private Button btnNext;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label lblVehicle;
        private Label lblProduct;
        private Label lblContainer;
        private Label lblTonnage;
        private Label lblTicketNumber;
        private Label label1;
        private Label label7;
        private Label lblSkipTicketNumber;
        private Label label8;
        private Label lblTimeOnSite;
        private Label label20;
        private Label lblDate;

        /// <summary>
        /// Constructor.
        /// </summary>
        public frmTicketDetails()
        {
            InitializeComponent();
        }

        public frmTicketDetails(WasteAnalyserTicket ticket)
        {
            this.ticket = ticket;
            InitializeComponent();
        }

        private void frmTicketDetails_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            lblTicketNumber.Text = ticket.TicketNumber;
            lblSkipTicketNumber.Text = ticket.SkipTicketNumber;
            if (string.IsNullOrEmpty(lblSkipTicketNumber.Text)) lblSkipTicketNumber.Text = "N/A";
            lblVehicle.Text = ticket.Vehicle;
            if (ticket.Date != null) lblDate.Text = ticket.Date.Value.ToString("dd/MM/yyyy");
            lblTimeOnSite.Text = ticket.TimeOnSite;
            lblProduct.Text = ticket.Product;
            lblContainer.Text = ticket.Container;
            lblTonnage.Text = ticket.Tonnage + " Kg";

            Application.DoEvents();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Program.SwitchForm(new frmSelectTicket(ticket.Id), true);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Program.SwitchForm(new frmWasteBreakdown(ticket), true);
        }

        private void frmTicketDetails_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 135: btnBack_Click(this, null); e.Handled = true; break;
                case 132: btnNext_Click(this, null); e.Handled = true; break;

            }
        }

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
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.lblVehicle = new Label();
            this.lblProduct = new Label();
            this.lblContainer = new Label();
            this.lblTonnage = new Label();
            this.lblTicketNumber = new Label();
            this.label1 = new Label();
            this.label7 = new Label();
            this.lblSkipTicketNumber = new Label();
            this.label8 = new Label();
            this.lblTimeOnSite = new Label();
            this.label20 = new Label();
            this.lblDate = new Label();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBack.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.btnBack.Location = new Point(12, 254);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(100, 30);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "Back";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnNext.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.btnNext.Location = new Point(128, 254);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(100, 30);
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "Next";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label2.Location = new Point(12, 90);
            this.label2.Name = "label2";
            this.label2.Size = new Size(100, 27);
            this.label2.Text = "Vehicle";
            // 
            // label3
            // 
            this.label3.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label3.Location = new Point(12, 169);
            this.label3.Name = "label3";
            this.label3.Size = new Size(100, 27);
            this.label3.Text = "Product";
            // 
            // label4
            // 
            this.label4.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label4.Location = new Point(12, 196);
            this.label4.Name = "label4";
            this.label4.Size = new Size(100, 27);
            this.label4.Text = "Container";
            // 
            // label5
            // 
            this.label5.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label5.Location = new Point(12, 223);
            this.label5.Name = "label5";
            this.label5.Size = new Size(100, 27);
            this.label5.Text = "Tonnage";
            // 
            // label6
            // 
            this.label6.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label6.Location = new Point(12, 36);
            this.label6.Name = "label6";
            this.label6.Size = new Size(100, 27);
            this.label6.Text = "Ticket No";
            // 
            // lblVehicle
            // 
            this.lblVehicle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblVehicle.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblVehicle.Location = new Point(128, 90);
            this.lblVehicle.Name = "lblVehicle";
            this.lblVehicle.Size = new Size(107, 27);
            // 
            // lblProduct
            // 
            this.lblProduct.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblProduct.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblProduct.Location = new Point(128, 169);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new Size(107, 27);
            // 
            // lblContainer
            // 
            this.lblContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblContainer.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblContainer.Location = new Point(128, 196);
            this.lblContainer.Name = "lblContainer";
            this.lblContainer.Size = new Size(107, 27);
            // 
            // lblTonnage
            // 
            this.lblTonnage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTonnage.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblTonnage.Location = new Point(128, 223);
            this.lblTonnage.Name = "lblTonnage";
            this.lblTonnage.Size = new Size(107, 27);
            // 
            // lblTicketNumber
            // 
            this.lblTicketNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTicketNumber.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblTicketNumber.Location = new Point(128, 36);
            this.lblTicketNumber.Name = "lblTicketNumber";
            this.lblTicketNumber.Size = new Size(107, 27);
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.label1.Location = new Point(3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(232, 32);
            this.label1.Text = "Confirm the ticket details:";
            // 
            // label7
            // 
            this.label7.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label7.Location = new Point(12, 63);
            this.label7.Name = "label7";
            this.label7.Size = new Size(100, 27);
            this.label7.Text = "Skip Ticket";
            // 
            // lblSkipTicketNumber
            // 
            this.lblSkipTicketNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblSkipTicketNumber.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblSkipTicketNumber.Location = new Point(128, 63);
            this.lblSkipTicketNumber.Name = "lblSkipTicketNumber";
            this.lblSkipTicketNumber.Size = new Size(107, 27);
            // 
            // label8
            // 
            this.label8.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label8.Location = new Point(12, 143);
            this.label8.Name = "label8";
            this.label8.Size = new Size(100, 27);
            this.label8.Text = "Time On Site";
            // 
            // lblTimeOnSite
            // 
            this.lblTimeOnSite.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTimeOnSite.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblTimeOnSite.Location = new Point(128, 143);
            this.lblTimeOnSite.Name = "lblTimeOnSite";
            this.lblTimeOnSite.Size = new Size(107, 27);
            // 
            // label20
            // 
            this.label20.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.label20.Location = new Point(12, 117);
            this.label20.Name = "label20";
            this.label20.Size = new Size(100, 27);
            this.label20.Text = "Date";
            // 
            // lblDate
            // 
            this.lblDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDate.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblDate.Location = new Point(128, 117);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new Size(107, 27);
            // 
            // frmTicketDetails
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.ClientSize = new Size(238, 295);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblSkipTicketNumber);
            this.Controls.Add(this.lblTicketNumber);
            this.Controls.Add(this.lblTonnage);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblContainer);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblTimeOnSite);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblVehicle);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnBack);
            this.KeyPreview = true;
            this.Name = "frmTicketDetails";
            this.Text = "Ticket Details";
            this.Load += new EventHandler(this.frmTicketDetails_Load);
            this.KeyDown += new KeyEventHandler(this.frmTicketDetails_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
