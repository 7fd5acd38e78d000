/*
 * Pairs a column name with a sync direction and filters arrays of such columns into the names used
 * for upload or for download. Columns marked BiDirectional appear in both lists.
 */
using System.Collections.Generic;

namespace PelmeDor.Synchronisation
{
    public class SyncColumnInfo
    {
        public string ColumnName { get; set; }
        /// <summary>
        /// The one-argument constructor leaves this at the enum's zero value.
        /// </summary>
        public SyncDirection SyncDirection { get; set; }

        public SyncColumnInfo() { }
        public SyncColumnInfo(string columnName)
        {
            this.ColumnName = columnName;
        }

        public SyncColumnInfo(string columnName, SyncDirection syncDirection)
        {
            this.ColumnName = columnName;
            this.SyncDirection = syncDirection;
        }

        public static string[] GetColumnNamesForUpload(SyncColumnInfo[] columns)
        {
            return GetColumnNamesForUploadOrDownload(columns, SyncDirection.Upload);
        }

        public static string[] GetColumnNamesForDownload(SyncColumnInfo[] columns)
        {
            return GetColumnNamesForUploadOrDownload(columns, SyncDirection.Download);
        }

        /// <summary>
        /// Keeps input order. For columns A (Upload), B (Download) and C (BiDirectional), upload
        /// yields [A, C] and download yields [B, C].
        /// </summary>
        private static string[] GetColumnNamesForUploadOrDownload(SyncColumnInfo[] columns, SyncDirection syncDirection)
        {
            List<string> columnList = new List<string>();
            foreach (SyncColumnInfo column in columns)
            {
                if (column.SyncDirection == syncDirection || column.SyncDirection == SyncDirection.BiDirectional)
                {
                    columnList.Add(column.ColumnName);
                }
            }
            return columnList.ToArray();
        }
    }
}
