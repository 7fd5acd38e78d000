using System;
using System.Windows.Forms;
using System.Threading;
using PelmeDor.Mobile.Common.Screen;
using PelmeDor.Mobile.Common.Device;

namespace PelmeDor.Mobile.Common.Forms
{
    public partial class AsyncMessageBox : Form
    {
        /// <summary>
        /// Reassigned on every Show, so only the most recent background dialog thread is referenced
        /// here.
        /// </summary>
        private static Thread asyncThread = null;
        /// <summary>
        /// Set true by Show before the thread starts and cleared only by the Closed handler, so it
        /// reads true while the dialog is still being created.
        /// </summary>
        private static bool _DialogIsShowing = false;

        public delegate void AsyncDialogResultCallbackDelegate(DialogResult Reply, object[] CallbackParms);
        /// <summary>
        /// Each dialog holds its own settings, so a second Show before the first dialog loads
        /// changes neither what the first one displays nor which callback it fires.
        /// </summary>
        private string Message;
        private string Caption;
        private MessageBoxButtons Buttons;
        private MessageBoxIcon clientAreaIcon;
        private MessageBoxDefaultButton DefaultButton;
        private AsyncDialogResultCallbackDelegate TheCallBack;
        private DialogResult Reply;
        private object[] CallbackParms;

        /// <summary>
        /// AsyncMessageBox
        /// 
        /// This method is used to show a message box on the device. 
        /// The user is provided with a button with which they can control when the MessageBox disappears.
        /// Notice that we call ShowDialogEx() from a separate thread. 
        /// We do this because we don't want to block our calling thread for the duration that the dialog box is open.
        /// 
        /// Example of use:
        ///
        /// ...........
        /// using PelmeDor.Mobile.Common.Forms;
        /// ...........
        /// ...........
        /// try
        /// {
        ///     object[] Parms = new object[] {"one", 2};
        ///     AsyncDialogResultCallbackDelegate mcb = new AsyncDialogResultCallbackDelegate(MyCallbackRoutine2);
        ///     AsyncMessageBox.Show("Click OK to receive a callback", "This is the caption", MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, mcb, Parms);
        /// }
        /// catch (Exception ex)
        /// {
        ///    MessageBox.Show(ex.Message);
        /// }
        /// ...........
        /// ...........
        /// private static void MyCallbackRoutine2(DialogResult btnID, object[] callbackParms)
        /// {
        ///     if (btnID == DialogResult.Yes)
        ///     {
        ///         MessageBox.Show("One Callback Parm:\r\n" + callbackParms[0]);
        ///         MessageBox.Show("Two Callback Parm:\r\n" + callbackParms[1]);
        ///     }
        /// }
        /// ...........
        /// ...........
        /// </summary>
        public static void Show(string thisMessage, string thisCaption, MessageBoxButtons thisButtons, MessageBoxIcon thisIcon, MessageBoxDefaultButton thisDefaultButton, AsyncDialogResultCallbackDelegate thisTheCallBack, object[] thisCallbackParms)
        {
            // Set before the thread is created so DialogIsShowing is already true when Show
            // returns.
            _DialogIsShowing = true;

            AsyncMessageBox mbox = new AsyncMessageBox();
            mbox.Message = thisMessage;
            mbox.Caption = thisCaption;
            mbox.Buttons = thisButtons;
            mbox.clientAreaIcon = thisIcon;
            mbox.DefaultButton = thisDefaultButton;
            mbox.TheCallBack = thisTheCallBack;
            mbox.CallbackParms = thisCallbackParms;

            // Show returns right away; the reply arrives only through the callback, on the dialog
            // thread rather than the caller's thread.
            DoShowDialogInASeparateThread(mbox);
        }

        private static void DoShowDialogInASeparateThread(AsyncMessageBox mbox)
        {
            try { 
                    // ShowDialog runs its own message loop on this new thread, which keeps the
                    // caller's thread free.
                    asyncThread = new Thread(new ThreadStart(mbox.ShowDialogEx));
                    // A background thread does not keep the process alive, so an open dialog never
                    // blocks application exit.
                    asyncThread.IsBackground = true;
                    asyncThread.Priority = ThreadPriority.BelowNormal;
                    // Any failure to start the thread is swallowed, so no dialog appears and no
                    // callback runs.
                    asyncThread.Start();
            }
            catch { }
        }

        /// <summary>
        /// This method displays the message box that Show made, with the properties that have been
        /// set in the caller.
        /// </summary>
        void ShowDialogEx()
        {
            try
            {
                // Blocks this worker thread until a button sets DialogResult.
                ShowDialog();

                // The callback runs on the dialog thread, so a callback that touches other forms
                // must marshal to their own thread.
                if (TheCallBack != null)
                    TheCallBack(Reply, CallbackParms);

                // Skipped if the callback throws, because the exception drops straight into the
                // empty catch.
                Dispose();
            }
            catch (Exception) { }
        }

        public AsyncMessageBox()
        {
            TopMost = true;
            InitializeComponent();
        }

        private void AsyncMessageBox_Load(object sender, EventArgs e)
        {
            // Reads this dialog's own settings, as its Show call stored them.
            lblCaption.Text = Caption;
            lblMessage.Text = Message;

            try
            {
                // OKCancel and RetryCancel reuse the Yes and No buttons with new text, so the
                // callback still receives Yes or No, never OK, Cancel or Retry.
                switch (Buttons)
                {
                    case MessageBoxButtons.OK:
                        btnOk.Visible = true;
                        btnYes.Visible = false;
                        btnNo.Visible = false;
                        break;
                    case MessageBoxButtons.OKCancel:
                        btnOk.Visible = false;
                        btnYes.Visible = true;
                        btnNo.Visible = true;
                        btnYes.Text = "OK";
                        btnNo.Text = "Cancel";
                        break;
                    case MessageBoxButtons.RetryCancel:
                        btnOk.Visible = false;
                        btnYes.Visible = true;
                        btnNo.Visible = true;
                        btnYes.Text = "Retry";
                        btnNo.Text = "Cancel";
                        break;
                    case MessageBoxButtons.YesNo:
                        btnOk.Visible = false;
                        btnYes.Visible = true;
                        btnNo.Visible = true;
                        break;
                    case MessageBoxButtons.AbortRetryIgnore:
                    case MessageBoxButtons.YesNoCancel:
                        // Caught below, which leaves all three designer buttons visible and skips
                        // scaling and centring.
                        throw new Exception("Not Implemented");
                }


                ScaleHelper.ScaleContainer(this);

                if (DeviceInfo.CurrentDevice != null)
                {
                    // Centres on the device screen. Example: screen 240 wide and form 184 wide
                    // gives Left = 28.
                    Left = (DeviceInfo.CurrentDevice.ScreenWidth - Width) / 2;
                    Top = (DeviceInfo.CurrentDevice.ScreenHeight - Height) / 2;
                }

                Show();
                BringToFront();
             }
            catch { }
        }

        private void AsyncMessageBox_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Both the Ok and Yes buttons land here, so OK and OKCancel report DialogResult.Yes,
            // as the usage example expects.
            Reply = DialogResult.Yes;
            DialogResult = Reply;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Reply = DialogResult.No;
            DialogResult = Reply;
        }

        public static bool DialogIsShowing
        {
            get { return _DialogIsShowing; }
        }

        private void AsyncMessageBox_Closed(object sender, EventArgs e)
        {
            // Runs on the dialog thread once the form closes, before the callback is invoked.
            _DialogIsShowing = false;
        }
    }
}
