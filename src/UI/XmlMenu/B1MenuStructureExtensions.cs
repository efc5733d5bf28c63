/*
 * Adds a menu entry to a list, or merges it into an existing entry that has the same UniqueUid.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.UI.XmlMenu
{
    /// <summary>
    /// 
    /// </summary>
    public static class B1MenuStructureExtensions
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="list"></param>
        /// <param name="entry"></param>
        /// <returns></returns>
        public static B1MenuEntry AddOrUseExisting(this List<B1MenuEntry> list, B1MenuEntry entry)
        {
            if (list.All(x => x.UniqueUid != entry.UniqueUid))
            {
                list.Add(entry);
                return entry;
            }

            // On a uid match, only the incoming children are appended, without deduplication. The
            // incoming entry's title, position and image are discarded, and the existing entry is
            // returned.
            var menuEntry = list.First(x => x.UniqueUid == entry.UniqueUid);
            menuEntry.Children.AddRange(entry.Children);
            return menuEntry;
        }
    }
}
