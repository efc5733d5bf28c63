/*
 * A permission tree node: an id, a display name, the form types it covers, a default full-access
 * flag and child entries.
 */
using System.Collections.Generic;

namespace SBO.AddonLogic
{
    public class PermissionEntry
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<string> FormTypes { get; set; }
        public bool DefaultFullAccess { get; set; }
        public PermissionEntry[] Children { get; set; }

        public PermissionEntry(string id, string name, string formType, bool defaultFullAccess, params PermissionEntry[] children)
        {
            this.Id = id;
            this.Name = name;
            this.DefaultFullAccess = defaultFullAccess;
            this.Children = children;
            this.FormTypes = new List<string>();
            // A null or empty formType gives an empty list, not a list holding an empty string.
            if (!string.IsNullOrEmpty(formType))
            {
                this.FormTypes.Add(formType);
            }
        }

        public PermissionEntry(string id, string name, List<string> formTypes, bool defaultFullAccess, params PermissionEntry[] children)
        {
            this.Id = id;
            this.Name = name;
            // The given list is stored as is, not copied, so later changes to it show here and a
            // null stays null.
            this.FormTypes = formTypes;
            this.DefaultFullAccess = defaultFullAccess;
            this.Children = children;
        }
    }
}
