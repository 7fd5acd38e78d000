// Stand-in for the program's sync web service (SyncService.asmx): its data. Each entity is the
// table named by the part after the entity name's last dot (ZalroniaWasteAnalyser.Ticket ->
// Ticket), with an Id and a LastModified column ('yyyy-MM-dd HH:mm:ss', whole seconds).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

namespace PelmeDor.Synchronisation.Server
{
    class SyncDatabase
    {
        const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private SQLiteConnection connection;

        /// <summary>
        /// Opens the database file, creating it from the seed SQL when it holds no tables yet.
        /// </summary>
        public SyncDatabase(string fileName, string seedFile)
        {
            connection = new SQLiteConnection("Data Source=" + fileName);
            connection.Open();

            if (Convert.ToInt64(ExecuteScalar("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'")) == 0)
            {
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand(File.ReadAllText(seedFile), connection, transaction))
                {
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
                Console.WriteLine("Created " + fileName + " from " + seedFile);
            }
        }

        public string GetClientVersion()
        {
            return Convert.ToString(ExecuteScalar("SELECT [Version] FROM [ClientVersion] LIMIT 1"));
        }

        /// <summary>
        /// Stores the uploads, then reads the downloads, in one transaction.
        /// </summary>
        public SyncResponse ProcessRequest(SyncRequest request)
        {
            SyncResponse response = new SyncResponse();
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                if (request.UploadRequest != null)
                {
                    response.UploadResponse = Upload(request.UploadRequest);
                }
                if (request.DownloadRequest != null)
                {
                    response.DownloadResponse = Download(request.DownloadRequest);
                }
                transaction.Commit();
            }
            return response;
        }

        private SyncUploadResponse Upload(SyncUploadRequest request)
        {
            SyncUploadResponse response = new SyncUploadResponse();
            response.TableChangeResults = new List<SyncTableChangeResult>();
            string now = DateTime.Now.ToString(DateTimeFormat, CultureInfo.InvariantCulture);

            foreach (SyncTable table in request.ClientChanges ?? new List<SyncTable>())
            {
                string tableName = GetTableName(table.EntityName);
                string[] columns = GetColumns(tableName, table.ColumnNames, false);
                SyncTableChangeResult tableResult = new SyncTableChangeResult();
                tableResult.EntityName = table.EntityName;

                foreach (SyncRecord record in table.Records ?? new List<SyncRecord>())
                {
                    if (record.Values == null || record.Values.Length != columns.Length)
                    {
                        throw new Exception(string.Format("A {0} record has {1} values for {2} columns.",
                            table.EntityName, record.Values == null ? 0 : record.Values.Length, columns.Length));
                    }

                    bool exists = record.ServerId > 0 && Convert.ToInt64(ExecuteScalar(
                        string.Format("SELECT COUNT(*) FROM [{0}] WHERE [Id] = @Id", tableName), "@Id", record.ServerId)) > 0;

                    using (SQLiteCommand cmd = new SQLiteCommand(connection))
                    {
                        List<string> names = new List<string>();
                        List<string> parameters = new List<string>();
                        for (int i = 0; i < columns.Length; i++)
                        {
                            names.Add("[" + columns[i] + "]");
                            parameters.Add("@p" + i);
                            cmd.Parameters.AddWithValue("@p" + i, ToDatabaseValue(record.Values[i]));
                        }
                        names.Add("[LastModified]");
                        parameters.Add("@LastModified");
                        cmd.Parameters.AddWithValue("@LastModified", now);

                        if (exists)
                        {
                            List<string> assignments = new List<string>();
                            for (int i = 0; i < names.Count; i++)
                            {
                                assignments.Add(names[i] + " = " + parameters[i]);
                            }
                            cmd.CommandText = string.Format("UPDATE [{0}] SET {1} WHERE [Id] = @Id", tableName, string.Join(", ", assignments));
                            cmd.Parameters.AddWithValue("@Id", record.ServerId);
                        }
                        else
                        {
                            cmd.CommandText = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})",
                                tableName, string.Join(", ", names), string.Join(", ", parameters));
                        }
                        cmd.ExecuteNonQuery();

                        SyncRecordChangeResult result = new SyncRecordChangeResult();
                        result.ClientId = record.ClientId;
                        result.ServerId = exists ? record.ServerId : connection.LastInsertRowId;
                        result.Success = true;
                        tableResult.RecordChangeResults.Add(result);
                    }
                }

                Console.WriteLine("Upload {0}: {1} record(s)", table.EntityName, tableResult.RecordChangeResults.Count);
                response.TableChangeResults.Add(tableResult);
            }
            return response;
        }

        private SyncDownloadResponse Download(SyncDownloadRequest request)
        {
            SyncDownloadResponse response = new SyncDownloadResponse();
            response.ServerChanges = new List<SyncTable>();

            foreach (SyncTableRequest tableRequest in request.SyncTableRequests ?? new List<SyncTableRequest>())
            {
                string tableName = GetTableName(tableRequest.EntityName);
                string[] columns = GetColumns(tableName, tableRequest.ColumnNames, true);

                SyncTable table = new SyncTable();
                table.EntityName = tableRequest.EntityName;
                table.ColumnNames = tableRequest.ColumnNames ?? new string[0];
                table.Records = new List<SyncRecord>();

                List<string> names = new List<string> { "[Id]", "[LastModified]" };
                foreach (string column in columns)
                {
                    names.Add("[" + column + "]");
                }

                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    // Rows after the client's (LastModified, LastId), oldest first; all rows when
                    // the client has none yet.
                    cmd.CommandText = string.Format(
                        "SELECT {1} FROM [{0}] WHERE @LastModified IS NULL OR [LastModified] > @LastModified OR ([LastModified] = @LastModified AND [Id] > @LastId) ORDER BY [LastModified], [Id] LIMIT @BatchSize",
                        tableName, string.Join(", ", names));
                    cmd.Parameters.AddWithValue("@LastModified", tableRequest.LastModified.HasValue
                        ? (object)tableRequest.LastModified.Value.ToString(DateTimeFormat, CultureInfo.InvariantCulture) : DBNull.Value);
                    cmd.Parameters.AddWithValue("@LastId", tableRequest.LastId);
                    cmd.Parameters.AddWithValue("@BatchSize", request.BatchSize > 0 ? request.BatchSize : -1);

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            SyncRecord record = new SyncRecord();
                            record.ServerId = Convert.ToInt64(reader.GetValue(0));
                            record.LastModified = ParseDateTime(reader.GetValue(1));
                            record.Values = new object[columns.Length];
                            for (int i = 0; i < columns.Length; i++)
                            {
                                record.Values[i] = ToMessageValue(reader.GetValue(i + 2));
                            }
                            table.Records.Add(record);
                        }
                    }
                }

                Console.WriteLine("Download {0}: {1} record(s)", table.EntityName, table.Records.Count);
                response.ServerChanges.Add(table);
            }
            return response;
        }

        /// <summary>
        /// The table for an entity name: the part after the last dot, which must be a table.
        /// </summary>
        private string GetTableName(string entityName)
        {
            string name = (entityName ?? "").Substring((entityName ?? "").LastIndexOf('.') + 1);
            object table = ExecuteScalar("SELECT [name] FROM sqlite_master WHERE type = 'table' AND [name] = @Name COLLATE NOCASE", "@Name", name);
            if (table == null || name == "ClientVersion" || name.StartsWith("sqlite_"))
            {
                throw new Exception("Unknown entity: " + entityName);
            }
            return (string)table;
        }

        /// <summary>
        /// The table's real names for the columns asked for; any other name is refused, and so
        /// are Id and LastModified for uploads, which the server sets.
        /// </summary>
        private string[] GetColumns(string tableName, string[] columnNames, bool forDownload)
        {
            Dictionary<string, string> tableColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("PRAGMA table_info([{0}])", tableName), connection))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = Convert.ToString(reader["name"]);
                    tableColumns[name] = name;
                }
            }
            if (!forDownload)
            {
                tableColumns.Remove("Id");
                tableColumns.Remove("LastModified");
            }

            List<string> columns = new List<string>();
            foreach (string columnName in columnNames ?? new string[0])
            {
                string column;
                if (columnName == null || !tableColumns.TryGetValue(columnName, out column))
                {
                    throw new Exception(string.Format("Table {0} has no column {1} to {2}.", tableName, columnName, forDownload ? "download" : "upload"));
                }
                columns.Add(column);
            }
            return columns.ToArray();
        }

        /// <summary>
        /// A value as the message carries it: null, long, double, string or byte[].
        /// </summary>
        private static object ToMessageValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            if (value is string || value is byte[] || value is long || value is double)
                return value;
            if (value is int || value is short || value is byte || value is bool)
                return Convert.ToInt64(value);
            if (value is float || value is decimal)
                return Convert.ToDouble(value);
            if (value is DateTime)
                return ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object ToDatabaseValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is DateTime)
                return ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? 1L : 0L;
            return value;
        }

        private static DateTime? ParseDateTime(object value)
        {
            DateTime result;
            if (value is DateTime)
                return (DateTime)value;
            if (value == null || value == DBNull.Value)
                return null;
            if (DateTime.TryParseExact(Convert.ToString(value), DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            return DateTime.Parse(Convert.ToString(value), CultureInfo.InvariantCulture);
        }

        private object ExecuteScalar(string sql, string parameterName = null, object parameterValue = null)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
            {
                if (parameterName != null)
                {
                    cmd.Parameters.AddWithValue(parameterName, parameterValue);
                }
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }
    }
}
