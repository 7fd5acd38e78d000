/*
 * Stores each entity's download position, meaning the last row's LastModified and server id, in a
 * SyncStat table on the connection it is given. The constructor creates the table, so GetSyncStat
 * and UpdateSyncStat can be called right after construction. GetSyncStat reads one row by Name and
 * UpdateSyncStat writes one row by Name.
 */
using System;
using System.Data.SQLite;
using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Synchronisation.Client
{
    public interface ISyncStatProvider
    {
        /// <summary>
        /// Null when nothing has been downloaded for the name yet.
        /// </summary>
        SyncStat GetSyncStat(string name);
        void UpdateSyncStat(SyncStat syncStat);
    }

    /// <summary>
    /// Keeps the sync stats in their own SyncStat table, created when missing.
    /// </summary>
    public class SQLiteSyncStatProvider : ISyncStatProvider
    {
        private SQLiteConnection connection;

        public SQLiteSyncStatProvider(SQLiteConnection connection)
        {
            this.connection = connection;
            // Name is the primary key, so there is at most one row per entity name;
            // ServerLastModified is stored as text and parsed back on read.
            SQLiteDatabaseHelper.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS [SyncStat] ([Name] text PRIMARY KEY, [ServerLastModified] text, [ServerLastId] integer)", connection);
        }

        public SyncStat GetSyncStat(string name)
        {
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT [ServerLastModified], [ServerLastId] FROM [SyncStat] WHERE [Name] = @Name", connection))
            {
                cmd.Parameters.AddWithValue("@Name", name);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return null;
                    }
                    // Column 0 comes back as text and is parsed by ParseHelper.ParseDateTime;
                    // column 1 is converted to long for ServerLastId.
                    return new SyncStat(name, ParseHelper.ParseDateTime(reader[0].ToString()), Convert.ToInt64(reader[1]));
                }
            }
        }

        public void UpdateSyncStat(SyncStat syncStat)
        {
            // INSERT OR REPLACE relies on the Name primary key: updating a name that already has a
            // row replaces that row instead of adding a second one.
            using (SQLiteCommand cmd = new SQLiteCommand("INSERT OR REPLACE INTO [SyncStat] ([Name], [ServerLastModified], [ServerLastId]) VALUES (@Name, @ServerLastModified, @ServerLastId)", connection))
            {
                cmd.Parameters.AddWithValue("@Name", syncStat.Name);
                cmd.Parameters.AddWithValue("@ServerLastModified", SQLiteDatabaseHelper.FormatDateTime(syncStat.ServerLastModified));
                cmd.Parameters.AddWithValue("@ServerLastId", syncStat.ServerLastId);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
