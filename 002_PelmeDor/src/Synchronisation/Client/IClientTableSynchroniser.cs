using System.Collections.Generic;

namespace PelmeDor.Synchronisation.Client
{
    /// <summary>
    /// One local table as SyncManager synchronises it.
    /// </summary>
    public interface IClientTableSynchroniser
    {
        string EntityName { get; }
        string SyncStatName { get; }
        string[] ColumnsToDownload { get; }
        List<FilterParameter> FilterParameters { set; }

        /// <summary>
        /// At most maxResults local changes to upload, or null when the table uploads nothing.
        /// </summary>
        SyncTable GetChanges(int maxResults);

        /// <summary>
        /// Called for each row the server accepted.
        /// </summary>
        void ChangeSent(SyncRecordChangeResult recordChangeResult);

        SyncTableChangeResult ApplyChanges(SyncTable changesTable);
    }

    public delegate void BeforeSynchronisationEventHandler(object sender, BeforeSynchronisationEventArgs e);
}
