/*
 * Carries a key name, its table name and its field names as event data; the constructor takes the
 * key before the table.
 */
using System;

namespace SBO.DI.Metadata
{
    internal class KeyAddedEventArgs : EventArgs
    {
        public string Table { get; private set; }
        public string Key { get; private set; }
        public string[] Field { get; private set; }

        public KeyAddedEventArgs(string key, string table, string[] fields)
        {
            Table = table;
            Key = key;
            Field = fields;
        }
    }
}
