using System;
using System.Collections.Generic;

namespace PelmeDor.Synchronisation
{
    // The messages between SyncManager and the sync service. SyncServiceProxy sends them as
    // gzip-compressed XmlSerializer XML, so each is a plain class with public members.

    public enum SyncDirection
    {
        BiDirectional,
        Upload,
        Download,
        ClientToServer = Upload,
        ServerToClient = Download
    }

    /// <summary>
    /// A key and value the server uses to choose the rows of one entity.
    /// </summary>
    public class FilterParameter
    {
        public string EntityName { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One row. Values follow the table's ColumnNames and carry null for an empty column. A row
    /// made on the client has its negative local id as ClientId and no ServerId yet.
    /// </summary>
    public class SyncRecord
    {
        public long ClientId { get; set; }
        public long ServerId { get; set; }
        public object[] Values { get; set; }
        public DateTime? LastModified { get; set; }
    }

    public class SyncTable
    {
        public string EntityName { get; set; }
        public string[] ColumnNames { get; set; }
        public List<SyncRecord> Records { get; set; }
    }

    public class SyncRecordChangeResult
    {
        public long ClientId { get; set; }
        public long ServerId { get; set; }
        public bool Success { get; set; }
    }

    public class SyncTableChangeResult
    {
        public string EntityName { get; set; }
        public List<SyncRecordChangeResult> RecordChangeResults { get; set; }

        public SyncTableChangeResult()
        {
            RecordChangeResults = new List<SyncRecordChangeResult>();
        }
    }

    /// <summary>
    /// Asks for one entity's rows changed after (LastModified, LastId), with the columns named.
    /// </summary>
    public class SyncTableRequest
    {
        public string EntityName { get; set; }
        public string[] ColumnNames { get; set; }
        public List<FilterParameter> FilterParameters { get; set; }
        public long LastId { get; set; }
        public DateTime? LastModified { get; set; }
    }

    public class SyncDownloadRequest
    {
        public int BatchSize { get; set; }
        public List<SyncTableRequest> SyncTableRequests { get; set; }
    }

    public class SyncDownloadResponse
    {
        public List<SyncTable> ServerChanges { get; set; }
    }

    public class SyncUploadRequest
    {
        public List<SyncTable> ClientChanges { get; set; }
    }

    public class SyncUploadResponse
    {
        public List<SyncTableChangeResult> TableChangeResults { get; set; }
    }

    public class SyncRequest
    {
        public string DeviceIdentifier { get; set; }
        public SyncUploadRequest UploadRequest { get; set; }
        public SyncDownloadRequest DownloadRequest { get; set; }
    }

    public class SyncResponse
    {
        public SyncUploadResponse UploadResponse { get; set; }
        public SyncDownloadResponse DownloadResponse { get; set; }
    }

    /// <summary>
    /// How far one entity has been downloaded: the last row's LastModified and server id.
    /// </summary>
    public class SyncStat
    {
        public string Name { get; set; }
        public DateTime? ServerLastModified { get; set; }
        public long ServerLastId { get; set; }

        public SyncStat(string name, DateTime? serverLastModified, long serverLastId)
        {
            Name = name;
            ServerLastModified = serverLastModified;
            ServerLastId = serverLastId;
        }
    }
}
