/*
 * Loads the sites from the WasteAnalyserLocation table into WasteAnalyserLocation objects, one per
 * row, for callers to choose from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PelmeDor.Mobile.Common.Database;

namespace PelmeDor.Mobile.WasteAnalyser
{
    public class WasteAnalyserLocationHelper
    {
        /// <summary>
        /// The sites that are not deleted, by description.
        /// </summary>
        public static List<WasteAnalyserLocation> GetLocations()
        {
            // A NULL Deleted counts as not deleted, so only rows with Deleted = 1 are left out;
            // the rows come sorted by Description.
            DataTable dataTable = SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM WasteAnalyserLocation WHERE ([Deleted] IS NULL OR [Deleted] != 1) ORDER BY [Description] ASC", SQLiteDatabaseHelper.GetConnection());

            // No matching rows gives an empty list, never null.
            List<WasteAnalyserLocation> locations = new List<WasteAnalyserLocation>();

            foreach (DataRow dr in dataTable.Rows)
            {
                WasteAnalyserLocation location = new WasteAnalyserLocation();
                // Id is read through its text form, so a column holding digits as text reads the
                // same as an integer column.
                location.Id = Convert.ToInt32(dr["Id"].ToString());
                location.Wid = dr["Wid"].ToString();
                location.Code = dr["Code"].ToString();
                location.Description = dr["Description"].ToString();
                locations.Add(location);
            }

            return locations;
        }
    }

    public class WasteAnalyserLocation
    {
        public int Id { get; set; }
        public string Wid { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
