namespace PelmeDor.Mobile.Common.Database
{
    /// <summary>
    /// One column of a TableInfo: its name, SQLite type text and key options.
    /// </summary>
    public class ColumnInfo
    {
        public string Name;
        public string DataType;
        public bool IsPrimaryKey;
        public bool AutoIncrement;

        public ColumnInfo(string name, string dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public ColumnInfo(string name, string dataType, bool isPrimaryKey, bool autoIncrement)
            : this(name, dataType)
        {
            IsPrimaryKey = isPrimaryKey;
            AutoIncrement = autoIncrement;
        }
    }

    /// <summary>
    /// A view created with the database after its tables.
    /// </summary>
    public class ViewInfo
    {
        public string Name;
        public string SelectStatement;
        public bool Temporary;
    }
}
