/*
 * Reads and writes single string values by key in the Setting table, on the connection that
 * SQLiteDatabaseHelper.GetConnection returns. Set tries an update first and inserts only when no
 * row changed, so Set never adds a second row for a key it already wrote.
 */
using System;
using System.Data.SQLite;

namespace PelmeDor.Mobile.Common.Database
{
    /// <summary>
    /// Key and value pairs in the Setting table of CommonDatabaseTables, on the shared connection.
    /// </summary>
    public static class DatabaseSettingsHelper
    {
        /// <summary>
        /// Null when the key has no row.
        /// </summary>
        public static string Get(string key)
        {
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT [Value] FROM Setting WHERE [Key] = @Key", SQLiteDatabaseHelper.GetConnection()))
            {
                cmd.Parameters.AddWithValue("@Key", key);
                object value = cmd.ExecuteScalar();
                // ExecuteScalar gives null for no row and DBNull for a NULL Value; both return
                // null, so a caller cannot tell a missing key from a NULL value.
                return value == null || value == DBNull.Value ? null : value.ToString();
            }
        }

        public static void Set(string key, string value)
        {
            SQLiteConnection con = SQLiteDatabaseHelper.GetConnection();
            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE Setting SET [Value] = @Value WHERE [Key] = @Key", con))
            {
                cmd.Parameters.AddWithValue("@Key", key);
                cmd.Parameters.AddWithValue("@Value", value);
                // ExecuteNonQuery returns the number of rows changed; 0 means the key has no row
                // yet, and the same command is reused for the insert with both parameters still
                // bound.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    cmd.CommandText = "INSERT INTO Setting ([Key], [Value]) VALUES (@Key, @Value)";
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
