/*
 * Event data for an added field, holding its table, field and description; the constructor sets
 * all three once, and only this class can change them.
 */
using System;

namespace SBO.DI.Metadata
{
    internal class FieldAddedEventArgs : EventArgs
    {
        public string Table { get; private set; }
        public string Field { get; private set; }
        public string Description { get; private set; }

        public FieldAddedEventArgs(string table, string field, string description)
        {
            Table = table;
            Field = field;
            Description = description;
        }
    }
}
