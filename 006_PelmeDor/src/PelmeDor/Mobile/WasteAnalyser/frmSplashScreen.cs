/*
 * Splash form whose progress bar moves forward one step per status update, up to the step count
 * given when it is built.
 */
using System;
using System.Windows.Forms;

namespace PelmeDor.Mobile.WasteAnalyser
{
    public partial class frmSplashScreen : Form
    {
        public frmSplashScreen(int steps)
        {
            InitializeComponent();

            pbProgress.Maximum = steps;
            Program.Device.MakeFullScreen(this, true);
        }

        public void UpdateProgress(string status)
        {
            lblStatus.Text = status;

            // The value stops at Maximum; DoEvents repaints while the caller blocks, and each
            // update adds 100 ms.
            if (pbProgress.Value < pbProgress.Maximum) pbProgress.Value += 1;
            Application.DoEvents();
            System.Threading.Thread.Sleep(100);
        }

        private void frmSplashScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the background image when the form closes.
            if (pbBackground.Image != null) pbBackground.Image.Dispose();
        }

        private void pbBackground_Click(object sender, EventArgs e)
        {

        }
    }
}
