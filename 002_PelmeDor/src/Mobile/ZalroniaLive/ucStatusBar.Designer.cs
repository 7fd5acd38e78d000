namespace PelmeDor.Mobile.ZalroniaLive
{
    partial class ucStatusBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucStatusBar));
            this.lblBattery = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.lblCurrentTime = new System.Windows.Forms.Label();
            this.lblConnected = new System.Windows.Forms.Label();
            this.btnWiFi = new System.Windows.Forms.Button();
            this.pbYouHaveMail = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // lblBattery
            // 
            this.lblBattery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBattery.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblBattery.Location = new System.Drawing.Point(31, 2);
            this.lblBattery.Name = "lblBattery";
            this.lblBattery.Size = new System.Drawing.Size(209, 18);
            this.lblBattery.Text = "B: 100%";
            this.lblBattery.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblCurrentTime
            // 
            this.lblCurrentTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblCurrentTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCurrentTime.Location = new System.Drawing.Point(31, 2);
            this.lblCurrentTime.Name = "lblCurrentTime";
            this.lblCurrentTime.Size = new System.Drawing.Size(84, 18);
            this.lblCurrentTime.Text = "01/01/12 00:00";
            // 
            // lblConnected
            // 
            this.lblConnected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblConnected.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblConnected.Location = new System.Drawing.Point(149, 0);
            this.lblConnected.Name = "lblConnected";
            this.lblConnected.Size = new System.Drawing.Size(21, 20);
            this.lblConnected.Text = "C";
            this.lblConnected.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnWiFi
            // 
            this.btnWiFi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.btnWiFi.BackColor = System.Drawing.Color.Red;
            this.btnWiFi.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.btnWiFi.ForeColor = System.Drawing.Color.White;
            this.btnWiFi.Location = new System.Drawing.Point(109, 0);
            this.btnWiFi.Name = "btnWiFi";
            this.btnWiFi.Size = new System.Drawing.Size(39, 20);
            this.btnWiFi.TabIndex = 3;
            this.btnWiFi.Text = "WiFi";
            this.btnWiFi.Click += new System.EventHandler(this.btnWiFi_Click);
            // 
            // pbYouHaveMail
            // 
            this.pbYouHaveMail.Image = ((System.Drawing.Image)(resources.GetObject("pbYouHaveMail.Image")));
            this.pbYouHaveMail.Location = new System.Drawing.Point(0, 0);
            this.pbYouHaveMail.Name = "pbYouHaveMail";
            this.pbYouHaveMail.Size = new System.Drawing.Size(23, 18);
            this.pbYouHaveMail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbYouHaveMail.Click += new System.EventHandler(this.pbYouHaveMail_Click);
            // 
            // ucStatusBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.btnWiFi);
            this.Controls.Add(this.lblCurrentTime);
            this.Controls.Add(this.lblConnected);
            this.Controls.Add(this.lblBattery);
            this.Controls.Add(this.pbYouHaveMail);
            this.Name = "ucStatusBar";
            this.Size = new System.Drawing.Size(240, 20);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblBattery;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblCurrentTime;
        private System.Windows.Forms.Label lblConnected;
        private System.Windows.Forms.Button btnWiFi;
        private System.Windows.Forms.PictureBox pbYouHaveMail;
    }
}
