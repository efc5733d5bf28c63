using System;

namespace SBO
{
    /// <summary>
    /// Marks a list property whose items are the lines of another table, joined where the line's
    /// column linesPropertyUidToMatch equals the header's column headerPropertyUidToMatch.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class B1SubTable : Attribute
    {
        public B1SubTable(string uid, string headerPropertyUidToMatch, string linesPropertyUidToMatch)
        {
            Uid = uid;
            HeaderPropertyUidToMatch = headerPropertyUidToMatch;
            LinesPropertyUidToMatch = linesPropertyUidToMatch;
        }

        public string Uid { get; private set; }

        public string HeaderPropertyUidToMatch { get; private set; }

        public string LinesPropertyUidToMatch { get; private set; }
    }
}
