/*
 * Builds the SQL text that selects dirty rows, inserts rows and updates rows, with table and
 * column names in square brackets and values as parameters named @ and the column's name. It also
 * turns selected rows into SyncRecords, clears one row's dirty flag and checks whether a row
 * exists. The insert and update statements expect the caller to bind the id column's parameter as
 * well as one for each column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Synchronisation.Common
{
    /// <summary>
    /// The statements GenericSQLiteClientTableSynchroniser runs. Each column's value is bound to a
    /// parameter named @ and the column's name.
    /// </summary>
    public class SQLiteCommandHelper
    {
        /// <summary>
        /// The id and the columns of at most maxResults rows whose dirty flag is set.
        /// </summary>
        public static string GetSelectStatement(string tableName, string idColumnName, string dirtyColumnName, string[] columnNames, int maxResults)
        {
            // Names are formatted into the text and only values are bound; for example table Bin,
            // id Id, dirty Dirty, columns {A, B} and 50 give SELECT [Id], [A], [B] FROM [Bin]
            // WHERE [Dirty] = 1 ORDER BY [Id] LIMIT 50.
            return string.Format("SELECT [{1}], {2} FROM [{0}] WHERE [{3}] = 1 ORDER BY [{1}] LIMIT {4}",
                tableName, idColumnName, JoinColumns(columnNames, "[{0}]"), dirtyColumnName, maxResults);
        }

        public static string GetInsertStatement(string tableName, string[] columnNames, string idColumnName)
        {
            // The id column comes first, so columns {A} with id Id on table T give INSERT INTO [T]
            // ([Id], [A]) VALUES (@Id, @A).
            return string.Format("INSERT INTO [{0}] ([{1}], {2}) VALUES (@{1}, {3})",
                tableName, idColumnName, JoinColumns(columnNames, "[{0}]"), JoinColumns(columnNames, "@{0}"));
        }

        public static string GetUpdateStatement(string tableName, string[] columnNames, string idColumnName)
        {
            // The id column is not among the SET columns; it only picks the row through its own
            // parameter.
            return string.Format("UPDATE [{0}] SET {2} WHERE [{1}] = @{1}",
                tableName, idColumnName, JoinColumns(columnNames, "[{0}] = @{0}"));
        }

        private static string JoinColumns(string[] columnNames, string format)
        {
            List<string> parts = new List<string>();
            foreach (string columnName in columnNames)
            {
                parts.Add(string.Format(format, columnName));
            }
            // Parts are joined with a comma and a space, and an empty array gives an empty string.
            return string.Join(", ", parts.ToArray());
        }
    }

    public class ClientSynchronisationHelper
    {
        /// <summary>
        /// A negative local id is a row made on the client and goes as its ClientId; a positive
        /// one is the server's id. Empty columns go as null.
        /// </summary>
        public static List<SyncRecord> CreateSyncRecordsFromDataTable(DataTable dataTable, string idColumnName, string[] columnNames)
        {
            List<SyncRecord> records = new List<SyncRecord>();
            foreach (DataRow row in dataTable.Rows)
            {
                long id = Convert.ToInt64(row[idColumnName]);
                SyncRecord record = new SyncRecord();
                // The id's sign chooses the field: -5 gives ClientId -5 and ServerId 0, 7 gives
                // ClientId 0 and ServerId 7, and 0 leaves both at 0.
                record.ClientId = id < 0 ? id : 0;
                record.ServerId = id > 0 ? id : 0;
                record.Values = new object[columnNames.Length];
                for (int i = 0; i < columnNames.Length; i++)
                {
                    object value = row[columnNames[i]];
                    // DBNull becomes null, so Values carry null for an empty column.
                    record.Values[i] = value == DBNull.Value ? null : value;
                }
                records.Add(record);
            }
            return records;
        }

        public static void RemoveDirtyFlag(string tableName, string idColumnName, string dirtyColumnName, long serverId, SQLiteConnection con)
        {
            // Only the row whose id column equals serverId is cleared; the id is bound as @Id.
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("UPDATE [{0}] SET [{2}] = 0 WHERE [{1}] = @Id", tableName, idColumnName, dirtyColumnName), con))
            {
                cmd.Parameters.AddWithValue("@Id", serverId);
                cmd.ExecuteNonQuery();
            }
        }

        public static bool RecordExists(string tableName, string idColumnName, long serverId, SQLiteConnection con)
        {
            return SQLiteDatabaseHelper.RecordExists(tableName, idColumnName, serverId, con);
        }
    }
}
