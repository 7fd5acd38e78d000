/*
 * Download-only synchroniser for the MobileUser table. CommonSynchronisers hands out an instance
 * bound to a SQLite connection. SyncManager reads its entity name and ColumnsToDownload to build
 * requests, and passes each returned batch to ApplyChanges. ApplyChanges inserts or updates one
 * row per record, keyed by Id. The upload side offers nothing.
 */
using System.Collections.Generic;
using PelmeDor.Synchronisation;
using PelmeDor.Synchronisation.Client;
using System.Data.SQLite;
using Oxbow.Tools;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Mobile.Common.Synchronisation
{
    public class CommonSynchronisers
    {
        public static IClientTableSynchroniser GetMobileUserSynchroniser(SQLiteConnection con)
        {
            return new MobileUserClientTableSynchroniser(con);
        }
    }
}

namespace PelmeDor.Mobile.Common
{
    public class MobileUserClientTableSynchroniser : IClientTableSynchroniser
    {
        private SQLiteConnection con;
        /// <summary>
        /// Serves as both the SyncManager dictionary key and the sync-stat name.
        /// </summary>
        private string entityName = "Membership.MobileUser";
        private string tableName = "MobileUser";

        public string EntityName
        {
            get { return entityName; }
        }

        public string SyncStatName
        {
            get { return entityName; }
        }

        /// <summary>
        /// SyncManager sets this each download round to the filters it sent for this entity.
        /// </summary>
        public List<FilterParameter> FilterParameters { private get; set; }
        /// <summary>
        /// Columns are returned in the order specified here.  First column should specify primary key.  This should map properly to the server
        /// table definition
        /// </summary>
        public string[] ColumnsToDownload
        {
            // The order fixes the value positions ApplyChanges reads: Values[0] is the Id and
            // Values[3] the salt, so reordering here breaks the mapping.
            get { return new string[] { "UserId", "Username", "PasswordHash", "PasswordSalt" }; }
        }

        public MobileUserClientTableSynchroniser(SQLiteConnection con)
        {
            this.con = con;
        }
        
        /// <summary>
        /// A null result makes SyncManager.Upload drop this synchroniser at once.
        /// </summary>
        public SyncTable GetChanges(int maxResults)
        {
            // Returns null, as this is a download-only data type
            return null;
        }

        public void ChangeSent(SyncRecordChangeResult recordChangeResult)
        {
        }

        public SyncTableChangeResult ApplyChanges(SyncTable changesTable)
        {
            SyncTableChangeResult result = new SyncTableChangeResult();
            // The result carries only the entity name, and SyncManager.Download does not use it.
            result.EntityName = entityName;

            foreach (SyncRecord record in changesTable.Records)
            {
                string id = record.Values[0].ToString();
                // The lookup chooses the statement for each record. If Id "7" is already stored,
                // it is updated; otherwise it is inserted.
                bool exists = SQLiteDatabaseHelper.RecordExists(tableName, "Id", id, con);
                using (SQLiteCommand cmd = new SQLiteCommand(con))
                {
                    if (exists)
                    {
                        cmd.CommandText = string.Format("UPDATE [{0}] SET [Username] = @Username, PasswordHash = @PasswordHash, PasswordSalt = @PasswordSalt WHERE Id = @Id", tableName);
                    }
                    else
                    {
                        cmd.CommandText = string.Format("INSERT INTO [{0}] (Id, [Username], PasswordHash, PasswordSalt) VALUES (@Id, @Username, @PasswordHash, @PasswordSalt)", tableName);
                    }
                    cmd.Parameters.AddWithValue("@Id", id);
                    cmd.Parameters.AddWithValue("@Username", record.Values[1]);
                    cmd.Parameters.AddWithValue("@PasswordHash", record.Values[2]);
                    cmd.Parameters.AddWithValue("@PasswordSalt", record.Values[3]);
                    cmd.ExecuteNonQuery();
                }
            }
                
            return result;
        }
    }
}
