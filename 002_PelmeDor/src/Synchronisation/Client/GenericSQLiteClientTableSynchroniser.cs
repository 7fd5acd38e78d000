/*
 * Client-side synchronisation for one SQLite table over the connection passed in. GetChanges reads
 * up to a given number of dirty rows for upload. ChangeSent handles each server result by
 * rewriting the client id to the server id in this table and in every listed foreign key column,
 * then clearing the dirty flag. ApplyChanges writes downloaded rows as updates or inserts. The
 * upload and download column lists are computed once in the constructor. DirtiedAgainUpdateNeeded
 * turns on extra handling of a DirtiedAgain column: it is reset when changes are read, and a row
 * whose DirtiedAgain is 1 when its result arrives keeps its dirty flag.
 */
namespace PelmeDor.Synchronisation.Client
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using PelmeDor.Synchronisation.Common;

    public class GenericSQLiteClientTableSynchroniser
        : IClientTableSynchroniser
    {
        protected string entityName;
        protected string tableName;
        protected string idColumnName;
        protected string dirtyColumnName;
        /// <summary>
        /// These default to empty lists, so a null columns argument leaves GetChanges returning no
        /// records without running a query.
        /// </summary>
        protected List<SyncColumnInfo> columns = new List<SyncColumnInfo>();
        protected string[] columnsForUpload = new string[] { };
        protected string[] columnsForDownload = new string[] { };
        public string[] ColumnsToDownload { get { return columnsForDownload; } }
        protected SQLiteConnection connection;
        protected List<FieldInfo> foreignKeys = new List<FieldInfo>();
        /// <summary>
        /// Off by default; when on, the table must have a DirtiedAgain column, because the SQL here
        /// names it directly.
        /// </summary>
        private bool _DirtiedAgainUpdateNeeded = false;

        public GenericSQLiteClientTableSynchroniser( string entityName, string tableName, string idColumnName, string dirtyColumnName, List<SyncColumnInfo> columns, List<FieldInfo> foreignKeys, SQLiteConnection connection )
        {
            this.entityName = entityName;
            this.tableName = tableName;
            this.idColumnName = idColumnName;
            this.dirtyColumnName = dirtyColumnName;
            this.connection = connection;

            if (columns != null)
            {
                this.columns = columns;
                this.columnsForUpload = SyncColumnInfo.GetColumnNamesForUpload(columns.ToArray());
                this.columnsForDownload = SyncColumnInfo.GetColumnNamesForDownload(columns.ToArray());
            }
            if (foreignKeys != null)
            {
                this.foreignKeys = foreignKeys;
            }
        }

        // IClientTableSynchroniser Members

        #region IClientTableSynchroniser Members

        public string EntityName { get { return entityName; } }
        /// <summary>
        /// Returns the same value as EntityName.
        /// </summary>
        public string SyncStatName { get { return entityName; } }

        public virtual SyncTable GetChanges( int maxResults)
        {
            SyncTable changesTable = new SyncTable();
            changesTable.EntityName = EntityName;
            changesTable.ColumnNames = columnsForUpload;
            
            // Set before the column check so that a table with no upload columns still returns an
            // empty, non-null list.
            changesTable.Records = new List<SyncRecord>();
            if (columnsForUpload.Length > 0)
            {
                SQLiteCommand cmd = new SQLiteCommand(connection);
                cmd.CommandText = SQLiteCommandHelper.GetSelectStatement(tableName, idColumnName, dirtyColumnName, columnsForUpload, maxResults);
                DataTable dt = new DataTable();
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
                changesTable.Records = ClientSynchronisationHelper.CreateSyncRecordsFromDataTable(dt, idColumnName, columnsForUpload);
                if (DirtiedAgainUpdateNeeded)
                {
                    // Resets DirtiedAgain on the rows just read, so that a later value of 1
                    // reflects a change made after this read.
                    UnsetDirtiedAgainBeforeUpload(changesTable);
                }
            }
            return changesTable;
        }

        private void UnsetDirtiedAgainBeforeUpload(SyncTable ChangesTable)
        {
            UnsetDirtiedAgainBeforeUpload(ChangesTable, idColumnName, tableName, connection);        
        }

        /// <summary>
        /// Takes the table, id column and connection as arguments instead of instance fields. Each
        /// record is matched by ClientId when it is non-zero, otherwise by ServerId. For example,
        /// ClientId 0 with ServerId 57 runs WHERE id = 57. One command is reused, with its
        /// parameters cleared for each record, and no transaction is opened here.
        /// </summary>
        public static void UnsetDirtiedAgainBeforeUpload(SyncTable ChangesTable, string IdColumnName, string TableName, SQLiteConnection Connection)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(Connection))
            {
                foreach (SyncRecord r in ChangesTable.Records)
                {
                    if (r.ClientId != 0)
                    {
                        cmd.CommandText = string.Format("UPDATE [{0}] SET DirtiedAgain = 0 WHERE [{1}] = @Id", TableName, IdColumnName);
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Id", r.ClientId);
                    }
                    else
                    {
                        cmd.CommandText = string.Format("UPDATE [{0}] SET DirtiedAgain = 0 WHERE [{1}] = @Id", TableName, IdColumnName);
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Id", r.ServerId);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        
        }

        public virtual void ChangeSent(SyncRecordChangeResult recordChangeResult)
        {
            List<FieldInfo> idFields = new List<FieldInfo>();
            // The table's own id comes first, then the foreign keys, so every column holding the
            // old client id is switched to the server id.
            idFields.Add(new FieldInfo(tableName, idColumnName));
            idFields.AddRange(foreignKeys);

            // Set the new serverId for all records pointing to this record
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                foreach (FieldInfo fi in idFields)
                {
                    SQLiteCommand cmd = new SQLiteCommand(connection);
                    cmd.CommandText = string.Format(
                        "UPDATE [{0}] SET [{1}] = @ServerId WHERE [{1}] = @ClientId", 
                        fi.TableName, 
                        fi.FieldName 
                        );
                    cmd.Parameters.AddWithValue("@ClientId", recordChangeResult.ClientId);
                    cmd.Parameters.AddWithValue("@ServerId", recordChangeResult.ServerId);
                    cmd.ExecuteNonQuery();
                }

                // Unset dirty flag
                bool removeDirtyFlag = true;

                if (DirtiedAgainUpdateNeeded)
                {
                    try
                    { 
                        SQLiteCommand cmd = new SQLiteCommand(connection);
                         cmd.CommandText = string.Format(
                        "SELECT DirtiedAgain FROM [{0}] WHERE [{1}] = @ServerId ",
                        tableName,
                        idColumnName
                        );
                        // Matches on ServerId because the row's id was already rewritten above,
                        // inside the same transaction.
                        cmd.Parameters.AddWithValue("@ServerId", recordChangeResult.ServerId);
                        object res = cmd.ExecuteScalar();
                        if ((res != null) && (res != System.DBNull.Value))
                        {
                            if (Convert.ToInt64(res) == 1)
                                removeDirtyFlag = false;
                        }


                    }
                    catch
                    {
                        // If the lookup fails, the row stays marked dirty.
                        removeDirtyFlag = false;
                    }

                }

                if (removeDirtyFlag)
                    ClientSynchronisationHelper.RemoveDirtyFlag(tableName, idColumnName, dirtyColumnName, recordChangeResult.ServerId, connection);

                transaction.Commit();
            }
        }

        /// <summary>
        /// The statements are built once from the incoming ColumnNames. Values[i] binds to the
        /// parameter "@" + ColumnNames[i]. Records with ServerId 0 or below are always inserted.
        /// Every processed record adds a success result, and an exception aborts the whole batch
        /// before Commit.
        /// </summary>
        public virtual SyncTableChangeResult ApplyChanges(SyncTable changesTable)        
        {        
            SyncTableChangeResult applyChangesResult = new SyncTableChangeResult();

            string insertStatement = SQLiteCommandHelper.GetInsertStatement(tableName, changesTable.ColumnNames, idColumnName);
            string updateStatement = SQLiteCommandHelper.GetUpdateStatement(tableName, changesTable.ColumnNames, idColumnName);
            
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                foreach (SyncRecord record in changesTable.Records)
                {                   
                        bool recordExists = record.ServerId > 0 && ClientSynchronisationHelper.RecordExists(tableName, idColumnName, record.ServerId, connection);
                        SQLiteCommand cmd = new SQLiteCommand(connection);
                        cmd.CommandText = recordExists ? updateStatement : insertStatement;
                        cmd.Parameters.AddWithValue("@" + idColumnName, record.ServerId);
                        
                        for (int colIndex = 0; colIndex < changesTable.ColumnNames.Length; colIndex++)
                        {                         
                                cmd.Parameters.AddWithValue("@" + changesTable.ColumnNames[colIndex], record.Values[colIndex]);                            
                        }
                      
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                        // Pauses 5 ms per row, so 1000 rows add about 5 seconds.
                        System.Threading.Thread.Sleep(5);

                        //Indicate that this particular record was successfully processed
                        SyncRecordChangeResult changeResult = new SyncRecordChangeResult();
                        changeResult.Success = true;
                        applyChangesResult.RecordChangeResults.Add(changeResult);    
                }
                transaction.Commit();
                
            }         
            return applyChangesResult;
        }
        public bool DirtiedAgainUpdateNeeded { get { return _DirtiedAgainUpdateNeeded; } set { _DirtiedAgainUpdateNeeded = value; } }
        /// <summary>
        /// Callers can set this, but only this class can read it.
        /// </summary>
        public List<FilterParameter> FilterParameters { private get; set; }

        #endregion

    }
}
