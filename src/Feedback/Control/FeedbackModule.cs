/*
 * A named group of feedback entries that an add-on module reports; ModuleController serializes
 * each one as a module element.
 */
using System.Collections.Generic;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    public class FeedbackModule
    {
        internal string ModuleIdentifier { get; }
        internal string ModuleName { get; }

        internal Dictionary<string,ModuleEntry> EntryCollection

        {
            get;
        }
        public FeedbackModule(string identifier, string moduleName)
        {
            ModuleIdentifier = identifier;
            ModuleName = moduleName;
            
            EntryCollection=new Dictionary<string, ModuleEntry>();
        }

        public void AddEntry(ModuleEntry entry)
        {
            // Keys are unique: when an entry with an existing key is added, the first one is kept
            // and the new one is silently dropped.
            if (!EntryCollection.ContainsKey(entry.Key))
                EntryCollection.Add(entry.Key, entry);
        }
    }
}
