/*
 * Creates entries in the SAP Business One user permission tree and grants permissions to users
 * through the DI API. Two lazily filled static caches back the checks. One holds all permission
 * ids from OUPT in upper case. The other holds the permission form entries whose authorization id
 * starts with "BOY_". AddUserPermission either adds missing form types to a permission that
 * already exists or creates a new permission, and on success it records the new id in the cache.
 * SetPermissionsForUsers appends only the permission ids a user does not already have, then
 * updates each user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;
using SBO.Businesslogic.Model;
using SBO.DI;
using SBO.Logging;

namespace SBO.Businesslogic
{
    public static class B1PermissionTree
    {
        /// <summary>
        /// Ids are stored in upper case so that the existence check in AddUserPermission ignores
        /// case.
        /// </summary>
        private static List<string> _cachedUserPermissionIds;
        /// <summary>
        /// Loaded once. Form types added later by AddMissingPermissionFormTypes are not written
        /// back into this list.
        /// </summary>
        private static List<UserPermissionFormEntry> _cachedUserPermissionFormEntries;

        private static List<string> GetAllUserPermissionId()
        {
            return _cachedUserPermissionIds ?? (_cachedUserPermissionIds = GetAllUserPermissionIdFromDatabase());
        }

        private static List<string> GetAllUserPermissionIdFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT AbsId FROM OUPT").Select(x => x.ToUpperInvariant()).ToList();
        }

        private static List<UserPermissionFormEntry> GetAllUserPermissionFormEntries()
        {
            return _cachedUserPermissionFormEntries ?? (_cachedUserPermissionFormEntries = GetAllUserPermissionFormEntriesFromDatabase());
        }

        private static List<UserPermissionFormEntry> GetAllUserPermissionFormEntriesFromDatabase()
        {
            var dataLayerConnectionContext = new BestPossibleConnectionContext();
            var sqlRepository = (SqlRepository<UserPermissionFormEntry>)dataLayerConnectionContext.GetDataLayerInstance().ObjectGenerator<UserPermissionFormEntry>();
            // Keeps only entries whose AuthorizationId starts with "BOY_". Form types of other
            // permissions never appear here, so all of their requested types count as missing.
            return sqlRepository.Where(x => x.AuthorizationId.StartsWith("BOY_")).ToList();
        }

        private static List<string> GetMissingFormTypesOnExistingPermission(string permissionId, string[] formTypes)
        {
            // Matches permissionId exactly as passed, whereas AddUserPermission upper-cases it for
            // its existence check.
            IEnumerable<string> permissionList = GetAllUserPermissionFormEntries().Where(x => x.AuthorizationId == permissionId).Select(x => x.FormType);
            // Except also removes duplicates, so a form type listed twice in formTypes is returned
            // only once.
            return formTypes.Except(permissionList).ToList();                
        }

        /// <summary>
        /// Returns -1 when the permission already existed, whether or not form types were added to
        /// it. Otherwise it returns the DI Add result, where 0 means success.
        /// </summary>
        public static int AddUserPermission(string permissionId, string name, string parent, params string[] formTypes)
        {
            // Fills the id cache so that the field can be read directly on the next line.
            GetAllUserPermissionId();

            if (_cachedUserPermissionIds.Contains(permissionId.ToUpperInvariant()))
            {
	            var missingFormTypes = GetMissingFormTypesOnExistingPermission(permissionId, formTypes);
                if (missingFormTypes.Any())
                {
                    AddMissingPermissionFormTypes(permissionId, missingFormTypes);
                }
                return -1;
            }

            SAPbobsCOM.UserPermissionTree userPermission = B1BusinessObjects.UserPermissionTree.TemplateObject;
            // Names longer than 40 characters are cut to their first 40 characters before they are
            // assigned.
            if (name.Length > 40)
            {
                name = name.Substring(0, 40);
            }
            userPermission.Name = name;
            userPermission.Options = BoUPTOptions.bou_FullReadNone;
            userPermission.PermissionID = permissionId;
            if (!string.IsNullOrEmpty(parent))
            {
                userPermission.ParentID = parent;
            }
            var isFirst = true;
            foreach (var formType in formTypes)
            {
                if (isFirst == false)
                {
                    userPermission.UserPermissionForms.Add();
                }
                else
                {
                    isFirst = false;
                }
                userPermission.UserPermissionForms.FormType = formType;
            }
            int result = userPermission.Add();

            // A failure is logged and not thrown, so callers must check the returned code.
            if (result != 0)
            {
                Log.WriteDefaultLogEntry("Error creating permission: " + GetLastError.ErrorNumberAndDescription, LogEntryType.Error);
            } else if (!_cachedUserPermissionIds.Contains(permissionId.ToUpperInvariant()))
            {
                _cachedUserPermissionIds.Add(permissionId.ToUpperInvariant());
            }

            GC.Collect();
            return result;
        }

        private static void AddMissingPermissionFormTypes(string permissionId, List<string> missingFormTypes)
        {
            try
            {
                var userPermission = B1BusinessObjects.UserPermissionTree.GetByKey(permissionId);

                var userPermissionForms = userPermission.UserPermissionForms;
                // When the current form line has an empty FormType, the first missing type fills
                // that line instead of appending a new one.
                bool isFirst = string.IsNullOrWhiteSpace(userPermissionForms.FormType);
                foreach (var missingFormType in missingFormTypes)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        userPermissionForms.Add();
                    }
                    userPermissionForms.FormType = missingFormType;
                }
                // Any exception from the lookup or the update is caught below and logged as a
                // warning, so the caller is never told that this step failed.
                Connection.SboCompany.ExecuteSboFunction(userPermission.Update);
                GC.Collect();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Warning);
            }

        }

        /// <summary>
        /// Each user is loaded, checked and updated in turn. A failed update is logged and the loop
        /// moves on to the next user. A single ApplicationException is thrown only after every user
        /// has been processed.
        /// </summary>
        public static void SetPermissionsForUsers(List<int> userInternalKeys, List<string> permissionIdList, BoPermission permission)
        {
            bool hasAnyErrors = false;
            SAPbobsCOM.Users users = B1BusinessObjects.Users.TemplateObject;
            foreach (var userInternalKey in userInternalKeys)
            {
                users.GetByKey(userInternalKey);
                UserPermission userPermission = users.UserPermission;

                // We need to ensure we aren't adding permissions that already  exists
				List<string> userPermissionIds = new List<string>();
                // Collects the distinct permission ids the user already holds, so that none is
                // added twice.
                for (int i = 0; i < userPermission.Count; i++)
                {
                    userPermission.SetCurrentLine(i);
                    var permissionId = userPermission.PermissionID;
                    if (!userPermissionIds.Contains(permissionId))
                    {
                        userPermissionIds.Add(permissionId);
                    }
                }

                foreach (var permissionId in permissionIdList.Where(permissionId => !userPermissionIds.Contains(permissionId)))
                {
                    // A user whose only line has an empty PermissionID reuses that line, and any
                    // other state appends a new one. Example: Count 1 with PermissionID "" means
                    // no Add call, while Count 1 with "X" means Add is called first.
                    if (userPermission.Count != 1 || (userPermission.Count == 1 && userPermission.PermissionID != string.Empty))
                    {
                        userPermission.Add();
                    }
                    userPermission.PermissionID = permissionId;
                    userPermission.Permission = permission;
                }

                if (users.Update() != 0)
                {
                    Log.WriteDefaultLogEntry(string.Format("Unable to set permissions for user: {0} ({1})", userInternalKey, GetLastError.ErrorNumberAndDescription), LogEntryType.Warning);
                    hasAnyErrors = true;
                }
            }
            GC.Collect();

            if (hasAnyErrors) throw new ApplicationException("Unable to set permission (" + GetLastError.ErrorNumberAndDescription + ")");
        }
    }
}
