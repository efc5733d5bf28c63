/*
 * Carries a table's name and description for notifications that a table was added.
 */
using System;

namespace SBO.DI.Metadata
{
    internal class TableAddedEventArgs : EventArgs
    {
        public string Table { get; }
        public string Description { get; }

        public TableAddedEventArgs(string table, string description)
        {
            Table = table;
            Description = description;
        }
    }
}
