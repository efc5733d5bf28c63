/*
 * Maps each search field alias to its description, passing Add, Remove and indexer calls to the
 * base Dictionary, whose Add throws on a duplicate alias.
 */
using System.Collections.Generic;

namespace SBO.DI.Metadata
{
    public class UserDefinedObjectsSearchFields : Dictionary<string, string>
    {
        public string this[string alias]
        {
            get { return base[alias]; }
            set { base[alias] = value; }
        }

        public void Add(string alias, string description)
        {
            base.Add(alias, description);
        }

        public void Remove(string alias)
        {
            base.Remove(alias);
        }
    }
}
