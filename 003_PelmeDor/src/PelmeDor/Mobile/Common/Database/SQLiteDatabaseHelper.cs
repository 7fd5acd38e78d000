using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data.SQLite;
using System.Data;
using System.Globalization;
using Oxbow.Tools;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Device;

namespace PelmeDor.Mobile.Common.Database
{
	public class SQLiteDatabaseHelper
    {
		/// <summary>
		/// Must be set before GetConnection or the parameterless GetNewConnection is used, or they
		/// throw.
		/// </summary>
		public static DatabaseInfo DatabaseInfo;
		public static bool SynchronousDbConnection = false;
		public const string CMD_AskForConfirmation = "AskForConfirmation";
		private const string CMD_DELETE_DATABASE = "CMD_DELETE_DATABASE.txt";
		private const int RESET_DELAY_MILLISECONDS = 2000;
		private const int RESET_DELAY_PROGRESS_MILLISECONDS = 300;

		// Reset delay counter -- used to show progress of the ResetDelay
		private static int resetDelay = 0;
		
		private static SQLiteConnection connection = null;

		/// <summary>
        /// Checks whether the database exists.
        /// </summary>
        /// <returns>true if the database exists, false otherwise</returns>
        public static bool DatabaseExists(DatabaseInfo databaseInfo)
        {
			TextLogger.Log("SQLiteDatabaseHelper.DatabaseExists() called.");

			if (databaseInfo == null)
			{
				TextLogger.Log("No database schema object.");
				return false;
			}

            return File.Exists(databaseInfo.DatabaseFilename);
        }

        /// <summary>
        /// Creates a database with the specified schema information.
        /// If the database file already exists, does nothing.
        /// </summary>
        /// <returns>true if the database was successfully created, false otherwise</returns>
        public static bool CreateDatabase(DatabaseInfo databaseInfo, SQLiteConnection con)
        {
            TextLogger.Log("SQLiteDatabaseHelper.CreateDatabase() called.");

			if (databaseInfo == null)
			{
				TextLogger.Log("No database schema object.");
				return false;
			}

            bool databaseAlreadyExists = File.Exists(databaseInfo.DatabaseFilename);
            if (databaseAlreadyExists)
            {
                TextLogger.Log("Database file already exists.");
            }

            try
            {
                // con must not be null here; a null connection throws inside the try and the
                // method returns false.
                if (con.State != ConnectionState.Open)
                {
                    con.Open();
                }

				// Tables are created before views so view selects can refer to them; IF NOT EXISTS
				// makes rerunning on an existing file harmless.
				foreach (TableInfo tableInfo in databaseInfo.Tables)
                {
                    TextLogger.Log("Creating table '{0}'.", tableInfo.Name);
					
					CreateTable(tableInfo, con);
				}

                foreach (ViewInfo viewInfo in databaseInfo.Views)
                {
                    TextLogger.Log("Creating view '{0}'.", viewInfo.Name);
					
					CreateView(viewInfo.Name, viewInfo.SelectStatement, viewInfo.Temporary, con);
				}

                TextLogger.Log("Database schema updated successfully.");
                return true;
            }
            catch (Exception ex)
            {
				TextLogger.Log("Error creating or updating database.");
                TextLogger.Log(ex);
            }

            return false;
        }

        /// <summary>
        /// Deletes the database.
        /// </summary>
        /// <returns>true if the database was successfully deleted, false otherwise</returns>
        public static bool DeleteDatabase(string databaseFilename, SQLiteConnection con)
        {
            TextLogger.Log("SQLiteDatabaseHelper.DeleteDatabase() called.");

            bool databaseExists = File.Exists(databaseFilename);
            if (databaseExists)
            {
                try
                {
                    // con may be null, as at start-up; an open shared connection not passed in may
                    // keep the file locked and make the delete fail.
                    if (con != null)
                    {
                        con.Close();
                    }

					File.Delete(databaseFilename);
					
					TextLogger.Log("Database deleted.");
					return true;
                }
                catch (Exception ex)
                {
                    TextLogger.Log("Error deleting database.");
                    TextLogger.Log(ex);
                }
            }
            else
            {
                TextLogger.Log("Database file does not exist.");
            }
            return false;
        }

        private static void CreateTable(TableInfo tableInfo, SQLiteConnection con)
        {
            // Names are bracket-quoted here but pasted in unquoted for indexes, views and queries
            // below.
            string createCommand = string.Format("CREATE TABLE IF NOT EXISTS [{0}] (", tableInfo.Name);
			int colCount = tableInfo.Columns.Count;
			for (int colIdx = 0; colIdx < colCount; colIdx++)
			{
				ColumnInfo colInfo = tableInfo.Columns[colIdx];
				createCommand += string.Format("[{0}] {1}{2}{3}",
					colInfo.Name, colInfo.DataType, (colInfo.IsPrimaryKey ? " PRIMARY KEY" : ""), (colInfo.AutoIncrement ? " AUTOINCREMENT" : ""));
				if (colIdx < colCount - 1) createCommand += ", ";
			}
			createCommand += ")";

            ExecuteNonQuery(createCommand, con);

            foreach (IndexInfo indexInfo in tableInfo.Indexes)
            {
                // Index definitions take the owning table's name here, so callers need not set
                // TableName.
                indexInfo.TableName = tableInfo.Name;
                CreateIndex(indexInfo.TableName, indexInfo.Unique, indexInfo.KeyColumnNames.ToArray(), con);
            }
        }

        private static void CreateIndex(string tableName, bool unique, string[] keyColumnNames, SQLiteConnection con)
        {
            // Index name is IX_<table>_<cols joined by _>, e.g. IX_Trip_A_B for columns A and B;
            // with unique false this yields a double space, which SQLite accepts.
            string createCommand = string.Format("CREATE {0} INDEX IF NOT EXISTS IX_{1}_{2} ON {1} ({3})", (unique ? "UNIQUE" : ""), tableName, string.Join("_", keyColumnNames), string.Join(",", keyColumnNames));

            ExecuteNonQuery(createCommand, con);
        }

        private static void CreateView(string viewName, string selectStatement, bool temporary, SQLiteConnection con)
        {
			string createCommand = string.Format(
                "CREATE {0}VIEW IF NOT EXISTS {1} AS {2}",
				(temporary ? "TEMP " : ""),
                viewName,
                selectStatement
            );

            ExecuteNonQuery(createCommand, con);
        }

		public static void DropView(string viewName, SQLiteConnection con)
		{
			ExecuteNonQuery("DROP VIEW IF EXISTS " + viewName, con);
		}

        public static bool TableExists(string tableName, SQLiteConnection con)
        {
            // execute the query
            using (SQLiteCommand cmd = new SQLiteCommand(con))
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE name=@name";
                cmd.Parameters.AddWithValue("@name", tableName);
				using (SQLiteDataReader dataReader = cmd.ExecuteReader())
				{
					// Matches any schema object with that name, including views and indexes, not
					// just tables.
					return dataReader.Read();
				}
            }
        }

        public static bool RecordExists(string tableName, string idColumnName, object idValue, SQLiteConnection con)
        {
            bool exists = false;

            // execute the query
            using (SQLiteCommand cmd = new SQLiteCommand(con))
            {
                cmd.CommandText = string.Format("SELECT COUNT(*) FROM {1} WHERE {0} = @{0}", idColumnName, tableName);
                cmd.Parameters.AddWithValue("@" + idColumnName, idValue);
                using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                {
                    dataReader.Read();
					// True only when exactly one row has the id; zero or duplicates give false.
					if (dataReader[0] != DBNull.Value && ParseHelper.TryParseInt32(dataReader[0], 0) == 1)
                    {
                        exists = true;
                    }
                }
            }

            return exists;
        }

        public static bool ColumnNameExists(string tableName, string ColumnName, SQLiteConnection con)
        {
            bool exists = false;

            // execute the query
            using (SQLiteCommand cmd = new SQLiteCommand(con))
            {
                cmd.CommandText = string.Format("PRAGMA table_info({0})", tableName);
                using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read() && exists == false)
                    {
                        if (dataReader[1] != DBNull.Value && dataReader[1].ToString().ToLower().CompareTo(ColumnName.ToLower()) == 0)
                        {
                            exists = true;
                        }
                    }
                }
            }

            return exists;
        }

        public static string[] GetTableNames(SQLiteConnection con)
        {
            List<string> list = new List<string>();

            // execute the query
            using (SQLiteCommand cmd = new SQLiteCommand(con))
            {
                cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' ORDER BY [name] ASC";
                using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        string tableName = dataReader["name"].ToString();
                        list.Add(tableName);
                    }
                }
            }

            return list.ToArray();
        }

        public static string[] GetColumnNames(string tableName, SQLiteConnection con)
        {
            List<string> list = new List<string>();

            // execute the query
            using (SQLiteCommand cmd = new SQLiteCommand(con))
            {
                cmd.CommandText = string.Format("PRAGMA table_info({0})", tableName);
                using (SQLiteDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        string colName = dataReader[1].ToString();
                        list.Add(colName);
                    }
                }
            }

            return list.ToArray();
        }

		public static long GetNextClientId(string tableName, SQLiteConnection con)
		{
			return GetNextClientId(tableName, "ROWID", con);
		}

        public static long GetNextClientId(string tableName, string idColumnName, SQLiteConnection con)
        {
            long nextClientId = 0;

            // execute the query
            using (SQLiteCommand cmd = new SQLiteCommand(con))
            {
                // Client-side ids are negative and count down from the lowest existing id.
                cmd.CommandText = string.Format("SELECT MIN({0}) FROM {1}", idColumnName, tableName);
                object result = cmd.ExecuteScalar();
                if (result != DBNull.Value)
                {
                    nextClientId = Convert.ToInt64(result) - 1;
                }
            }

			// e.g. MIN = -5 gives -6; an empty table or MIN >= 1 gives -1.
			return (nextClientId < 0 ? nextClientId : -1);
        }

		public static object FormatDateTime(DateTime? dateTime)
		{
			if (!dateTime.HasValue) return DBNull.Value;

			return FormatDateTime(dateTime.Value);
		}

		public static object FormatDateTime(DateTime dateTime)
		{
			// Invariant text that SQLite date functions and string ordering handle, whatever the
			// device's culture; no fractional seconds are kept.
			return dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public static object GetInt32OrDBNull(int? value)
		{
			if (!value.HasValue) return DBNull.Value;

			return value.Value;
		}

		public static object GetInt64OrDBNull(long? value)
		{
			if (!value.HasValue) return DBNull.Value;

			return value.Value;
		}

		public static object GetDoubleOrDBNull(double? value)
		{
			if (!value.HasValue) return DBNull.Value;

			return value.Value;
		}

		public static int ExecuteNonQuery(string commandText, SQLiteConnection con)
		{
			using (SQLiteCommand cmd = new SQLiteCommand(commandText, con))
			{
				return cmd.ExecuteNonQuery();
			}
		}

        /// <summary>
        /// Uses the shared connection; any failure, including a missing DatabaseInfo, yields false.
        /// </summary>
        public static bool ExecuteNonQuery_NO_EXCEPTIONS_RAISED(string sql)
        {
            try
            {
                ExecuteNonQuery(sql, GetConnection());
                return true;
            }
            catch
            {
                return false;
            }
        }

		public static int ExecuteScalar(string commandText, SQLiteConnection con)
		{
			using (SQLiteCommand cmd = new SQLiteCommand(commandText, con))
			{
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

        public static int ExecuteScalar(SQLiteCommand cmd)
        {
            cmd.Connection = GetConnection();

            return Convert.ToInt32(cmd.ExecuteScalar());
        }

		public static DataTable ExecuteDataTable(string commandText, SQLiteConnection con)
		{
			DataTable dataTable = new DataTable();
			using (SQLiteDataAdapter da = new SQLiteDataAdapter(commandText, con))
			{
				da.Fill(dataTable);
			}
			return dataTable;
		}

		public static DataTable ExecuteDataTable(SQLiteCommand cmd)
		{
           cmd.Connection = GetConnection();

			DataTable dataTable = new DataTable();
			using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
			{
				da.Fill(dataTable);
			}
			return dataTable;
		}

		/// <summary>
		/// Gets the SQLiteConnection from the internal SQLiteDatabaseHelper variable
		/// </summary>
		/// <returns>A SQLiteConnection</returns>
		/// <remarks>
		/// Must not be disposed of, because database connection will remain open to connect to the shared local database when the program requires it.
		/// This is perfectly acceptable because as long as the program is alive it may need to talk to the shared database.
		/// 
		/// Additionally call the .CloseConnection() function to close and dispose resources of th current connection.
		/// </remarks>
		public static SQLiteConnection GetConnection()
		{
			// Lazily creates one shared connection that stays open until CloseConnection.
			if (connection == null)
				connection = GetNewConnection(DatabaseInfo.DatabaseFilename, false, SynchronousDbConnection);
			return connection;
		}

		/// <summary>
		/// Closes the Primary Database Connection.  If necesary will open a new connection to the shared database next time its required
		/// </summary>
		/// <remarks>
		///  It is useful sometimes if the database is no longer required.  
		/// </remarks>
		public static void CloseConnection()
		{
			if (connection != null)
			{
				connection.Close();
				connection = null;
			}
		}


		/// <summary>
		/// Creates a new connection to the sqlite database
		/// </summary>
		/// <returns>A connection object to the SQLite database</returns>
		/// <remarks>
		/// Must make sure the connection that is returned is disposed by the caller
		/// </remarks>
		public static SQLiteConnection GetNewConnection()
		{
			return GetNewConnection(DatabaseInfo.DatabaseFilename, false, SynchronousDbConnection);
		}

		public static SQLiteConnection GetNewConnection(string databaseFilename, bool compress, bool synchronous)
		{
			SQLiteConnection connection = new SQLiteConnection();
			// New=True creates the file if it is missing; Synchronous Off trades crash durability
			// for write speed.
			connection.ConnectionString = string.Format(@"Data Source={0};New=True;Compress={1};Synchronous={2}", databaseFilename, (compress ? "True" : "False"), (synchronous ? "On" : "Off"));
			connection.Open();
			return connection;
		}

		public static void DoVacuum_EssentialMaintenance()
		{
			try
			{
				TextLogger.Log("Start DoVacuum_EssentialMaintenance");
				SQLiteConnection VacuumConnection = SQLiteDatabaseHelper.GetConnection();

				using (SQLiteCommand command = VacuumConnection.CreateCommand())
				{
					command.CommandText = "VACUUM";
					// VACUUM cannot run inside an open transaction, so it fails if one is active on
					// the shared connection.
					command.ExecuteNonQuery();
				}
				// CloseConnection closes the shared connection; the later Dispose on the same
				// object is a second release of it.
				CloseConnection();
				VacuumConnection.Dispose();
				TextLogger.Log("End DoVacuum_EssentialMaintenance");
			}
			catch (Exception e)
			{
				TextLogger.Log(e, "DoVacuum_EssentialMaintenance Failed");
			}
		}

        /// <summary>
        /// A function to verify that the database is healthy.
        /// </summary>
        /// <param name="dbReport">The result rows of the integrity check, separated by '|'</param>
		public static bool VerifyDatabaseOk(out string dbReport)
        {
            string sep = "|";
			string curSep = "";
			dbReport = "";

			using (SQLiteCommand cmd = new SQLiteCommand(GetConnection()))
			{
				cmd.CommandText = "PRAGMA integrity_check;";
				using (SQLiteDataReader dataReader = cmd.ExecuteReader())
				{
					while (dataReader.Read())
					{
						// A healthy database returns the single row "ok"; any other report means
						// the check found damage.
						dbReport = string.Format("{0}{1}{2}", dbReport, curSep, dataReader[0] ?? "");
						curSep = sep;
					}
				}
			}
			return dbReport == "ok";
        }

		/// <summary>
		/// I found this to be a completely reliable way of deleting a database, Resetting and reloading from the server.
		/// I cannot say why this is, its very weird.
		/// Delete it manually with file explorer and all the databases go wacky.
		/// Use this gracious reload when called.
		/// </summary>
		/// <param name="AskForConfirmation">true to ask the user before the delete request is created (the device is reset afterwards)</param>
		public static void CreateDatabaseDeleteRequest(bool AskForConfirmation)
		{
			DialogResult UserResult;
			if (AskForConfirmation)
			{
				UserResult = MessageBox.Show(
					"Are you sure you want to delete the database (This will cause a RESET / restart)?",
					"Database Delete",
					 MessageBoxButtons.YesNo,
					 MessageBoxIcon.Question,
					 MessageBoxDefaultButton.Button2);
			}
			else
			{
				UserResult = DialogResult.Yes;
			}
     
				

			if (UserResult == DialogResult.Yes)
			{
				// Create a CMD file after the initialize method in the start up sequence scans for it.
				using (FileStream fs = File.OpenWrite(CMD_DELETE_DATABASE))
				{
					string timestamp_Text = DateTime.Now.ToString();
					byte[] timestampBytes = System.Text.Encoding.ASCII.GetBytes(timestamp_Text);
					// ASCII gives one byte per char, so the string length equals the byte count.
					fs.Write(timestampBytes, 0, timestamp_Text.Length);
					fs.Flush();
					fs.Close();
				}

				// Set a timer to exit the program gracefully, to mimic a 'safe shutdown' and to give a little while to respond to the CreateDatabaseDeleteRequest
				// Soft Reset the device
				Timer t = new Timer();
				t.Interval = RESET_DELAY_MILLISECONDS;
				t.Tick += new EventHandler(DelayedReset_Tick);
                t.Enabled = true;
                Timer progressTimer = new Timer();
                progressTimer.Interval = RESET_DELAY_PROGRESS_MILLISECONDS;
                progressTimer.Tick += new EventHandler(DelayedResetUIUpdater_Tick);
                progressTimer.Enabled = true;
                
			}
		}

        private static void DelayedResetUIUpdater_Tick(object sender, EventArgs e)
        {
            // Only counts elapsed progress time; each tick adds 300 ms toward the 2000 ms reset.
            resetDelay += RESET_DELAY_PROGRESS_MILLISECONDS;
        }

		private static void DelayedReset_Tick(object sender, EventArgs e)
		{
			DeviceInfo.CurrentDevice.SoftReset();
		}

		public static void ProcessDatabaseDeleteRequestAtStartUp(string databaseFilename)
		{
			if (File.Exists(CMD_DELETE_DATABASE))
			{
				// Runs before any connection is opened, which is why null is passed; the command
				// file is removed even if the delete failed.
				DeleteDatabase(databaseFilename, null);
				File.Delete(CMD_DELETE_DATABASE);
			}
		}

	}

}
