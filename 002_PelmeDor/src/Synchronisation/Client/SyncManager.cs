/*
 * Runs at most one synchronisation at a time on a background thread. Synchronise checks IsBusy
 * under a lock and starts PerformSynchronisation. PerformSynchronisation raises
 * BeforeSynchronisation, which may cancel, then uploads local changes in batches, downloads server
 * changes in rounds, sends a completion report and raises AfterSynchronisation. Synchronisers
 * keyed by entity name supply and apply records. The stat provider keeps each table's last server
 * id and modified time, so each download resumes where the previous one stopped. Progress and
 * exceptions both go out through SyncUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PelmeDor.Mobile.Common.Network;
using Oxbow.Tools;

namespace PelmeDor.Synchronisation.Client
{
    public class SyncManager
    {
        public delegate void SyncUpdateEventHandler(object sender, SyncUpdateEventArgs e);
        public event SyncUpdateEventHandler SyncUpdate;

        public event BeforeSynchronisationEventHandler BeforeSynchronisation;

        public event EventHandler AfterSynchronisation;

        /// <summary>
        /// Synchronise holds this lock while CreateASynchroniseThread sets IsBusy. The setter takes
        /// it again on the same thread, which Monitor allows.
        /// </summary>
        const string ISBUSY_LOCK = "LOCK";
        /// <summary>
        /// Volatile so the getter, which takes no lock, sees the reset made by the sync thread.
        /// </summary>
        private volatile bool isBusy = false;
        public bool IsBusy {
            get { 
                return this.isBusy; 
            }
            set {
                lock (ISBUSY_LOCK) {
                    this.isBusy = value;
                }
            }
        }
        public bool DataDownloaded { get; private set; }
        const int SYNC_TIMEOUT_SECONDS = 180;
        /// <summary>
        /// Polled between steps, so Cancel takes effect at the next check rather than inside a
        /// running call.
        /// </summary>
        public bool cancellationPending = false;
        public SyncServiceProxy SyncServiceProxy = new SyncServiceProxy();

        private ISyncStatProvider syncStatProvider;
        public Dictionary<string, IClientTableSynchroniser> Synchronisers = new Dictionary<string, IClientTableSynchroniser>();

        /// <summary>
        /// Holds one progress object per table name, plus one under "" for the completion report.
        /// Nothing clears it, so the totals keep adding across runs.
        /// </summary>
        private Dictionary<string, SyncProgress> syncProgressDictionary = new Dictionary<string, SyncProgress>();

        private Thread syncThread;

        public int UploadBatchSize = 100;
        public int DownloadBatchSize = 100;

        /// <summary>
        /// Holds one entry per entity name and key pair.
        /// </summary>
        private List<FilterParameter> FilterParameters = new List<FilterParameter>();

        public SyncManager(ISyncStatProvider syncStatProvider, string syncServiceUrl, string deviceIdentifier)
        {
            DataDownloaded = false;
            this.syncStatProvider = syncStatProvider;
            this.SyncServiceProxy.ServiceUrl = syncServiceUrl;
            this.SyncServiceProxy.DeviceIdentifier = deviceIdentifier;
        }

        /// <summary>
        /// Adds an entry or overwrites one. Setting ("A", "k", "1") and then ("A", "k", "2") leaves
        /// one entry with value "2".
        /// </summary>
        public void SetFilterParameter(string entityName, string key, string value)
        {
            FilterParameter filterParameter = FilterParameters.FirstOrDefault(f => f.EntityName == entityName && f.Key == key);
            if(filterParameter == null)
            {
                filterParameter = new FilterParameter();
                filterParameter.EntityName = entityName;
                filterParameter.Key = key;
                FilterParameters.Add(filterParameter);
            }
            filterParameter.Value = value;
        }
        
        /// <summary>
        /// Returns without waiting for the run. Only a failure while starting the thread reaches
        /// this catch, which clears IsBusy and reports through SyncUpdate.
        /// </summary>
        public void Synchronise()
        {
            try
            {
                // The check and the start are one step, so two calls at once start one thread.
                lock (ISBUSY_LOCK)
                {
                    if (!IsBusy)
                    {
                        CreateASynchroniseThread();
                    }
                }
            }
            
            catch (Exception ex)
            {
                IsBusy = false;
                ReportException(ex);
            }
        }

        /// <summary>
        /// Calling this directly skips the busy check in Synchronise.
        /// </summary>
        public void CreateASynchroniseThread()
        {
            cancellationPending = false;
            IsBusy = true;
            syncThread = new Thread(new ThreadStart(PerformSynchronisation));
            syncThread.IsBackground = true;
            // As a background thread it does not keep the process alive.
            syncThread.Priority = ThreadPriority.BelowNormal;
            syncThread.Start();
        }

        public void Cancel()
        {
            cancellationPending = true;
        }

        /// <summary>
        /// An exception skips the completion report and AfterSynchronisation, but IsBusy and
        /// cancellationPending are still cleared after the catch.
        /// </summary>
        private void PerformSynchronisation()
        {
            IsBusy = true;
            try
            {
                BeforeSynchronisationEventArgs args = new BeforeSynchronisationEventArgs();
                if(BeforeSynchronisation != null)
                    BeforeSynchronisation(this, args);

                // A BeforeSynchronisation handler can set Cancel to skip upload and download;
                // AfterSynchronisation is still raised.
                if(!args.Cancel)
                {
                    Upload();
                    Download();
                    ReportProgress("", 0, 0, true);
                }
                
                if(AfterSynchronisation != null)
                    AfterSynchronisation(this, new EventArgs());
            }
            catch (Exception ex)
            {
                IsBusy = false;
                cancellationPending = false;
                ReportException(ex);
            }
            IsBusy = false;
            cancellationPending = false;
        }

        /// <summary>
        /// Each synchroniser is asked for up to a batch of changes and asked again while it fills
        /// the batch. With UploadBatchSize 100, a table that returns 100 records is uploaded and
        /// stays in the list, since 100 &lt; 100 is false. A table that returns 30 is uploaded and
        /// removed. A table that returns 0 is removed without a call. Each non-empty table is sent
        /// in its own upload, and the budget is reset to the full size.
        /// </summary>
        private void Upload()
        {
            if (cancellationPending)
                return;

            int batchSizeLeft = UploadBatchSize;
            List<SyncTable> syncChangeTableList = new List<SyncTable>();

            List<IClientTableSynchroniser> synchronisersToProcess = new List<IClientTableSynchroniser>(Synchronisers.Values);
            while (synchronisersToProcess.Count > 0)
            {
                ConnectionHelper.DoAPauseInUsingTheConnectionThreadAsRequired();

                IClientTableSynchroniser synchroniser = synchronisersToProcess[0];
                if (cancellationPending)
                    return;

                SyncTable syncChangeTable = synchroniser.GetChanges(batchSizeLeft);
                // A null table or null record list ends that synchroniser for this run.
                if (syncChangeTable == null || syncChangeTable.Records == null)
                {
                    synchronisersToProcess.Remove(synchroniser);
                    continue;
                }

                int recordsAccepted = 0;
                if (syncChangeTable.Records.Count > 0)
                {
                    syncChangeTableList.Add(syncChangeTable);
                    batchSizeLeft -= syncChangeTable.Records.Count;

                    // Upload whatever we have
                    recordsAccepted = UploadChangesBatch(syncChangeTableList);

                    syncChangeTableList = new List<SyncTable>();
                    batchSizeLeft = UploadBatchSize;
                }

                // A batch the server accepted none of stays dirty and would come back unchanged,
                // so it waits for the next synchronisation.
                if (syncChangeTable.Records.Count < batchSizeLeft || recordsAccepted == 0)
                {
                    // We are done for this sync table
                    synchronisersToProcess.Remove(synchroniser);
                }
            }

            // Anything left to send off?
            if (syncChangeTableList.Count > 0)
            {
                UploadChangesBatch(syncChangeTableList);
                syncChangeTableList = null;
            }
        }

        /// <summary>
        /// Each round sends one request covering every synchroniser still in the list, with its
        /// last server id and modified time. Tables that come back with records are applied and
        /// their stat is advanced. Tables that come back empty are dropped from later rounds.
        /// </summary>
        private void Download()
        {
            this.DataDownloaded = false;
            if (cancellationPending)
                return;

            bool recordsFound = true;
            List<IClientTableSynchroniser> synchronisersToProcess = new List<IClientTableSynchroniser>(Synchronisers.Values);
            while (recordsFound && !cancellationPending)
            {
                ConnectionHelper.DoAPauseInUsingTheConnectionThreadAsRequired();
                // Build up the request
                SyncDownloadRequest syncDownloadRequest = new SyncDownloadRequest();
                syncDownloadRequest.BatchSize = DownloadBatchSize;

                List<SyncTableRequest> syncTableRequests = new List<SyncTableRequest>();
                // i advances only when the synchroniser is kept, because RemoveAt shifts the next
                // item into place i.
                for(int i = 0; i < synchronisersToProcess.Count; )
                {
                    ConnectionHelper.DoAPauseInUsingTheConnectionThreadAsRequired();
                    IClientTableSynchroniser synchroniser = synchronisersToProcess[i];
                    // Only build the request if it has columns to download
                    if (synchroniser.ColumnsToDownload.Length > 0)
                    {
                        SyncTableRequest syncTableRequest = new SyncTableRequest();
                        syncTableRequest.EntityName = synchroniser.EntityName;
                        syncTableRequest.ColumnNames = synchroniser.ColumnsToDownload;
                        // Add filter parameters
                        syncTableRequest.FilterParameters = FilterParameters.Where(f => f.EntityName == synchroniser.EntityName).ToList();
                        // The synchroniser gets the same filter list that goes to the server.
                        synchroniser.FilterParameters = syncTableRequest.FilterParameters;

                        // Get the syncstat record so we know where we are up to
                        SyncStat syncStat = syncStatProvider.GetSyncStat(synchroniser.SyncStatName);
                        // With no stat yet, LastId and LastModified keep their defaults.
                        if (syncStat != null)
                        {
                            syncTableRequest.LastId = syncStat.ServerLastId;
                            syncTableRequest.LastModified = syncStat.ServerLastModified;
                        }

                        syncTableRequests.Add(syncTableRequest);
                        i ++;
                    }
                    else
                    {
                        synchronisersToProcess.RemoveAt(i);
                    }
                    Thread.Sleep(50);
                } // for

                syncDownloadRequest.SyncTableRequests = syncTableRequests;

                // Get the changes
                SyncDownloadResponse syncDownloadResponse = this.SyncServiceProxy.DownloadChanges(syncDownloadRequest);
                int batchCountTotal = 0;

                // Apply the changes
                foreach (SyncTable serverChangesTable in syncDownloadResponse.ServerChanges)
                {
                    ConnectionHelper.DoAPauseInUsingTheConnectionThreadAsRequired();
                    // The dictionary indexer throws if the server returns an entity name that is
                    // not registered.
                    IClientTableSynchroniser synchroniser = Synchronisers[serverChangesTable.EntityName];
                    int batchCount = (serverChangesTable.Records != null) ? serverChangesTable.Records.Count : 0;

                    if (batchCount > 0)
                    {
                        this.DataDownloaded = true;
                        
                        // Save new sync stat data
                        synchroniser.ApplyChanges(serverChangesTable);
                        // The stat is written only after ApplyChanges returns. If ApplyChanges
                        // throws, the stat does not advance and the next run asks for the same
                        // records again.
                        SyncStat syncStat = syncStatProvider.GetSyncStat(synchroniser.SyncStatName);
                        if (syncStat == null)
                            syncStat = new SyncStat(synchroniser.SyncStatName, null, 0);

                        // The stat takes the last record's server id and modified time, so the
                        // next request starts after it.
                        SyncRecord lastRecord = serverChangesTable.Records[serverChangesTable.Records.Count-1];
                        syncStat.ServerLastModified = lastRecord.LastModified;
                        syncStat.ServerLastId = lastRecord.ServerId;
                        syncStatProvider.UpdateSyncStat(syncStat);
                    }
                    else
                    {
                        // No records apply found for this table, no need to proceed on it next time
                        synchronisersToProcess.Remove(synchroniser);
                    }
                    batchCountTotal += batchCount;

                    // Send progress event
                    ReportProgress(serverChangesTable.EntityName, 0, batchCount, false);
                    Thread.Sleep(50);
                }

                // if all the batch requests were at max, do the whole thing again
                recordsFound = batchCountTotal >= DownloadBatchSize;
                Thread.Sleep(50);
            } // As long as we receive something this loop will continue, there will be more data to grab in the next chunk
        }

        /// <summary>
        /// Returns how many of the records the server accepted.
        /// </summary>
        private int UploadChangesBatch(List<SyncTable> clientChanges)
        {
            int recordsAccepted = 0;
            SyncUploadRequest syncUploadRequest = new SyncUploadRequest();
            syncUploadRequest.ClientChanges = clientChanges;
            // Only results marked Success call ChangeSent and count as accepted; failed records
            // are left unchanged.
            SyncUploadResponse syncUploadResponse = this.SyncServiceProxy.UploadChanges(syncUploadRequest);
            
            // Handle result
            foreach (SyncTableChangeResult tableChangeResult in syncUploadResponse.TableChangeResults)
            {
                ConnectionHelper.DoAPauseInUsingTheConnectionThreadAsRequired();
                if (tableChangeResult.RecordChangeResults.Count > 0)
                {
                    // Throws if the server names an entity that is not registered.
                    IClientTableSynchroniser synchroniser = Synchronisers[tableChangeResult.EntityName];
                    foreach (SyncRecordChangeResult recordChangeResult in tableChangeResult.RecordChangeResults)
                    {
                        ConnectionHelper.DoAPauseInUsingTheConnectionThreadAsRequired();
                        if (recordChangeResult.Success)
                        {
                            synchroniser.ChangeSent(recordChangeResult);
                            recordsAccepted++;
                        }
                    }
                }
                
                // Send progress event
                ReportProgress(tableChangeResult.EntityName, tableChangeResult.RecordChangeResults.Count, 0, false);
                Thread.Sleep(50);
            }
            return recordsAccepted;
        }

        /// <summary>
        /// Batch figures are overwritten and totals are added. Downloads of 40 and then 60 for one
        /// table leave DownloadedInBatch at 60 and DownloadedTotal at 100. The same object is
        /// reused, so an event handler that keeps it sees later changes.
        /// </summary>
        private void ReportProgress(string tableName, int uploadedInBatch, int downloadedInBatch, bool complete)
        {
            bool foundProgress = syncProgressDictionary.TryGetValue(tableName, out SyncProgress syncProgress);
            if (!foundProgress)
            {
                syncProgress = new SyncProgress() { TableName = tableName };
            }
            syncProgress.UploadedInBatch = uploadedInBatch;
            syncProgress.UploadedTotal += uploadedInBatch;
            syncProgress.DownloadedInBatch = downloadedInBatch;
            syncProgress.DownloadedTotal += downloadedInBatch;
            syncProgress.Complete = complete;
            
            syncProgressDictionary[tableName] = syncProgress;

            // Send the progress event
            if (SyncUpdate != null)
                SyncUpdate(this, new SyncUpdateEventArgs() { SyncProgress = syncProgress });

        }

        /// <summary>
        /// Swallows handler exceptions so that reporting cannot throw out of the catch blocks that
        /// call it.
        /// </summary>
        private void ReportException(Exception ex)
        {
            try
            {
                if (SyncUpdate != null)
                    SyncUpdate(this, new SyncUpdateEventArgs() { Exception = ex });
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// A BeforeSynchronisation handler sets Cancel to skip the upload and download.
    /// </summary>
    public class BeforeSynchronisationEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class SyncUpdateEventArgs : System.EventArgs
    {
        public SyncProgress SyncProgress;
        public Exception Exception;
    }

    /// <summary>
    /// The InBatch fields hold the latest call's figures, and the Total fields add up all calls for
    /// the table.
    /// </summary>
    public class SyncProgress
    {
        public string TableName;
        public int UploadedInBatch;
        public int UploadedTotal;
        public int DownloadedInBatch;
        public int DownloadedTotal;
        public bool Complete;
    }
}
