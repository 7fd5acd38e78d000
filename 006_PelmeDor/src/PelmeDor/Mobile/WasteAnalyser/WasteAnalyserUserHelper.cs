/*
 * Reads users from the local WasteAnalyserUser table and checks login credentials against it.
 * GetUsers loads non-deleted rows ordered by name and maps each row to a WasteAnalyserUser, while
 * Authenticate runs a parameterised lookup on username and password.
 */
using System;
using System.Collections.Generic;
using PelmeDor.Mobile.Common.Database;
using System.Data.SQLite;
using System.Data;

namespace PelmeDor.Mobile.WasteAnalyser
{
    public class WasteAnalyserUserHelper
    {

        public static List<WasteAnalyserUser> GetUsers()
        {
            // The Deleted test keeps rows whose Deleted is NULL as well as those not equal to 1,
            // because in SQL a bare != 1 drops NULL rows.
            DataTable dataTable = SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM WasteAnalyserUser WHERE ([Deleted] IS NULL OR [Deleted] != 1) ORDER BY [Name] ASC", SQLiteDatabaseHelper.GetConnection());

            List<WasteAnalyserUser> users = new List<WasteAnalyserUser>();

            foreach (DataRow dr in dataTable.Rows)
            {
                users.Add(CreateWasteAnalyserUserFromDataRow(dr));
            }

            return users;
        }

        /// <summary>
        /// Only Id, Username and Name are copied; the Password column is left out.
        /// </summary>
        private static WasteAnalyserUser CreateWasteAnalyserUserFromDataRow(DataRow dr)
        {
            WasteAnalyserUser user = new WasteAnalyserUser();

            user.Id = Convert.ToInt32(dr["Id"].ToString());
            user.Username = dr["Username"].ToString();
            user.Name = dr["Name"].ToString();


            return user;
        }

        public static bool Authenticate(string username, string password)
        {
            SQLiteCommand cmd = new SQLiteCommand(SQLiteDatabaseHelper.GetConnection());
            cmd.CommandText = "SELECT Id FROM [WasteAnalyserUser] WHERE Username = @Username AND Password = @Password AND ([Deleted] IS NULL OR [Deleted] != 1)";

            cmd.Parameters.AddWithValue("@Username", username);
            cmd.Parameters.AddWithValue("@Password", password);

            // ExecuteScalar gives null when no row matches, so any matching row counts as a
            // successful login.
            object authResult = cmd.ExecuteScalar();
            cmd.Dispose();

            if (authResult == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public class WasteAnalyserUser
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
    }
}
