/*
 * Loads one application user's profile from the user table by user code, and caches the current
 * user's profile in a static field until ClearCache is called. The constructor first reads a
 * company-wide PrsWkCntEb value and then the user's row, and derives the two work-center flags
 * from both.
 */
using SBO.AddonLogic;
using SBO.DataAccess;
using System;
using System.Text;

namespace SBO.Enviroment
{
    public class UserInformation
    {

        public bool IsSuperUser { get; private set; }
        public string Username { get; private set; }
        public string Name { get; private set; }
        public string Email { get; private set; }
        public int InternalKey { get; private set; }
        public bool HasCockpitEnabled { get; private set; }
        public bool HashHanaFioriEnabled { get; private set; }

        /// <summary>
        /// Null until CurrentUser is first read, and null again after ClearCache.
        /// </summary>
        private static UserInformation? _currentUserCache;

        public static UserInformation CurrentUser
        {
            get
            {
                if(_currentUserCache is not null)
                {
                    return _currentUserCache;
                }

                _currentUserCache = GetUserInformation(Addon.CurrentUsername);

                return _currentUserCache;
            }
        }

        /// <summary>
        /// Always queries the database and bypasses the cached current user.
        /// </summary>
        public static UserInformation GetUserInformation(string username)
        {
            return new UserInformation(username);
        }

        private UserInformation(string username)
        {
            var cinfPrsQueryResult = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString("SELECT TOP 1 PrsWkCntEb FROM CINF");
            // Y or F counts as enabled at company level. Any other value, including an empty
            // result, disables the user-level check below.
            var isCockpitEnabledCompany = cinfPrsQueryResult == "Y" || cinfPrsQueryResult == "F";

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(" SELECT");
            stringBuilder.AppendFormat(" PrsWkCntEb,");
            stringBuilder.AppendFormat(" U_NAME,");
            stringBuilder.AppendFormat(" SUPERUSER,");
            stringBuilder.AppendFormat(" E_Mail,");
            stringBuilder.AppendFormat(" INTERNAL_K");
            stringBuilder.AppendFormat(" FROM OUSR");
            stringBuilder.AppendFormat(" WHERE USER_CODE = @Username");

            var datalayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            var cmd = new DataLayerCommand(stringBuilder.ToString());
            // The user code is bound as a parameter rather than placed into the SQL text.
            cmd.AddParameter("@Username", username);

            using var rec = datalayer.GetRecord(cmd);

            // With no matching row every property keeps its default (null strings, 0 and false),
            // and Username stays null even though a username was passed in.
            if (rec.HasRow == false)
            {
                return;
            }

            Username = username;
            IsSuperUser = rec.GetValueAsString("SUPERUSER") == "Y";
            Name = rec.GetValueAsString("U_NAME");
            Email = rec.GetValueAsString("E_Mail");
            InternalKey = rec.GetValueAsInteger("INTERNAL_K");

            // A user is enabled only when both the company value and the user value are Y or F.
            // The second flag is true only when the company value is F, so company F with user Y
            // gives both flags true.
            if (isCockpitEnabledCompany)
            {
                var personWorkCenterString = rec.GetValueAsString("PrsWkCntEb");
                HasCockpitEnabled = personWorkCenterString == "Y" || personWorkCenterString == "F";
                HashHanaFioriEnabled = cinfPrsQueryResult == "F";
            }
            else
            {
                // The second flag is not assigned on this path and stays false.
                HasCockpitEnabled = false;
            }

            // Sometimes this does not update until later unless collection happens.
            // Very few queries are being made here, so the performance reduction is not much.
            System.GC.Collect();
        }

        public static void ClearCache()
        {
            _currentUserCache = null;
        }
    }
}
