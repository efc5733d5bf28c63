/*
 * Untyped CollectionBase list used for strings: Add appends, Remove drops the first equal entry,
 * and the indexer returns each stored item's ToString().
 */
using System.Collections;

namespace SBO.UI.Collections {
    public class TabNames : CollectionBase {
        public string this[int index] {
            get { return InnerList[index].ToString(); }
            set { InnerList[index] = value; }
        }

        public void Add(string tabName) {
            InnerList.Add(tabName);
        }

        public void Remove(string tabName) {
            InnerList.Remove(tabName);
        }
    }
}
