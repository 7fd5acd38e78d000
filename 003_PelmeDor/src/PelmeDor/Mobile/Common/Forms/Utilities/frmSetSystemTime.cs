/*
 * Form that lets the user pick a date and a time, both starting at the current local time. On Set
 * it writes their combination to the device clock through SystemTimeHelper.SetLocalTime and closes
 * with OK; Cancel closes without touching the clock.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Sets the device clock to the local date and time chosen.
    /// </summary>
    public class frmSetSystemTime : Form
    {
        private IContainer components;
        private Label lblDate;
        private DateTimePicker dtpDate;
        private Label lblTime;
        private DateTimePicker dtpTime;
        private Button btnSet;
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
            lblDate = new Label();
            dtpDate = new DateTimePicker();
            lblTime = new Label();
            dtpTime = new DateTimePicker();
            btnSet = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblDate
            // 
            lblDate.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            lblDate.Location = new System.Drawing.Point(3, 10);
            lblDate.Name = "lblDate";
            lblDate.Size = new System.Drawing.Size(232, 25);
            lblDate.Text = "Date";
            // 
            // dtpDate
            // 
            dtpDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dtpDate.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            dtpDate.Format = DateTimePickerFormat.Short;
            dtpDate.Location = new System.Drawing.Point(3, 38);
            dtpDate.Name = "dtpDate";
            dtpDate.Size = new System.Drawing.Size(232, 30);
            dtpDate.TabIndex = 0;
            // 
            // lblTime
            // 
            lblTime.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            lblTime.Location = new System.Drawing.Point(3, 80);
            lblTime.Name = "lblTime";
            lblTime.Size = new System.Drawing.Size(232, 25);
            lblTime.Text = "Time";
            // 
            // dtpTime
            // 
            dtpTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dtpTime.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            dtpTime.Format = DateTimePickerFormat.Time;
            dtpTime.Location = new System.Drawing.Point(3, 108);
            dtpTime.Name = "dtpTime";
            dtpTime.ShowUpDown = true;
            dtpTime.Size = new System.Drawing.Size(232, 30);
            dtpTime.TabIndex = 1;
            // 
            // btnSet
            // 
            btnSet.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSet.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnSet.Location = new System.Drawing.Point(135, 260);
            btnSet.Name = "btnSet";
            btnSet.Size = new System.Drawing.Size(100, 30);
            btnSet.TabIndex = 2;
            btnSet.Text = "Set";
            btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnCancel.Location = new System.Drawing.Point(3, 260);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 30);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            // 
            // frmSetSystemTime
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(238, 295);
            ControlBox = false;
            Controls.Add(btnCancel);
            Controls.Add(btnSet);
            Controls.Add(dtpTime);
            Controls.Add(lblTime);
            Controls.Add(dtpDate);
            Controls.Add(lblDate);
            Name = "frmSetSystemTime";
            Text = "Set Date/Time";
            Load += new System.EventHandler(this.frmSetSystemTime_Load);
            ResumeLayout(false);

        }
        #endregion

        public frmSetSystemTime()
        {
            InitializeComponent();
        }

        private void frmSetSystemTime_Load(object sender, EventArgs e)
        {
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);

            dtpDate.Value = DateTime.Now;
            dtpTime.Value = DateTime.Now;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Only the day of dtpDate and the time of day of dtpTime are used: a picked day at
            // midnight plus 14:30:00 gives that day at 14:30:00.
            SystemTimeHelper.SetLocalTime(dtpDate.Value.Date + dtpTime.Value.TimeOfDay);
            DialogResult = DialogResult.OK;
        }
    }
}
