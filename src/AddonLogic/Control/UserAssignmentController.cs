/*
 * Loads, caches and rewrites which users hold a license assignment for a product identifier.
 * GetUserAssignments fills a static per-product cache from the database on first request and
 * returns the same collection afterwards. UpdateUserAssignments deletes the product's assignment
 * rows and inserts one row per assigned user inside a transaction. It then reloads that product's
 * cache entry. Refresh() drops the whole cache so every product is read again on its next request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.AddonLogic.Model;
using SBO.DataAccess;

namespace SBO.AddonLogic.Control
{
    public static class UserAssignmentController
    {
        /// <summary>
        /// Created lazily on first use; null means nothing is cached yet.
        /// </summary>
        private static Dictionary<string, UserAssignmentCollection> _cachedUserAssignments;

        /// <summary>
        /// A null productIdentifier throws from the dictionary lookup. A cached collection is
        /// returned as the same object until a Refresh.
        /// </summary>
        public static UserAssignmentCollection GetUserAssignments(string productIdentifier)
        {
            if (_cachedUserAssignments == null)
            {
                _cachedUserAssignments = new Dictionary<string, UserAssignmentCollection>();
            }

            if (!_cachedUserAssignments.ContainsKey(productIdentifier))
            {
                _cachedUserAssignments.Add(productIdentifier, GetFromDatabase(productIdentifier));                
            }

            return _cachedUserAssignments[productIdentifier];
        }

        private static UserAssignmentCollection GetFromDatabase(string productIdentifier)
        {
            UserAssignmentCollection userAssignments = new UserAssignmentCollection();
            
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(" SELECT DISTINCT");
            sb.AppendFormat(" T0.USER_CODE AS UserName,");
            sb.AppendFormat(" T0.U_NAME AS Name,");
            sb.AppendFormat(" T0.USERID AS UserId,");
            // Users appear when their GROUPS value is not 99 or when they already have a row for
            // this product. Active is "Y" exactly when such a row exists. DISTINCT collapses
            // duplicates when a user has more than one assignment row for the product.
            sb.AppendFormat(" CASE WHEN T1.Code IS NULL THEN 'N' ELSE 'Y' END AS Active");
            sb.AppendFormat(" FROM OUSR T0");
            sb.AppendFormat(" LEFT JOIN [@BOY_SBO_LICASSN] T1 ON T0.USER_CODE = T1.U_BOY_USR AND T1.U_BOY_ID = @ProductIdentifier");
            sb.AppendFormat(" WHERE T0.GROUPS <> 99 OR T1.Code IS NOT NULL");
            sb.AppendFormat(" ORDER BY T0.USER_CODE");
            
            DataLayerCommand dataLayerCommand = new DataLayerCommand(sb.ToString());
            // The product identifier is bound as a parameter rather than concatenated into the SQL
            // text.
            dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

            using ( var readerRows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand) )
            {
                foreach ( var readerRow in readerRows.Rows )
                {
                    string username = readerRow.GetValueAsString("UserName");
                    bool active = readerRow.GetValueAsBoolean("Active");
                    string name = readerRow.GetValueAsString("Name");
                    string userId = readerRow.GetValueAsString("UserId");

                    userAssignments.Add(new UserAssignment(username, name, active, userId));
                }
            }

            return userAssignments;
        }

        /// <summary>
        /// If one user's insert fails, a message box is shown and the loop continues, so the
        /// remaining users are still committed. Any other exception rolls back and is rethrown to
        /// the caller.
        /// </summary>
        public static void UpdateUserAssignments(string productIdentifier, UserAssignmentCollection userAssignments)
        {
            DataLayerInstance instance = DataLayerHelper.GetBestPossibleDataLayerInstance();

            try
            {
                instance.BeginTransaction();
                // Deleting first means users no longer marked Assigned lose their row; only users
                // with Assigned set are written back.
                ResetAssignedUsers(productIdentifier);
                
                foreach ( var userAssignment in userAssignments.Where(userAssignment => userAssignment.Assigned) )
                {
                    LicenseAssignment licenseAssignment = new LicenseAssignment("", "", productIdentifier, userAssignment.Username);
                    try
                    {
                        instance.UserTable.AddRecord(licenseAssignment, UserTableAddOption.CheckForDuplicateKeysBeforeAdd);
                    }
                    catch (Exception ex)
                    {
                        UI.Notification.MessageBox("Could not assign user: '" + userAssignment.Username + "' a license to: '" + productIdentifier + "' (" + ex.Message + ") - This is often an indication that there is something wrong in the SBO_SP_TransactionNotification");
                    }
                }

                instance.CommitTransaction();
                // The reload runs after the commit so the cache reflects the stored rows; it does
                // nothing if the product was never cached.
                Refresh(productIdentifier);
            }
            catch
            {
                instance?.RollbackTransaction();
                throw;
            }
        }

        public static void Refresh()
        {
            _cachedUserAssignments = null;            
        }

        /// <summary>
        /// Only replaces an entry already in the cache; products not yet cached are left to load on
        /// their next request.
        /// </summary>
        public static void Refresh(string productIdentifier)
        {
            if (_cachedUserAssignments == null) return;
            if (_cachedUserAssignments.ContainsKey(productIdentifier))
            {
                _cachedUserAssignments[productIdentifier] = GetFromDatabase(productIdentifier);
            }            
        }

        private static void ResetAssignedUsers(string productIdentifer)
        {
            DataLayerInstance instance = DataLayerHelper.GetBestPossibleDataLayerInstance();            
            // Removes every assignment row for the product before new rows are inserted.
            DataLayerCommand command = new DataLayerCommand("DELETE [@BOY_SBO_LICASSN] WHERE U_BOY_ID = @ProductIdentifier");
            command.AddParameter("@ProductIdentifier", productIdentifer);
            instance.ExecuteCommand(command);            
            GC.Collect();
        }
    }
}
