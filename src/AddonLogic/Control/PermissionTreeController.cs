/*
 * Registers the user permission entries of all add-on modules in the SAP Business One
 * authorization tree and grants full access on entries that ask for it. Modules are visited in
 * order of their type's full name, each may contribute a tree, and a license administration entry
 * is appended last. Entries are registered depth-first under their parent's id. The collected ids
 * are then granted full access for every user except 'manager' and users in group 99.
 */
using SBO.AddonLogic.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Logging;
using System.Collections.Generic;
using System.Linq;

namespace SBO.AddonLogic.Control
{
    static class PermissionTreeController
    {
        internal const string ElderixLicenseAdministrationPermissionId = "BOY_SBO_LICEX";

        internal static void SetupPermissions(AddonModules addonModules)
        {
            Log.WriteExtendedDefaultLogEntry("SetupUserPermissionTree - Begin", ExtendedLogCategory.Startup);

            List<IModule> addonModulesList = new List<IModule>();
            // AddonModules is read by index so its items can be copied into a list and sorted with
            // LINQ.
            for (int i = 0; i < addonModules.Count; i++)
            {
                addonModulesList.Add(addonModules[i]);
            }

            var permissionTrees = new List<PermissionTree>();
            // Sorting by type full name keeps the registration order independent of module load
            // order.
            foreach (var addonModule in addonModulesList.OrderBy(x => x.GetType().FullName))
            {
                PermissionTree permissionTree = addonModule.SetupUserPermissionTree();
                if (permissionTree != null)
                {
                    permissionTrees.Add(permissionTree);
                }
            }

            // Added with a null parent, after all module trees.
            permissionTrees.Add(
                new PermissionTree(null, new PermissionEntry(ElderixLicenseAdministrationPermissionId, SboTranslation.ElderixLicenseAdministration, "BOY_SBO_LICENSEEX", false))
            );

            Log.WriteExtendedDefaultLogEntry("SetupUserPermissionTree collected - setting permissions", ExtendedLogCategory.Startup);

            var permissionsToDefaultSetFullAcces = new List<string>();
            foreach (var permissionTree in permissionTrees)
            {
                foreach (var permissionEntry in permissionTree.Children)
                {
                    permissionsToDefaultSetFullAcces.AddRange(AddPermissionsForPermissionEntry(permissionEntry, permissionTree.Parent));
                }
            }

            // When nothing needs granting, the user query is skipped.
            if (permissionsToDefaultSetFullAcces.Count > 0)
            {
                var userCodes = DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfIntegers("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
                B1PermissionTree.SetPermissionsForUsers(userCodes, permissionsToDefaultSetFullAcces, SAPbobsCOM.BoPermission.boper_Full);
            }
            Log.WriteExtendedDefaultLogEntry("SetupUserPermissionTree - End", ExtendedLogCategory.Startup);
        }

        private static List<string> AddPermissionsForPermissionEntry(PermissionEntry permissionEntry, string parent)
        {
            List<string> permissionsToDefaultSetFullAcces = new List<string>();
            // An id is collected only when AddUserPermission returns 0 and the entry has
            // DefaultFullAccess. The children are registered either way, with this entry's id as
            // their parent, so a parent is added before its children.
            if (B1PermissionTree.AddUserPermission(permissionEntry.Id, permissionEntry.Name, parent, permissionEntry.FormTypes.ToArray()) == 0 && permissionEntry.DefaultFullAccess)
            {
                permissionsToDefaultSetFullAcces.Add(permissionEntry.Id);
            }

            foreach (var childPermissionEntry in permissionEntry.Children)
            {
                permissionsToDefaultSetFullAcces.AddRange(AddPermissionsForPermissionEntry(childPermissionEntry, permissionEntry.Id));
            }

            return permissionsToDefaultSetFullAcces;
        }
    }
}
