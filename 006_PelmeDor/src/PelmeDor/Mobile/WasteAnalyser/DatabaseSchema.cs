/*
 * Builds the SQLite schema for the waste analyser as a list of table descriptions, and can fill
 * those tables with sample rows. GetTables gathers the shared settings table and four application
 * tables, each put together by a private builder that adds columns in a fixed order.
 * InsertTestData writes rows with positional INSERT statements, so its values depend on that
 * column order and on the tables already existing. The statements run one at a time on a
 * connection from SQLiteDatabaseHelper.
 */
using System.Collections.Generic;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Mobile.WasteAnalyser
{
    class DatabaseSchema
    {
        /// <summary>
        /// Each call builds new TableInfo objects, so every caller gets a fresh list of five
        /// tables, with the settings table first.
        /// </summary>
        public static List<TableInfo> GetTables()
        {
            List<TableInfo> tables = new List<TableInfo>();

            // Common tables
            tables.Add(CommonDatabaseTables.GetSettingTable());

            // Application tables
            tables.Add(GetUserTable());
            tables.Add(GetLocationTable());
            tables.Add(GetComponentTable());
            tables.Add(GetTicketTable());

            return tables;
        }

        /// <summary>
        /// Returns User table schema
        /// </summary>
        private static TableInfo GetUserTable()
        {
            // The column order here sets the positional VALUES order used by InsertTestData: Id,
            // Username, Password, Name, Deleted.
            TableInfo table = new TableInfo("WasteAnalyserUser");

            table.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            table.Columns.Add(new ColumnInfo("Username", "text"));
            table.Columns.Add(new ColumnInfo("Password", "text"));
            table.Columns.Add(new ColumnInfo("Name", "text"));
            table.Columns.Add(new ColumnInfo("Deleted", "integer"));

            return table;
        }

        /// <summary>
        /// Returns Location table schema
        /// </summary>
        private static TableInfo GetLocationTable()
        {
            // Wid is kept as it is stored; InsertTestData adds no rows to this table.
            TableInfo table = new TableInfo("WasteAnalyserLocation");

            table.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            table.Columns.Add(new ColumnInfo("Wid", "integer"));
            table.Columns.Add(new ColumnInfo("Code", "text"));
            table.Columns.Add(new ColumnInfo("Description", "text"));
            table.Columns.Add(new ColumnInfo("Deleted", "integer"));

            return table;
        }

        /// <summary>
        /// Returns Component table schema
        /// </summary>
        private static TableInfo GetComponentTable()
        {
            TableInfo table = new TableInfo("WasteAnalyserComponent");

            table.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            table.Columns.Add(new ColumnInfo("Code", "text"));
            table.Columns.Add(new ColumnInfo("Description", "text"));
            // BulkyItem is a 0/1 flag; in the test data components 7 to 10 carry 1 and components
            // 1 to 6 carry 0.
            table.Columns.Add(new ColumnInfo("BulkyItem", "integer"));
            table.Columns.Add(new ColumnInfo("Deleted", "integer"));

            return table;
        }

        /// <summary>
        /// Returns Ticket table schema
        /// </summary>
        private static TableInfo GetTicketTable()
        {
            TableInfo table = new TableInfo("WasteAnalyserTicket");

            // The table has twenty-one columns in this order, and each ticket INSERT in
            // InsertTestData supplies exactly twenty-one values to match, so adding or moving a
            // column means updating those statements too.
            table.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            table.Columns.Add(new ColumnInfo("IsDirty", "integer"));
            table.Columns.Add(new ColumnInfo("TicketNumber", "integer"));
            // Date is text; the test rows store it as 'yyyy-MM-dd HH:mm:ss', which sorts in time
            // order as plain text.
            table.Columns.Add(new ColumnInfo("Date", "text"));
            table.Columns.Add(new ColumnInfo("OutletCode", "text"));
            table.Columns.Add(new ColumnInfo("Outlet", "text"));
            table.Columns.Add(new ColumnInfo("LocationCode", "text"));
            table.Columns.Add(new ColumnInfo("Location", "text"));
            table.Columns.Add(new ColumnInfo("Vehicle", "text"));
            table.Columns.Add(new ColumnInfo("Product", "text"));
            table.Columns.Add(new ColumnInfo("Container", "text"));
            // Tonnage is text rather than a number, so test values such as '648' are written as
            // quoted strings.
            table.Columns.Add(new ColumnInfo("Tonnage", "text"));
            table.Columns.Add(new ColumnInfo("WasteAllocation", "text"));
            table.Columns.Add(new ColumnInfo("BulkyItems", "text"));
            table.Columns.Add(new ColumnInfo("Username", "text"));
            // The two photo columns are blobs; the test tickets leave both of them null.
            table.Columns.Add(new ColumnInfo("Photo1", "blob"));
            table.Columns.Add(new ColumnInfo("Photo2", "blob"));
            table.Columns.Add(new ColumnInfo("Deleted", "integer"));
            table.Columns.Add(new ColumnInfo("SkipTicketNumber", "text"));
            table.Columns.Add(new ColumnInfo("TimeOnSite", "text"));
            table.Columns.Add(new ColumnInfo("Completed", "integer default null"));
            // Indexes
            table.Indexes.Add(new IndexInfo(false, "Date"));
            table.Indexes.Add(new IndexInfo(false, "Vehicle"));

            return table;
        }

        /// <summary>
        /// Inserts test data into database
        /// </summary>
        public static void InsertTestData()
        {
            // The statements are collected first and all executed together at the end.
            List<string> sqls = new List<string>();

            // The deletes run before the inserts so that running this again leaves one copy of
            // each test row instead of adding duplicates; WasteAnalyserLocation is not cleared.
            sqls.Add("DELETE FROM WasteAnalyserComponent");
            sqls.Add("DELETE FROM WasteAnalyserTicket");
            sqls.Add("DELETE FROM WasteAnalyserUser");

            // Components
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (1,'BLDSAND','Building Sand',0,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (2,'CONCRETE','Concrete',0,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (3,'SOIL','Soil',0,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (4,'STONES','Stones',0,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (5,'WOOD','Wood',0,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (6,'GREEN','Green Waste',0,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (7,'TELEVISION','Television',1,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (8,'COMPUTER','Computer',1,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (9,'FRIDGE','Fridge',1,0)");
            sqls.Add("INSERT INTO WasteAnalyserComponent VALUES (10,'KITCHENAPP','Kitchen Appliance',1,0)");

            // Tickets
            sqls.Add("INSERT INTO WasteAnalyserTicket VALUES (1,0,12345,'2011-09-02 15:10:19','OUT1','Outlet1','LOC1','Location1','N385EFR','Product1','6 YARD SKIP','648','','','',null,null,0,'','15:10:19',0)");
            sqls.Add("INSERT INTO WasteAnalyserTicket VALUES (2,0,12346,'2011-09-02 15:10:58','OUT1','Outlet1','LOC1','Location1','N385EFR','Product1','6 YARD SKIP','882','','','',null,null,0,'','15:10:58',0)");
            sqls.Add("INSERT INTO WasteAnalyserTicket VALUES (3,0,12385,'2011-09-02 15:32:11','OUT1','Outlet1','LOC1','Location1','K1XGS','Product1','6 YARD SKIP','1124','','','',null,null,0,'','15:32:11',0)");
            sqls.Add("INSERT INTO WasteAnalyserTicket VALUES (4,0,12397,'2011-09-02 16:04:25','OUT1','Outlet1','LOC1','Location1','HY06GUG','Product1','6 YARD SKIP','2138','','','',null,null,0,'','16:04:25',0)");

            // Users
            sqls.Add("INSERT INTO WasteAnalyserUser VALUES (1,'ALEXM','1234','Alex Morgan',0)");
            sqls.Add("INSERT INTO WasteAnalyserUser VALUES (2,'SAMP','1234','Sam Parker',0)");
            sqls.Add("INSERT INTO WasteAnalyserUser VALUES (3,'JORDANT','1234','Jordan Taylor',0)");
            sqls.Add("INSERT INTO WasteAnalyserUser VALUES (4,'CASEYW','1234','Casey Walsh',0)");

            // Execute statements
            var connection = SQLiteDatabaseHelper.GetConnection();
            foreach (var sql in sqls)
            {
                SQLiteDatabaseHelper.ExecuteNonQuery(sql, connection);
            }
        }
    }
}
