/*
 * Immutable pair that names a database table and one of its fields; both are set only in the
 * constructor.
 */
namespace SBO.Businesslogic
{
    public class DatabaseFieldInformation
    {
        public string Table { get; private set; }
        public string Field { get; private set; }

        public DatabaseFieldInformation(string table, string field)
        {
            this.Table = table;
            this.Field = field;
        }
    }
}
