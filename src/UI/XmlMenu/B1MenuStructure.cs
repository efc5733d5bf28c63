/*
 * Holds the menu entries to be placed under one parent menu uid, together with a display option.
 * It counts how many menus that tree contains by recursing through each entry's Children. The
 * Parent menu itself is not counted.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.UI.XmlMenu
{
    /// <summary>
    /// 
    /// </summary>
    public class B1MenuStructure
    {
        /// <summary>
        /// 
        /// </summary>
        public string Parent { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        public List<B1MenuEntry> Children { get; internal set; }

        /// <summary>
        /// 
        /// </summary>
        public B1MenuEntryDisplayOptions DisplayOption { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfMenusInStructure()
        {
            // Each child counts as itself plus all its descendants. For example, with children A
            // (leaf) and B (with leaves C and D), A gives 1 and B gives 3, for a total of 4. An
            // empty Children list gives 0.
            return Children.Sum(child => GetCount(child.Children));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="children"></param>
        public B1MenuStructure(string parent, params B1MenuEntry[] children)
            : this(parent, B1MenuEntryDisplayOptions.Default, children)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="displayOption"></param>
        /// <param name="children"></param>
        public B1MenuStructure(string parent, B1MenuEntryDisplayOptions displayOption, params B1MenuEntry[] children)
        {
            Parent = parent;
            // The params array is copied into a new list. Children can later be replaced through
            // the internal setter, as the title sort does.
            Children = children.ToList();
            DisplayOption = displayOption;
        }

        /// <summary>
        /// Returns the size of the subtree owned by the entry whose Children list is passed,
        /// including that entry. A leaf gives 1, and an entry with two leaf children gives 1 + 1 +
        /// 1 = 3. Every Children list in the tree must be non-null.
        /// </summary>
        internal static int GetCount(List<B1MenuEntry> children)
        {
            if (children.Count == 0)
            {
                return 1;
            }
            var count = 0;
            foreach (var child in children)
            {
                count = count + GetCount(child.Children);
            }

            return count + 1;
        }
    }
}
