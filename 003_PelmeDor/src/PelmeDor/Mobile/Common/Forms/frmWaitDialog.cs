using System;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Screen;
using PelmeDor.Mobile.Common.Device;

namespace PelmeDor.Mobile.Common.Forms
{
    public partial class frmWaitDialog : Form
    {
        /// <summary>
        /// Public and lazily created on first use; Singleton and UISingleton are two separate
        /// forms.
        /// </summary>
        public static frmWaitDialog _Singleton;
        public static frmWaitDialog _UISingleton;
        System.Drawing.Pen borderPen = new System.Drawing.Pen(System.Drawing.Color.Black, 3);

        /// <summary>
        /// Use to acess all objects from background process
        /// </summary>
        public static frmWaitDialog Singleton
        {
            get
            {
                // The form's handle belongs to whichever thread first touches this property, and
                // InvokeRequired checks against that thread.
                if (_Singleton == null)
                    _Singleton = new frmWaitDialog(DeviceInfo.CurrentDevice);

                return _Singleton;
            }
        }

        /// <summary>
        /// Use to acess all objects from UI thread
        /// </summary>
        public static frmWaitDialog UISingleton
        {
            get
            {
                if (_UISingleton == null)
                    _UISingleton = new frmWaitDialog(DeviceInfo.CurrentDevice);

                return _UISingleton;
            }
        }

        /// <summary>
        /// The device argument is not used; centring reads DeviceInfo.CurrentDevice at load time.
        /// </summary>
        private frmWaitDialog(IDevice ThisDevice)
        {
            TopMost = true;
            InitializeComponent();
        }


        private void frmWaitDialog_Load(object sender, EventArgs e)
        {
            try
            {
                ScaleHelper.ScaleContainer(this);

                if (DeviceInfo.CurrentDevice != null)
                {
                    Left = (DeviceInfo.CurrentDevice.ScreenWidth - Width) / 2;
                    Top = (DeviceInfo.CurrentDevice.ScreenHeight - Height) / 2;
                }

            }
            catch { }
        }

        /// <summary>
        /// Call from background process to show wait dialog
        /// </summary>
        /// <param name="statusMessage">Message to display under Please Wait</param>
        /// <param name="progressBarMax">if not null shows the progress bar with this as the maximum. Progress bar starts at 0</param>
        public void ShowWaitDialog(string statusMessage, int? progressBarMax)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // A call from another thread is marshalled onto the form's thread and blocks
                    // until it finishes.
                    this.Invoke(new ShowWaitDialogDelegate(this.ShowWaitDialog), new object[] { statusMessage, progressBarMax });
                    return;
                }

                lblStatus.Text = statusMessage;

                // A null maximum hides the progress bar, so UpdateProgress then does nothing.
                if (progressBarMax != null)
                {
                    this.pbProgress.Minimum = 0;
                    this.pbProgress.Maximum = progressBarMax.Value;
                    this.pbProgress.Value = 0;
                    pbProgress.Visible = true;
                }
                else
                {
                    pbProgress.Visible = false;
                }

                this.Show();
                this.BringToFront();
                // Pumps messages so the dialog paints even when the caller keeps the UI thread
                // busy.
                Application.DoEvents();
            }
            catch { }
        }

        /// <summary>
        /// Call from background process to close wait dialog
        /// </summary>
        public void HideWaitDialog()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new HideWaitDialogDelegate(this.HideWaitDialog));
                    return;
                }
                this.Hide();
                Application.DoEvents();
            }
            catch { }
        }
        /// <summary>
        /// Update the progress bar
        /// </summary>
        /// <param name="progress">sets progress bar to this value. Min 0, Max passed in to ShowWaitDialog method when opening wait dialog</param>
        public void UpdateProgress(int? progress)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateProgressDelegate(this.UpdateProgress), new object[] { progress });
                    return;
                }

                //don't want wait dialog to close or crash because someone tried to set the progress bar incorrectly.
                if (progress != null && pbProgress.Visible)
                {
                    
                    // Clamping prevents the out-of-range exception from ProgressBar.Value.
                    // Example: with max 50, 70 becomes 50.
                    if (progress.Value > pbProgress.Maximum)
                        progress = pbProgress.Maximum;
                    else if (progress.Value < pbProgress.Minimum)
                        progress = pbProgress.Minimum;

                    pbProgress.Value = progress.Value;
                }
                Application.DoEvents();
            }
            catch { }
        }
        /// <summary>
        /// draws a boarder around the waitdialog
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {


            try
            {
                // Width - 1 and Height - 1 keep the 3-pixel border's right and bottom edges inside
                // the form.
                e.Graphics.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);

                base.OnPaint(e);
            }
            catch { }
        }

        #region FormDelegates
        private delegate void ShowWaitDialogDelegate(string statusMessage, int? progressBarMax);
        private delegate void HideWaitDialogDelegate();
        private delegate void UpdateProgressDelegate(int? progress);
        #endregion FormDelegates

    }
}
