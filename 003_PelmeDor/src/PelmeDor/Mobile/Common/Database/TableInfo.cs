/*
 * Holds a table's name with its column and index descriptions. ColumnNames is rebuilt from Columns
 * on every read, so it always follows changes to the list but allocates a new array each time.
 */
using System.Collections.Generic;

namespace PelmeDor.Mobile.Common.Database
{
    public class TableInfo
    {
        public string Name;
        public string[] ColumnNames
        {
            get
            {
                string[] names = new string[Columns.Count];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = Columns[i].Name;
                }

                return names;
            }
        }
        public List<ColumnInfo> Columns = new List<ColumnInfo>();       
        public List<IndexInfo> Indexes = new List<IndexInfo>();

        public TableInfo()
        {
        }

        public TableInfo(string tableName)
        {
            Name = tableName;
        }
    }
}
