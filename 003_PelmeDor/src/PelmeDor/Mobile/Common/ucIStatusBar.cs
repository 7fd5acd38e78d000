/*
 * A status strip user control that shows the clock, connection state, pending-send count, battery
 * level and the progress of a running task. Initialise must be called after construction. It fills
 * the labels once, subscribes to the ApplicationContext progress and communication events, and
 * keeps a 30-second timer running. A task is reported as ShowWait, then UpdateProgress calls, then
 * HideWait. Its message and maximum are kept in ApplicationProgress, which every handler reads
 * back. Progress handlers may fire on other threads, so each one re-posts itself to the UI thread.
 * Cleanup, reached from Closing or Dispose, stops the timer and unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Mobile.Common
{
    public partial class ucIStatusBar : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set once by Cleanup. Every refresh checks it, so a timer tick or a queued BeginInvoke
        /// that arrives after teardown changes no label.
        /// </summary>
        private bool cleanedUp;
        private int _PendingCount;

        public ucIStatusBar()
        {
            InitializeComponent();
            cleanedUp = false;
        }

        // This method must be called on initialise
        public void Initialise()
        {
            // Calls the tick handler directly so the labels show real values at once instead of
            // after the first 30-second interval. The handler itself re-enables the timer.
            timer1_Tick(this, new EventArgs());
            ApplicationContext.Context.ApplicationProgress.ShowWait += new ShowWaitEventHandler(ApplicationProgress_ShowWait);
            ApplicationContext.Context.ApplicationProgress.UpdateProgress += new UpdateProgressEventHandler(ApplicationProgress_UpdateProgress);
            ApplicationContext.Context.ApplicationProgress.HideWait += new HideWaitEventHandler(ApplicationProgress_HideWait);
            ApplicationContext.Context.CommunicationEventStateEvent += new ApplicationContext.CommunicationEventStateHandler(Context_CommunicationEventStateEvent);
            InitialiseTaskProgressReporting();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Resynchronises the bar maximum and the label text from the values ApplicationProgress
        /// holds, then hides both controls. The callers decide whether to show them again.
        /// </summary>
        private void InitialiseTaskProgressReporting()
        {
            ProgressBar1.Maximum = ApplicationProgress.ProgressMaximum;
            lblTask.Text = ApplicationProgress.ProgressingTask;
            lblTask.Visible = false;
            ProgressBar1.Visible = false;
        }

        private void ApplicationProgress_UpdateProgress(object Sender, UpdateProgressEventArgs e) 
        {
            // Re-posts the same arguments to the UI thread and returns. The real work runs later,
            // when the message loop handles the posted call.
            if (this.InvokeRequired)
            {
                // we're not in the UI thread, so we need to call BeginInvoke
                BeginInvoke(new UpdateProgressEventHandler(this.ApplicationProgress_UpdateProgress), new object[] { this, e });
                return;
            }
            try
            {
                InitialiseTaskProgressReporting();
                // If the parent is hidden, the controls stay hidden after the reset above, and
                // this update is dropped.
                if ((Parent != null) && (Parent.Visible))
                {
                    lblTask.Visible = true;
                    ProgressBar1.Visible = true;
                    // If there is any progress then update it otherwise increment the counter by 1
                    if (e.Progress == null)
                    {
                        // have to be careful still with the progress bar and progress count
                        if (ProgressBar1.Value < ProgressBar1.Maximum)
                            ProgressBar1.Value++;
                    }
                    else
                    {
                        // have to be careful still with the progress bar and progress count
                        if (e.Progress.Value < ProgressBar1.Maximum)
                            ProgressBar1.Value = e.Progress.Value;
                        else
                            ProgressBar1.Value = ProgressBar1.Maximum;
                    }
                    // If there is no status message then set a default one
                    if (lblTask.Text == "")
                        lblTask.Text = "Updating";
                    
                    // Refresh repaints straight away rather than waiting for the message loop.
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                // just ignore the error handling as there should always be the UI thread which could cause and error
            }
        }

        /// <summary>
        /// ShowWait stores the task message and maximum in ApplicationProgress only when the parent
        /// is visible. Otherwise later updates reuse the previous task's values.
        /// </summary>
        private void ApplicationProgress_ShowWait(object Sender, ShowWaitEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // we're not in the UI thread, so we need to call BeginInvoke
                BeginInvoke(new ShowWaitEventHandler(this.ApplicationProgress_ShowWait), new object[] { this, e });
                return;
            }

            // This leaves the label and bar hidden. They only appear on the first UpdateProgress.
            // A new task starts its bar from zero.
            InitialiseTaskProgressReporting();
            ProgressBar1.Value = 0;
            if ((Parent != null) && (Parent.Visible))
            {
                // Sets the object properties
                ApplicationProgress.ProgressingTask = e.StatusMessage;
                lblTask.Text = ApplicationProgress.ProgressingTask;
                // Initialise the progress bar
                if (e.ProgressBarMax != null)
                {
                    // dont allow Zero progress values or progress will not be shown
                    if (e.ProgressBarMax.Value <= 0)
                        ApplicationProgress.ProgressMaximum = 1;
                    else
                        ApplicationProgress.ProgressMaximum = e.ProgressBarMax.Value;
                }
                else
                {
                    // When no maximum is given, 100 is used.
                    ApplicationProgress.ProgressMaximum = 100;
                }
                ProgressBar1.Maximum = ApplicationProgress.ProgressMaximum;
                this.Refresh();
            }
        }

        /// <summary>
        /// Hides the task display only when the parent is visible. The label text is reset from the
        /// stored task message.
        /// </summary>
        private void ApplicationProgress_HideWait(object Sender, HideWaitEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // we're not in the UI thread, so we need to call BeginInvoke
                BeginInvoke(new HideWaitEventHandler(this.ApplicationProgress_HideWait), new object[] { this, e });
                return;
            }
            if ((Parent != null) && (Parent.Visible))
            {
                lblTask.Visible = false;
                lblTask.Text = ApplicationProgress.ProgressingTask;
                ProgressBar1.Visible = false;
                this.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs its body only once, so calling Closing and then Dispose unsubscribes a
            // single time.
            Cleanup();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Cleanup()
        {
            if (!cleanedUp)
            {
                cleanedUp = true;
                // stop the timer
                try
                {
                    if (timer1 != null)
                    {
                        timer1.Enabled = false;
                        timer1.Dispose();
                    }
                }
                catch {}

                // Removal with a new delegate works because delegates are equal when their target
                // and method match. Without it, the context would keep calling into this disposed
                // control.
                ApplicationContext.Context.ApplicationProgress.ShowWait -= new ShowWaitEventHandler(ApplicationProgress_ShowWait);
                ApplicationContext.Context.ApplicationProgress.UpdateProgress -= new UpdateProgressEventHandler(ApplicationProgress_UpdateProgress);
                ApplicationContext.Context.ApplicationProgress.HideWait -= new HideWaitEventHandler(ApplicationProgress_HideWait);
                ApplicationContext.Context.CommunicationEventStateEvent -= new ApplicationContext.CommunicationEventStateHandler(Context_CommunicationEventStateEvent);
            }
        }
        public void Closing()
        {
            // stop the timer
            Cleanup();
        }

        private void ucStatusBar_Click(object sender, EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!cleanedUp)
                {
                    // The timer is off while the refreshes run, so a slow refresh cannot overlap
                    // the next tick.
                    timer1.Enabled = false;
                    // Hidden here, then shown again by RefreshConnectionStatus during the same
                    // tick.
                    lblSend.Visible = false;
                    RefreshTime();
                    RefreshConnectionStatus();
                    RefreshBatteryStatus();
                    timer1.Enabled = true;
                }
            }
            catch
            { }
        }
        private void RefreshTime()
        {
            try
            {
                if (!cleanedUp)
                {
                    // Uses a two-digit year, as in "01/01/12 00:00".
                    lblCurrentTime.Text = DateTime.Now.ToString("dd/MM/yy HH:mm");
                }
            }
            catch
            { }
        }

        private void Context_CommunicationEventStateEvent(object sender, CommunicationEventStateEventArgs e)
        {
            // _Sending is static, so one state change updates the send label on every instance.
            // DataReceived and any other state leave it unchanged but still refresh the display.
            switch (e.CommunicationState)
            {
                case ApplicationContext.CommuicationEventStates.ReadyToSend:
                    _Sending = true;
                    break;
                case ApplicationContext.CommuicationEventStates.CommsCompleted:
                    _Sending = false;
                    break;
                case ApplicationContext.CommuicationEventStates.DataReceived:
                    break;
                default:
                    break;
            }
            RefreshConnectionStatus();
        }

        delegate void RefreshConnectionStatusDelegate();

        private void RefreshConnectionStatus()
        {
            try
            {
                if (InvokeRequired)
                {
                    // The event may arrive on a communications thread, so the method posts itself
                    // to the UI thread and returns.
                    BeginInvoke(new RefreshConnectionStatusDelegate(RefreshConnectionStatus));
                }
                else
                {
                    if (!cleanedUp)
                    {
                        lblSend.Visible = true;
                        // Shows "Send" while sending. Otherwise it shows the context's pending
                        // count, e.g. "3".
                        if (_Sending)
                        {
                            lblSend.Text = "Send";
                        }
                        else
                        {
                            lblSend.Text = ApplicationContext.Context.PendingCount.ToString();
                        }
                        // See if we have a current connection
                        if (ApplicationContext.Connected)
                        {
                            lblConnected.ForeColor = Color.Green;
                            lblConnected.Text = "C";
                        }
                        else
                        {
                            lblConnected.ForeColor = Color.Red;
                            lblConnected.Text = "X";
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Updates the battery information for the GUI
        /// </summary>
        private void RefreshBatteryStatus()
        {
            try
            {
                if (!cleanedUp)
                {
                    Power.PowerStatus powerStatus = Power.PowerHelper.GetPowerStatus();
                    lblBattery.Text = "B: ";
                    if (powerStatus != null)
                    {
                        if (powerStatus.ACPower)
                        {
                            lblBattery.Text += "(Charging)";
                            lblBattery.ForeColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            // 255 is treated as an unknown level and shown as "(Unknown)" in
                            // black.
                            if (powerStatus.BatteryLifePercent == 255)
                            {
                                lblBattery.Text += "(Unknown)";
                                lblBattery.ForeColor = System.Drawing.Color.Black;
                            }
                            else
                            {
                                lblBattery.Text += powerStatus.BatteryLifePercent + "%";
                                // Below 20 is red, 20 to 39 orange, and 40 or more green. For
                                // example, 35 shows "B: 35%" in orange. On AC power, "(Charging)"
                                // is shown whatever the level. When the status is null, only "B: "
                                // is shown and the previous colour stays.
                                if (powerStatus.BatteryLifePercent < 20)
                                    lblBattery.ForeColor = System.Drawing.Color.Red;
                                else
                                    if (powerStatus.BatteryLifePercent < 40)
                                        lblBattery.ForeColor = System.Drawing.Color.Orange;
                                    else
                                        lblBattery.ForeColor = System.Drawing.Color.Green;
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        private void lblBattery_ParentChanged(object sender, EventArgs e)
        {

        }
    }
}
