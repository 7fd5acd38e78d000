using System.Collections.Generic;
using System.Windows.Forms;

using PelmeDor.Synchronisation.Client;
using System.Data.SQLite;
using PelmeDor.Mobile.Common.Database;
using PelmeDor.Synchronisation;


namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Builds the client table synchronisers for the waste analyser, all handed the same connection
    /// object obtained once below.
    /// </summary>
    class Synchronisers
    {
        public static List<IClientTableSynchroniser> GetSynchronisers()
        {

            List<IClientTableSynchroniser> synchronisers = new List<IClientTableSynchroniser>();

            SQLiteConnection dbConnection = SQLiteDatabaseHelper.GetConnection();

            // Ticket is added last, after the three lookup tables Component, Location and User.
            synchronisers.Add(GetComponentSynchroniser(dbConnection));
            synchronisers.Add(GetLocationSynchroniser(dbConnection));
            synchronisers.Add(GetUserSynchroniser(dbConnection));
            synchronisers.Add(GetTicketSynchroniser(dbConnection));            

            return synchronisers;
        }

        /// <summary>
        /// Returns an IClientTableSynchroniser for the User table i.e. keeps the local WasteAnalyserUser table in 
        /// sync with the remote User table. 
        /// </summary>
        /// <returns>An IClientTableSynchroniser for the User table.</returns>
        public static IClientTableSynchroniser GetUserSynchroniser(SQLiteConnection con)
        {
            // Specify the columns that need synchronising and the direction to
            // synchronise them:
            List<SyncColumnInfo> columnInfo = new List<SyncColumnInfo>();

            // Rows are sychronised in the server-client direction
            columnInfo.Add(new SyncColumnInfo("Username", SyncDirection.ServerToClient));
            // Password must stay in this list: Authenticate in WasteAnalyserUserHelper matches
            // against the local copy of this column.
            columnInfo.Add(new SyncColumnInfo("Password", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Name", SyncDirection.ServerToClient));
            // Deleted is needed locally because GetUsers and Authenticate exclude rows where
            // Deleted = 1.
            columnInfo.Add(new SyncColumnInfo("Deleted", SyncDirection.ServerToClient));

            // Create the GenericSQLiteClientTableSynchroniser, specifying:
            //  - the server table type
            //  - the client table name
            //  - the client table synchronisation flag column  
            //  - the client table last updated column (no value -> not used)
            //  - the colun synchronisation info list
            //  - the primary field keys (no values -> no primary field keys!)
            //  - the database connection
            return new GenericSQLiteClientTableSynchroniser("ZalroniaWasteAnalyser.User", "WasteAnalyserUser", "Id", "", columnInfo, null, con);
        }

        /// <summary>
        /// Every column here flows server to client, and no dirty-flag column is passed, unlike
        /// Ticket.
        /// </summary>
        public static IClientTableSynchroniser GetLocationSynchroniser(SQLiteConnection con)
        {
            // Specify the columns that need synchronising and the direction to
            // synchronise them:
            List<SyncColumnInfo> columnInfo = new List<SyncColumnInfo>();

            // Rows are sychronised in the server-client direction
            columnInfo.Add(new SyncColumnInfo("Wid", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Code", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Description", SyncDirection.ServerToClient));

            // Create the GenericSQLiteClientTableSynchroniser, specifying:
            //  - the server table type
            //  - the client table name
            //  - the client table synchronisation flag column  
            //  - the client table last updated column (no value -> not used)
            //  - the colun synchronisation info list
            //  - the primary field keys (no values -> no primary field keys!)
            //  - the database connection
            columnInfo.Add(new SyncColumnInfo("Deleted", SyncDirection.ServerToClient));
            // The empty fourth argument contrasts with Ticket, which passes "IsDirty" there.
            return new GenericSQLiteClientTableSynchroniser("ZalroniaWasteAnalyser.Location", "WasteAnalyserLocation", "Id", "", columnInfo, null, con);
        }

        /// <summary>
        /// Read-only lookup table on the device: every column, including Deleted, comes from the
        /// server.
        /// </summary>
        public static IClientTableSynchroniser GetComponentSynchroniser(SQLiteConnection con)
        {
            // Specify the columns that need synchronising and the direction to
            // synchronise them:
            List<SyncColumnInfo> columnInfo = new List<SyncColumnInfo>();

            // Rows are sychronised in the server-client direction
            columnInfo.Add(new SyncColumnInfo("Code", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Description", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("BulkyItem", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Deleted", SyncDirection.ServerToClient));


            // Create the GenericSQLiteClientTableSynchroniser, specifying:
            //  - the server table type
            //  - the client table name
            //  - the client table synchronisation flag column  
            //  - the client table last updated column (no value -> not used)
            //  - the colun synchronisation info list
            //  - the primary field keys (no values -> no primary field keys!)
            //  - the database connection
            return new GenericSQLiteClientTableSynchroniser("ZalroniaWasteAnalyser.Component", "WasteAnalyserComponent", "Id", "", columnInfo, null, con);
        }

        /// <summary>
        /// Ticket is the only table with ClientToServer columns; the server supplies the job
        /// details, and the device returns WasteAllocation, BulkyItems, Username and the two
        /// photos.
        /// </summary>
        public static IClientTableSynchroniser GetTicketSynchroniser(SQLiteConnection con)
        {
            // Specify the columns that need synchronising and the direction to
            // synchronise them:
            List<SyncColumnInfo> columnInfo = new List<SyncColumnInfo>();

            // Rows are sychronised in the server-client direction
            columnInfo.Add(new SyncColumnInfo("TicketNumber", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Date", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("OutletCode", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Outlet", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("LocationCode", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Location", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Vehicle", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Product", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Container", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Tonnage", SyncDirection.ServerToClient));
            // Written on the device in the "code$amount;code$amount" form that
            // WasteAllocationHelper.ParseWasteAllocationString reads back.
            columnInfo.Add(new SyncColumnInfo("WasteAllocation", SyncDirection.ClientToServer));
            columnInfo.Add(new SyncColumnInfo("BulkyItems", SyncDirection.ClientToServer));
            // Unlike in the User table, Username here travels from client to server, recording who
            // worked the ticket.
            columnInfo.Add(new SyncColumnInfo("Username", SyncDirection.ClientToServer));
            columnInfo.Add(new SyncColumnInfo("Photo1", SyncDirection.ClientToServer));
            columnInfo.Add(new SyncColumnInfo("Photo2", SyncDirection.ClientToServer));
            // Deletion is decided by the server; a ticket's Deleted value is never sent from the
            // device.
            columnInfo.Add(new SyncColumnInfo("Deleted", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("SkipTicketNumber", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("TimeOnSite", SyncDirection.ServerToClient));
            columnInfo.Add(new SyncColumnInfo("Completed", SyncDirection.ServerToClient));
            
            // Create the GenericSQLiteClientTableSynchroniser, specifying:
            //  - the server table type
            //  - the client table name
            //  - the client table synchronisation flag column  
            //  - the client table last updated column (no value -> not used)
            //  - the colun synchronisation info list
            //  - the primary field keys (no values -> no primary field keys!)
            //  - the database connection
            return new GenericSQLiteClientTableSynchroniser("ZalroniaWasteAnalyser.Ticket", "WasteAnalyserTicket", "Id", "IsDirty", columnInfo, null, con);
        }

        /// <summary>
        /// The table name goes into the SQL text as is, so it must be a known table name; the only
        /// caller passes a constant.
        /// </summary>
        private static int Pending(string TableName)
        {
            // A row whose Deleted is NULL makes NOT(Deleted = 1) NULL and is not counted, unlike
            // the IS NULL handling in WasteAnalyserUserHelper.
            string Sql = string.Format("SELECT COUNT(*) FROM {0} WHERE NOT(Deleted = 1) AND IsDirty = 1", TableName);
            return SQLiteDatabaseHelper.ExecuteScalar(Sql, SQLiteDatabaseHelper.GetConnection());
        }

        /// <summary>
        /// Counts only non-deleted Ticket rows with IsDirty = 1; the three lookup tables are never
        /// counted.
        /// </summary>
        public static int Pending()
        {
            return Pending("WasteAnalyserTicket");
        }

    }
}
