using System.Windows.Forms;
using System.Drawing;
namespace PelmeDor.Mobile.Common
{
    public partial class ucIStatusBar
    {
        private System.ComponentModel.IContainer components;
        private Label lblBattery;
        private Timer timer1;
        private Label lblCurrentTime;
        private Label lblConnected;
        private static bool _Sending = false;
        private Label lblSend;
        private ProgressBar ProgressBar1;
        private Label lblTask;

        private void InitializeComponent()
        {
            this.lblBattery = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.lblCurrentTime = new System.Windows.Forms.Label();
            this.lblConnected = new System.Windows.Forms.Label();
            this.lblSend = new System.Windows.Forms.Label();
            this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblTask = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblBattery
            // 
            this.lblBattery.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.lblBattery.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblBattery.Location = new System.Drawing.Point(0, 0);
            this.lblBattery.Name = "lblBattery";
            this.lblBattery.Size = new System.Drawing.Size(240, 18);
            this.lblBattery.Text = "B: 100%";
            this.lblBattery.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblBattery.ParentChanged += new System.EventHandler(this.lblBattery_ParentChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblCurrentTime
            // 
            this.lblCurrentTime.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left);
            this.lblCurrentTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCurrentTime.Location = new System.Drawing.Point(0, 2);
            this.lblCurrentTime.Name = "lblCurrentTime";
            this.lblCurrentTime.Size = new System.Drawing.Size(117, 18);
            this.lblCurrentTime.Text = "01/01/12 00:00";
            // 
            // lblConnected
            // 
            this.lblConnected.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left);
            this.lblConnected.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblConnected.Location = new System.Drawing.Point(149, 0);
            this.lblConnected.Name = "lblConnected";
            this.lblConnected.Size = new System.Drawing.Size(21, 20);
            this.lblConnected.Text = "X";
            this.lblConnected.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSend
            // 
            this.lblSend.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblSend.Location = new System.Drawing.Point(109, 2);
            this.lblSend.Name = "lblSend";
            this.lblSend.Size = new System.Drawing.Size(39, 17);
            this.lblSend.Text = "SEND";
            this.lblSend.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblSend.Visible = false;
            // 
            // ProgressBar1
            // 
            this.ProgressBar1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left);
            this.ProgressBar1.Location = new System.Drawing.Point(175, 0);
            this.ProgressBar1.Name = "ProgressBar1";
            this.ProgressBar1.Size = new System.Drawing.Size(65, 20);
            this.ProgressBar1.Visible = false;
            // 
            // lblTask
            // 
            this.lblTask.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left);
            this.lblTask.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblTask.Location = new System.Drawing.Point(0, 0);
            this.lblTask.Name = "lblTask";
            this.lblTask.Size = new System.Drawing.Size(148, 20);
            this.lblTask.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTask.Visible = false;
            // 
            // ucIStatusBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblTask);
            this.Controls.Add(this.ProgressBar1);
            this.Controls.Add(this.lblSend);
            this.Controls.Add(this.lblConnected);
            this.Controls.Add(this.lblCurrentTime);
            this.Controls.Add(this.lblBattery);
            this.Name = "ucIStatusBar";
            this.Size = new System.Drawing.Size(240, 20);
            this.ResumeLayout(false);

        }
    }
}
