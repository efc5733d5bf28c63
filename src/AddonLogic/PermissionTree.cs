/*
 * Groups top-level permission entries under a parent name. The constructor copies the children
 * into a new list.
 */
using System.Collections.Generic;

namespace SBO.AddonLogic
{
    public class PermissionTree
    {
        public string Parent { get; private set; }
        public List<PermissionEntry> Children { get; private set; }

        public PermissionTree(string parent, params PermissionEntry[] children)
        {
            Parent = parent;
            Children = new List<PermissionEntry>(children);
        }
    }
}
