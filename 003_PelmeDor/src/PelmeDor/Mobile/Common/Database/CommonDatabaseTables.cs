/*
 * Builds in-memory descriptions of two tables, Setting and MobileUser, for use when a database is
 * created.
 */
namespace PelmeDor.Mobile.Common.Database
{
    public class CommonDatabaseTables
    {
        /// <summary>
        /// Get a table describing the table, to be used when creating a database. 
        /// </summary>
        /// <returns></returns>
        public static TableInfo GetSettingTable()
        {
            TableInfo table = new TableInfo("Setting");

            // Only the Setting Id is declared as integer and passes the two extra flags; the
            // MobileUser Id is text, like every other column here.
            table.Columns.Add(new ColumnInfo("Id", "integer", true, true));
            table.Columns.Add(new ColumnInfo("Key", "text"));
            table.Columns.Add(new ColumnInfo("Value", "text"));

            return table;
        }

        public static TableInfo GetMobileUserTable()
        {
            TableInfo table = new TableInfo("MobileUser");

            table.Columns.Add(new ColumnInfo("Id", "text"));
            table.Columns.Add(new ColumnInfo("Username", "text"));
            table.Columns.Add(new ColumnInfo("PasswordHash", "text"));
            table.Columns.Add(new ColumnInfo("PasswordSalt", "text"));

            return table;
        }
    }
}
