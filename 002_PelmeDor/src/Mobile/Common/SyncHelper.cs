/*
 * Static wiring between the application and one SyncManager. Initialise reads Connection,
 * SyncServiceUrl, DeviceIdentifier and the Synchronisers list once, so they must be set first. It
 * then builds the SQLite stat provider and the manager, subscribes to the manager's three events,
 * registers each synchroniser and starts a Windows Forms timer. Synchronise, ForceSynchronise,
 * Cancel and each timer tick call into SyncManager, which stays null until Initialise has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Oxbow.Tools;
using System.Data.SQLite;
using PelmeDor.Synchronisation.Client;

namespace PelmeDor.Mobile.Common
{
    public class SyncHelper
    {
        public static bool EnableManualSynchronisation = true;
        public static bool EnableTimedSynchronisation = true;
        public static ISyncStatProvider SyncStatProvider = null;
        public static SyncManager SyncManager = null;
        /// <summary>
        /// Windows Forms timer, so Tick is raised on the UI thread, and Interval is in
        /// milliseconds.
        /// </summary>
        private static Timer syncTimer = new Timer();
        public static List<IClientTableSynchroniser> Synchronisers = new List<IClientTableSynchroniser>();

        public static SQLiteConnection Connection { get; set; }
        public static string SyncServiceUrl { get; set; }
        /// <summary>
        /// Setting 30 stores 30000 ms; the getter divides as integers, so 1500 ms reads back as 1.
        /// </summary>
        public static int SyncIntervalSeconds
        {
            get { return syncTimer.Interval / 1000; }
            set { syncTimer.Interval = value * 1000; }
        }

        /// <summary>
        /// The device identifier
        /// </summary>
        public static string DeviceIdentifier { get; set; }

        public static void Initialise()
        {
            TextLogger.Log("SyncHelper.Initialise() called.");
            SyncStatProvider = new SQLiteSyncStatProvider(Connection);
            SyncManager = new SyncManager(SyncStatProvider, SyncServiceUrl, DeviceIdentifier);
            SyncManager.SyncUpdate += SyncManager_SyncUpdate;
            SyncManager.BeforeSynchronisation += SyncManager_BeforeSynchronisation;
            SyncManager.AfterSynchronisation += SyncManager_AfterSynchronisation;

            // Add synchronisers
            foreach (IClientTableSynchroniser synchroniser in Synchronisers)
            {
                // Dictionary.Add throws if two synchronisers share an EntityName, and the manager
                // finds synchronisers by that name.
                SyncManager.Synchronisers.Add(synchroniser.EntityName, synchroniser);
            }

            syncTimer.Tick += syncTimer_Tick;
            // The timer starts only if timed synchronisation is enabled when Initialise runs.
            syncTimer.Enabled = EnableTimedSynchronisation;
        }
        
        /// <summary>
        /// Call this to synchronise where manual synchronise has been enabled by setting EnableManualSynchronisation = true
        /// </summary>
        public static void Synchronise()
        {
            if (EnableManualSynchronisation)
            {
                SyncManager.Synchronise();
            }
        }
        
        /// <summary>
        /// Call this to synchronise regardless of whether manual/automatic sync has been enabled or not.
        /// </summary>
        public static void ForceSynchronise()
        {
            SyncManager.Synchronise();
        }

        public static void Cancel()
        {
            SyncManager.Cancel();
        }

        private static void syncTimer_Tick(object sender, EventArgs e)
        {
            // Synchronise only starts a background thread and returns, or does nothing if one is
            // running. Re-enabling from the flag afterwards lets a false value stop the timer.
            syncTimer.Enabled = false;
            // Only synchronise if enabled
            if (EnableTimedSynchronisation)
            {
                SyncManager.Synchronise();
            }
            syncTimer.Enabled = EnableTimedSynchronisation;
        }

        /// <summary>
        /// These handlers can run on the background sync thread, because the manager raises its
        /// events there. The flag is true when the latest table batch brought records.
        /// </summary>
        private static void SyncManager_SyncUpdate(object sender, SyncUpdateEventArgs e)
        {
	        ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.SyncUpdate
			        , e.SyncProgress.DownloadedInBatch > 0);
        }
        
        private static void SyncManager_BeforeSynchronisation(object sender, EventArgs e)
        {
	        ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.BeforeSynchronisation
			        , false);
        }

        private static void SyncManager_AfterSynchronisation(object sender, EventArgs e)
        {
	        // DataDownloaded is true when any table received records in this run's download.
	        ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.AfterSynchronisation
			        , SyncManager.DataDownloaded);
        }
    }
}
