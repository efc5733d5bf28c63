/*
 * Dictionary of string pairs whose indexer, Add and Remove hide the base members with new and only
 * forward to them; Remove drops the base's bool result.
 */
using System.Collections.Generic;

namespace SBO.UI.Collections {
    public class ConditionPairs : Dictionary<string, string> {
        public new string this[string alias] {
            get { return base[alias]; }
            set { base[alias] = value; }
        }

        public new void Add(string alias, string value) {
            base.Add(alias, value);
        }

        public new void Remove(string alias) {
            base.Remove(alias);
        }
    }
}
