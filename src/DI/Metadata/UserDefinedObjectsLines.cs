/*
 * Maps each table name to its log table name. The one-argument Add stores an empty log table, and
 * a duplicate table name makes the base Dictionary Add throw.
 */
using System.Collections.Generic;

namespace SBO.DI.Metadata
{
    public class UserDefinedObjectsLines : Dictionary<string, string>
    {
        public new string this[string tableName]
        {
            get { return base[tableName]; }
            set { base[tableName] = value; }
        }

        public void Add(string tableName)
        {
            base.Add(tableName, string.Empty);
        }

        public void Add(string tableName, string logTable)
        {
            base.Add(tableName, logTable);
        }

        public void Remove(string tableName)
        {
            base.Remove(tableName);
        }
    }
}
