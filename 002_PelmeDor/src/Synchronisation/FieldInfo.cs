/*
 * Names one table column; ChangeSent uses a list of these for the columns whose ids it rewrites.
 */
namespace PelmeDor.Synchronisation {
    public class FieldInfo {
        public string TableName { get; set; }
        public string FieldName { get; set; }

        public FieldInfo(string tableName, string fieldName) {
            TableName = tableName;
            FieldName = fieldName;
        }
    }
}
