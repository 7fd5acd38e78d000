/*
 * Describes a database file and its table and view schemas, which CreateDatabase creates with
 * every table before any view.
 */
using System.Collections.Generic;

namespace PelmeDor.Mobile.Common.Database
{
	public class DatabaseInfo
	{
		public string DatabaseFilename { get; set; }
		public List<TableInfo> Tables = new List<TableInfo>();
        public List<ViewInfo> Views = new List<ViewInfo>();
	}
}
