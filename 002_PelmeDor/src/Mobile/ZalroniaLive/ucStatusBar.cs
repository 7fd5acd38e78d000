/*
 * A status strip control that shows the time, the WiFi state, the sync connection state and the
 * battery level. A 30-second timer refreshes all four, and the sync manager's before and after
 * events refresh the connection mark as well. Initialise must be called after construction to
 * start the timer and subscribe to those events. Cleanup, reached through Closing or Dispose,
 * detaches the events and stops the timer, then sets a flag that every refresh checks before it
 * touches a control. Errors inside the refreshes are swallowed so that a failing device or context
 * call cannot break the UI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Power;
using PelmeDor.Synchronisation.Client;
using PelmeDor.Synchronisation.Common;
using ApplicationContext = PelmeDor.Mobile.Common.ApplicationContext;
using PowerStatus = PelmeDor.Mobile.Common.Power.PowerStatus;

namespace PelmeDor.Mobile.ZalroniaLive
{    
    public partial class ucStatusBar : UserControl
    {
        /// <summary>
        /// Set once by Cleanup and read by the timer and by sync callbacks, which may run on other
        /// threads.
        /// </summary>
        private volatile bool cleanedUp;

        public ucStatusBar()
        {
            InitializeComponent();
            cleanedUp = false;
        }

        /// <summary>
        /// Calling the tick handler directly fills the labels at once instead of after the first
        /// 30-second interval.
        /// </summary>
        public void Initialise()
        {
            timer1.Enabled = true;
            timer1_Tick(this, new EventArgs());

            SyncHelper.SyncManager.AfterSynchronisation += new EventHandler(SyncManager_AfterSynchronisation);
            SyncHelper.SyncManager.BeforeSynchronisation += new BeforeSynchronisationEventHandler(SyncManager_BeforeSynchronisation);
        }

        /// <summary>
        /// Cleanup runs before components are disposed, so events are detached and the timer is
        /// stopped first; it does nothing if Closing already ran it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Cleanup();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs at most once per instance. The flag is set first so that ticks or sync callbacks
        /// arriving during teardown skip their UI work. Each step has its own try so that one
        /// failure does not skip the rest. Removing a newly created delegate still detaches the
        /// handler, because delegate removal matches on target and method.
        /// </summary>
        private void Cleanup()
        {
            if (!cleanedUp)
            {
                cleanedUp = true;

                try 
                { 
                    if (SyncHelper.SyncManager != null)
                        SyncHelper.SyncManager.AfterSynchronisation -= new EventHandler(SyncManager_AfterSynchronisation); 
                }
                catch { }

                try
                {
                    if (SyncHelper.SyncManager != null)
                        SyncHelper.SyncManager.BeforeSynchronisation -= new BeforeSynchronisationEventHandler(SyncManager_BeforeSynchronisation);
                }
                catch { }

                try 
                { 
                    if (timer1 != null)
                    { 
                        timer1.Enabled = false;
                        timer1.Dispose();
                    }
                }
                catch { }

                try
                {
                    if (pbYouHaveMail != null)
                        pbYouHaveMail.Dispose();
                }
                catch { }
            }
        }

        void SyncManager_AfterSynchronisation(object sender, EventArgs e)
        {
            RefreshConnectionStatus();
        }

        void SyncManager_BeforeSynchronisation(object sender, BeforeSynchronisationEventArgs e)
        {
            RefreshConnectionStatus();
        }

        public void Closing()
        {
            Cleanup();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                //Probably closing the program now...
                if (!cleanedUp)
                {
                    // Re-enabling the timer at the end restarts its interval, so the next tick
                    // comes a full 30 seconds after this refresh finishes.
                    timer1.Enabled = false;

                    RefreshTime();
                    RefreshWiFiStatus();
                    RefreshConnectionStatus();
                    RefreshBatteryStatus();

                    timer1.Enabled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Used by RefreshConnectionStatus to post itself onto the UI thread.
        /// </summary>
        private delegate void RefreshConnectionStatusDelegate();

        private void RefreshTime()
        {
            try
            {
                if (!cleanedUp)
                {
                    // With messages waiting, the label starts just right of the 23-pixel mail icon
                    // and drops the year to fit. With btnWiFi.Left at 109, that gives Left 24 and
                    // Width 89. Without messages it gives Left 0 and Width 108.
                    if (ApplicationContext.Context.IMessageManager.DoYouHaveMessages)
                    {
                        lblCurrentTime.Left = pbYouHaveMail.Width + 1;
                        lblCurrentTime.Width = btnWiFi.Left - 20;
                        lblCurrentTime.Text = DateTime.Now.ToString("dd/MM HH:mm");
                    }
                    else
                    {
                        lblCurrentTime.Left = 0;
                        lblCurrentTime.Width = btnWiFi.Left - 1;
                        lblCurrentTime.Text = DateTime.Now.ToString("dd/MM/yy HH:mm");
                    }
                }
            }
            catch { }
        }

        private void RefreshWiFiStatus()
        {
            try
            {
                if (!cleanedUp)
                {
                    // Green stands for WLAN on; btnWiFi_Click reads this colour back as the
                    // current state.
                    btnWiFi.BackColor = DeviceInfo.CurrentDevice.GetWLANState() ? Color.Green : Color.Red;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sync events can arrive off the UI thread, so the method re-posts itself with
        /// BeginInvoke. The second flag check covers a cleanup that happens between posting and
        /// running.
        /// </summary>
        private void RefreshConnectionStatus()
        {
            try
            {
                if (!cleanedUp)
                {
                    if (this.InvokeRequired)
                    {
                        BeginInvoke(new RefreshConnectionStatusDelegate(RefreshConnectionStatus)); 
                    }
                    else
                    {
                        if (!cleanedUp)
                        {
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
            }
            catch { }
        }

        private void RefreshBatteryStatus()
        {
            try
            {
                if (!cleanedUp)
                {
                    // If the status is null, the label shows just "B: " and keeps its previous
                    // colour.
                    PowerStatus powerStatus = PowerHelper.GetPowerStatus();
                    lblBattery.Text = "B: ";
                    if (powerStatus != null)
                    {
                        if (powerStatus.ACPower)
                        {
                            lblBattery.Text = lblBattery.Text + "(Charging)";
                            lblBattery.ForeColor = Color.Black;
                        }
                        else if (powerStatus.BatteryLifePercent == 255)
                        {
                            lblBattery.Text = lblBattery.Text + "(Unknown)";
                            lblBattery.ForeColor = Color.Black;
                        }
                        else
                        {
                            lblBattery.Text = lblBattery.Text + powerStatus.BatteryLifePercent + "%";

                            // Example: 19 gives red, 35 gives orange, and 40 or more gives green.
                            if (powerStatus.BatteryLifePercent < 20)
                            {
                                lblBattery.ForeColor = Color.Red;
                            }
                            else if (powerStatus.BatteryLifePercent < 40)
                            {
                                lblBattery.ForeColor = Color.Orange;
                            }
                            else
                            {
                                lblBattery.ForeColor = Color.Green;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void btnWiFi_Click(object sender, EventArgs e)
        {
            try
            {
                // The current state is taken from the button colour set by RefreshWiFiStatus, not
                // queried again. The refresh afterwards repaints the button from the device's
                // actual state.
                bool wifiOn = (btnWiFi.BackColor == Color.Green);
                DeviceInfo.CurrentDevice.SetWLANState(!wifiOn);
                RefreshWiFiStatus();
            }
            catch { }
        }

        private void pbYouHaveMail_Click(object sender, EventArgs e)
        {
            // Which layout the time label uses next to this icon is decided in RefreshTime.
            ApplicationContext.Context.IMessageManager.ShowMailDialog();
        }
    }
}
