using System;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Device;

namespace PelmeDor.Mobile.Common
{
    /// <summary>
    /// The program's shared state for status bars: communication events, progress of the current
    /// task, the pending count and the program's own message manager and sync form.
    /// </summary>
    public class ApplicationContext
    {
        public enum CommuicationEventStates
        {
            ReadyToSend,
            CommsCompleted,
            DataReceived,
            SyncUpdate,
            BeforeSynchronisation,
            AfterSynchronisation
        }

        public delegate void CommunicationEventStateHandler(object sender, CommunicationEventStateEventArgs e);

        public event CommunicationEventStateHandler CommunicationEventStateEvent;

        private static readonly ApplicationContext context = new ApplicationContext();
        private readonly ApplicationProgress applicationProgress = new ApplicationProgress();

        public static ApplicationContext Context
        {
            get { return context; }
        }

        /// <summary>
        /// True when the current device reports a connection.
        /// </summary>
        public static bool Connected
        {
            get { return DeviceInfo.CurrentDevice != null && DeviceInfo.CurrentDevice.HasConnection; }
        }

        public ApplicationProgress ApplicationProgress
        {
            get { return applicationProgress; }
        }

        /// <summary>
        /// Set by the program to count its records waiting to be sent.
        /// </summary>
        public Func<int> GetPendingCount;

        public int PendingCount
        {
            get { return GetPendingCount == null ? 0 : GetPendingCount(); }
        }

        /// <summary>
        /// Set by a program that has messages for the user.
        /// </summary>
        public IMessageManager IMessageManager { get; set; }

        /// <summary>
        /// Set by a program that has its own synchronisation form.
        /// </summary>
        public Form frmSync { get; set; }

        /// <summary>
        /// Passes a synchronisation step on to the status bars: the start shows progress and
        /// ReadyToSend, each update moves the progress, the end hides it and reports
        /// CommsCompleted, and DataReceived follows when data came down.
        /// </summary>
        public void OnCommunicationChanged(CommuicationEventStates state, bool dataDownloaded)
        {
            switch (state)
            {
                case CommuicationEventStates.BeforeSynchronisation:
                    applicationProgress.OnShowWait("Synchronising", null);
                    state = CommuicationEventStates.ReadyToSend;
                    break;
                case CommuicationEventStates.SyncUpdate:
                    applicationProgress.OnUpdateProgress(null);
                    break;
                case CommuicationEventStates.AfterSynchronisation:
                    applicationProgress.OnHideWait();
                    state = CommuicationEventStates.CommsCompleted;
                    break;
            }

            RaiseCommunicationEvent(state);
            if (dataDownloaded)
            {
                RaiseCommunicationEvent(CommuicationEventStates.DataReceived);
            }
        }

        private void RaiseCommunicationEvent(CommuicationEventStates state)
        {
            CommunicationEventStateHandler handler = CommunicationEventStateEvent;
            if (handler != null)
            {
                handler(this, new CommunicationEventStateEventArgs(state));
            }
        }
    }

    public class CommunicationEventStateEventArgs : EventArgs
    {
        public CommunicationEventStateEventArgs(ApplicationContext.CommuicationEventStates communicationState)
        {
            CommunicationState = communicationState;
        }

        public ApplicationContext.CommuicationEventStates CommunicationState { get; private set; }
    }

    /// <summary>
    /// Messages for the user, offered by the program that has them.
    /// </summary>
    public interface IMessageManager
    {
        bool DoYouHaveMessages { get; }
        void ShowMailDialog();
    }

    public delegate void ShowWaitEventHandler(object Sender, ShowWaitEventArgs e);
    public delegate void UpdateProgressEventHandler(object Sender, UpdateProgressEventArgs e);
    public delegate void HideWaitEventHandler(object Sender, HideWaitEventArgs e);

    /// <summary>
    /// Progress of the current task. The message and maximum are static so that every status
    /// bar shows the same task.
    /// </summary>
    public class ApplicationProgress
    {
        public static int ProgressMaximum = 100;
        public static string ProgressingTask = "";

        public event ShowWaitEventHandler ShowWait;
        public event UpdateProgressEventHandler UpdateProgress;
        public event HideWaitEventHandler HideWait;

        internal void OnShowWait(string statusMessage, int? progressBarMax)
        {
            ShowWaitEventHandler handler = ShowWait;
            if (handler != null)
            {
                handler(this, new ShowWaitEventArgs { StatusMessage = statusMessage, ProgressBarMax = progressBarMax });
            }
        }

        internal void OnUpdateProgress(int? progress)
        {
            UpdateProgressEventHandler handler = UpdateProgress;
            if (handler != null)
            {
                handler(this, new UpdateProgressEventArgs { Progress = progress });
            }
        }

        internal void OnHideWait()
        {
            HideWaitEventHandler handler = HideWait;
            if (handler != null)
            {
                handler(this, new HideWaitEventArgs());
            }
        }
    }

    public class ShowWaitEventArgs : EventArgs
    {
        public string StatusMessage { get; set; }
        public int? ProgressBarMax { get; set; }
    }

    public class UpdateProgressEventArgs : EventArgs
    {
        public int? Progress { get; set; }
    }

    public class HideWaitEventArgs : EventArgs
    {
    }
}
