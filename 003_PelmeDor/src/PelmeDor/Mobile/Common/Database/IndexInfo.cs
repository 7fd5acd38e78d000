using System.Collections.Generic;

namespace PelmeDor.Mobile.Common.Database
{
    /// <summary>
    /// Provides information about database indexes.
    /// </summary>
    public class IndexInfo
    {
        public string TableName;
        public bool Unique;
        /// <summary>
        /// Column order is the index key order and also forms the index name.
        /// </summary>
        public List<string> KeyColumnNames = new List<string>();

        /// <summary>
        /// Initialise a new instance of the IndexInfo class.
        /// </summary>
        public IndexInfo()
        {
        }

		/// <summary>
		/// Initialise a new instance of the IndexInfo class.
		/// </summary>
		/// <param name="unique">True for a unique index, false otherwise</param>
		/// <param name="keyColumnNames">One or more column names that form the index.</param>
        public IndexInfo(bool unique, params string[] keyColumnNames)
        {
            Unique = unique;
            this.KeyColumnNames.AddRange(keyColumnNames);
        }
    }
}
