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
            DataTable DataTable = SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM WasteAnalyserUser WHERE ([Deleted] IS NULL OR [Deleted] != 1) ORDER BY [Name] ASC", SQLiteDatabaseHelper.GetConnection());

            List<WasteAnalyserUser> users = new List<WasteAnalyserUser>();

            foreach (DataRow dr in DataTable.Rows)
            {
                users.Add(CreateWasteAnalyserUserFromDataRow(dr));
            }

            return users;
        }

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
            SQLiteCommand SQLiteCommand = new SQLiteCommand(SQLiteDatabaseHelper.GetConnection());
            SQLiteCommand.CommandText = "SELECT Id FROM [WasteAnalyserUser] WHERE Username = @Username AND Password = @Password AND ([Deleted] IS NULL OR [Deleted] != 1)";

            SQLiteCommand.Parameters.AddWithValue("@Username", username);
            SQLiteCommand.Parameters.AddWithValue("@Password", password);

            object authResult = SQLiteCommand.ExecuteScalar();
            SQLiteCommand.Dispose();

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
