/*
 * Reads and updates waste-analyser tickets and waste components held in a local SQLite database.
 * Each query builds a parameterised SQLiteCommand, runs it through
 * SQLiteDatabaseHelper.ExecuteDataTable, and turns every returned row into a plain property object
 * with a row-mapping method. The three ticket list queries share one "pending" filter: no waste
 * allocation, not deleted and not completed. SaveTicket writes back only the fields a user edits
 * and records an IsDirty flag, and DeleteOldTickets removes rows by date. The ticket and component
 * types are property bags with no behaviour of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Mobile.WasteAnalyser
{
    public class WasteAnalyserTicketHelper
    {
        public static List<WasteAnalyserTicket> GetTicketsAtLocation(string locationCode, DateTime? date)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.CommandText = @"SELECT * FROM WasteAnalyserTicket 
                                WHERE (LENGTH(@LocationCode) = 0 OR LocationCode = @LocationCode) AND 
                                      (@Date IS NULL OR [Date] = @Date) AND 
                                      (WasteAllocation IS NULL OR LENGTH(WasteAllocation) = 0) AND 
                                      ([Deleted] IS NULL OR [Deleted] != 1) AND 
                                      ((Completed IS NULL) OR (COMPLETED = 0))
                                ORDER BY [Date] DESC, TimeOnSite DESC, Vehicle ASC";

            cmd.Parameters.AddWithValue("@LocationCode", locationCode);

            // Only the date part is bound, so a value at 14:35 on some day is compared as midnight
            // of that day. This matches only if [Date] was stored in the same FormatDateTime form.
            object dateVal = DBNull.Value;
            if (date.HasValue)
            {
                dateVal = SQLiteDatabaseHelper.FormatDateTime(date.Value.Date);
            }
            cmd.Parameters.AddWithValue("@Date", dateVal);

            DataTable dt = SQLiteDatabaseHelper.ExecuteDataTable(cmd);

            List<WasteAnalyserTicket> tickets = new List<WasteAnalyserTicket>();

            foreach (DataRow dr in dt.Rows)
            {
                tickets.Add(CreateWasteAnalyserTicketFromDataRow(dr));
            }

            return tickets;
        }

        /// <summary>
        /// Uses the same WHERE clause as GetTicketsAtLocation, so a vehicle appears here only if it
        /// has at least one ticket that query would return for the same arguments. DISTINCT gives
        /// each vehicle once.
        /// </summary>
        public static string[] GetVehiclesAtLocationWithPendingTickets(string locationCode, DateTime? date)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.CommandText = @"SELECT DISTINCT Vehicle 
                                FROM WasteAnalyserTicket 
                                WHERE (LENGTH(@LocationCode) = 0 OR LocationCode = @LocationCode) AND 
                                      (@Date IS NULL OR [Date] = @Date) AND 
                                      (WasteAllocation IS NULL OR LENGTH(WasteAllocation) = 0) AND 
                                      ([Deleted] IS NULL OR [Deleted] != 1) AND 
                                      ((Completed IS NULL) OR (Completed = 0)) 
                                ORDER BY Vehicle ASC";

            cmd.Parameters.AddWithValue("@LocationCode", locationCode);

            object dateVal = DBNull.Value;
            if (date.HasValue)
            {
                dateVal = SQLiteDatabaseHelper.FormatDateTime(date.Value.Date);
            }
            cmd.Parameters.AddWithValue("@Date", dateVal);

            DataTable dt = SQLiteDatabaseHelper.ExecuteDataTable(cmd);

            List<string> vehicles = new List<string>();

            foreach (DataRow dr in dt.Rows)
            {
                // A NULL Vehicle value turns into an empty string through DBNull.ToString.
                vehicles.Add(dr["Vehicle"].ToString());
            }

            return vehicles.ToArray();
        }

        /// <summary>
        /// Has no location filter, unlike the two queries above. A vehicle picked from
        /// GetVehiclesAtLocationWithPendingTickets therefore gets its pending tickets from every
        /// location for that date.
        /// </summary>
        public static List<WasteAnalyserTicket> GetPendingTicketsForVehicle(string vehicle, DateTime? date)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.CommandText = @"SELECT * 
                                FROM WasteAnalyserTicket 
                                WHERE Vehicle = @Vehicle AND 
                                     (WasteAllocation IS NULL OR LENGTH(WasteAllocation) = 0) AND 
                                     (@Date IS NULL OR [Date] = @Date) AND 
                                     ([Deleted] IS NULL OR [Deleted] != 1)  AND 
                                      ((Completed IS NULL) OR (Completed = 0)) 
                                ORDER BY TicketNumber ASC";

            cmd.Parameters.AddWithValue("@Vehicle", vehicle);

            object dateVal = DBNull.Value;
            if (date.HasValue)
            {
                dateVal = SQLiteDatabaseHelper.FormatDateTime(date.Value.Date);
            }
            cmd.Parameters.AddWithValue("@Date", dateVal);

            DataTable dt = SQLiteDatabaseHelper.ExecuteDataTable(cmd);

            List<WasteAnalyserTicket> tickets = new List<WasteAnalyserTicket>();

            foreach (DataRow dr in dt.Rows)
            {
                tickets.Add(CreateWasteAnalyserTicketFromDataRow(dr));
            }

            return tickets;
        }

        /// <summary>
        /// Returns null when no row has that Id. Otherwise it maps the first row returned.
        /// </summary>
        public static WasteAnalyserTicket GetTicketById(int ticketId)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.CommandText = @"SELECT * FROM WasteAnalyserTicket WHERE Id = @Id";
            cmd.Parameters.AddWithValue("@Id", ticketId);

            DataTable dt = SQLiteDatabaseHelper.ExecuteDataTable(cmd);

            if (dt.Rows.Count == 0)
            {
                return null;
            }

            return CreateWasteAnalyserTicketFromDataRow(dt.Rows[0]);
        }

        /// <summary>
        /// Text columns go through ToString, so NULL values become empty strings, not null. The
        /// photo columns use "as byte[]", so a NULL or non-blob value becomes null. Convert.ToInt32
        /// throws if Id is not an integer string. Date and Completed are parsed by ParseHelper.
        /// </summary>
        public static WasteAnalyserTicket CreateWasteAnalyserTicketFromDataRow(DataRow dr)
        {
            WasteAnalyserTicket ticket = new WasteAnalyserTicket();
            ticket.Id = Convert.ToInt32(dr["Id"].ToString());
            ticket.TicketNumber = dr["TicketNumber"].ToString();
            ticket.Date = ParseHelper.ParseDateTime(dr["Date"].ToString());
            ticket.OutletCode = dr["OutletCode"].ToString();
            ticket.Outlet = dr["Outlet"].ToString();
            ticket.LocationCode = dr["LocationCode"].ToString();
            ticket.Location = dr["Location"].ToString();
            ticket.Vehicle = dr["Vehicle"].ToString();
            ticket.Product = dr["Product"].ToString();
            ticket.Container = dr["Container"].ToString();
            ticket.Tonnage = dr["Tonnage"].ToString();
            ticket.WasteAllocation = dr["WasteAllocation"].ToString();
            ticket.BulkyItems = dr["BulkyItems"].ToString();
            ticket.Username = dr["Username"].ToString();
            ticket.Photo1 = dr["Photo1"] as byte[];
            ticket.Photo2 = dr["Photo2"] as byte[];
            ticket.SkipTicketNumber = dr["SkipTicketNumber"].ToString();
            ticket.TimeOnSite = dr["TimeOnSite"].ToString();
            ticket.Completed = ParseHelper.ParseBool(dr["Completed"].ToString());
            return ticket;
        }

        /// <summary>
        /// Changes only IsDirty, WasteAllocation, BulkyItems, Username and the two photos. Date,
        /// Completed and the other columns keep their stored values. Unlike the read methods, this
        /// command is bound to GetConnection directly. If no row has ticket.Id, nothing is updated
        /// and this code raises no error.
        /// </summary>
        public static void SaveTicket(WasteAnalyserTicket ticket, bool isDirty)
        {
            SQLiteCommand cmd = new SQLiteCommand(SQLiteDatabaseHelper.GetConnection());
            cmd.CommandText = @"UPDATE WasteAnalyserTicket SET IsDirty = @IsDirty, WasteAllocation = @WasteAllocation, BulkyItems = @BulkyItems, Username = @Username, Photo1 = @Photo1, Photo2 = @Photo2 WHERE Id = @Id";

            cmd.Parameters.AddWithValue("@Id", ticket.Id);
            // The flag is stored as the integer 1 or 0.
            cmd.Parameters.AddWithValue("@IsDirty", isDirty ? 1 : 0);
            cmd.Parameters.AddWithValue("@WasteAllocation", ticket.WasteAllocation);
            cmd.Parameters.AddWithValue("@BulkyItems", ticket.BulkyItems);
            cmd.Parameters.AddWithValue("@Username", ticket.Username);
            cmd.Parameters.AddWithValue("@Photo1", ticket.Photo1);
            cmd.Parameters.AddWithValue("@Photo2", ticket.Photo2);

            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Removes every ticket dated strictly before the cutoff, whether or not it is completed,
        /// dirty or allocated. The cutoff is not cut to its date part the way the query dates are.
        /// The comparison follows however SQLite orders the values FormatDateTime produces.
        /// </summary>
        public static void DeleteOldTickets(DateTime deleteBeforeDate)
        {
            SQLiteCommand cmd = new SQLiteCommand(SQLiteDatabaseHelper.GetConnection());
            cmd.CommandText = @"DELETE FROM WasteAnalyserTicket WHERE [Date] < @Date";
            cmd.Parameters.AddWithValue("@Date", SQLiteDatabaseHelper.FormatDateTime(deleteBeforeDate));
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// In-memory form of one WasteAnalyserTicket row, filled by
    /// CreateWasteAnalyserTicketFromDataRow. Tonnage and TimeOnSite are kept as the text read from
    /// the row, not as numbers or times.
    /// </summary>
    public class WasteAnalyserTicket
    {
        #region "Properties"

    	public int Id {get;set;}
        public string TicketNumber {get;set;}
        public DateTime? Date { get; set; }
        public string OutletCode { get; set; }
        public string Outlet { get; set; }
        public string LocationCode { get; set; }
        public string Location { get; set; }
        public string Vehicle { get; set; }
        public string Product { get; set; }
        public string Container { get; set; }
        public string Tonnage { get; set; }
        public string WasteAllocation { get; set; }
        public string BulkyItems { get; set; }
        public string Username {get;set;}
        public byte[] Photo1 {get;set;}
        public byte[] Photo2 {get;set;}
        public string SkipTicketNumber { get; set; }
        public string TimeOnSite {get;set;}
        public bool Completed {get;set;}
        #endregion
    
    }

    /// <summary>
    /// Loads the waste component list, split by whether each entry is a bulky item.
    /// </summary>
    class WasteAnalyserComponentHelper
    {
        public static List<WasteAnalyserComponent> GetComponents(bool bulkyItem)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            // Deleted components are left out, with NULL treated as not deleted, and results are
            // sorted by Description.
            cmd.CommandText = @"SELECT * FROM WasteAnalyserComponent WHERE BulkyItem = @BulkyItem AND ([Deleted] IS NULL OR [Deleted] != 1) ORDER BY [Description] ASC";
            cmd.Parameters.AddWithValue("@BulkyItem", bulkyItem);

            DataTable dt = SQLiteDatabaseHelper.ExecuteDataTable(cmd);

            List<WasteAnalyserComponent> components = new List<WasteAnalyserComponent>();

            foreach (DataRow dr in dt.Rows)
            {
                components.Add(CreateWasteAnalyserComponentFromDataRow(dr));
            }

            return components;
        }

        static WasteAnalyserComponent CreateWasteAnalyserComponentFromDataRow(DataRow dr)
        {
            WasteAnalyserComponent component = new WasteAnalyserComponent();
            component.Id = Convert.ToInt32(dr["Id"].ToString());
            component.Code = dr["Code"].ToString();
            component.Description = dr["Description"].ToString();
            // Only the stored text "1" counts as a bulky item. NULL, "0" or any other value reads
            // as false.
            component.BulkyItem = dr["BulkyItem"].ToString() == "1";
            return component;
        }
    }

    /// <summary>
    /// In-memory form of one WasteAnalyserComponent row, filled by
    /// CreateWasteAnalyserComponentFromDataRow.
    /// </summary>
    class WasteAnalyserComponent
    {
        #region "Properties"

    	public int Id {get;set;}
        public string Code {get;set;}
        public string Description {get;set;}
        public bool BulkyItem { get; set; }
        #endregion
    }
}
