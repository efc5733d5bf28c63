/*
 * Maps a menu UID that ends in a Beas language id to the variant that exists in the running SAP
 * client. A static dictionary shared by every instance caches the results. TryCorrectMenuUid first
 * accepts the UID if it exists as given. Otherwise it strips a known language suffix read from
 * beas_sys_language, appends the id mapped to the current SAP language, and checks again. All
 * reads and writes of the cache happen under a lock on the dictionary, which ClearCache also
 * takes.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;

namespace SBO.Businesslogic
{
    internal class BeasMenuItemCorrectionHelper
    {
        /// <summary>
        /// Only successful lookups are stored, so a UID that could not be corrected is looked up
        /// again on every call.
        /// </summary>
        private static readonly Dictionary<string, string> CorrectionCache = new Dictionary<string, string>();

        private readonly IConnectionContext _connectionContext;

        public BeasMenuItemCorrectionHelper(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public static void ClearCache()
        {
            lock (CorrectionCache)
            {
                CorrectionCache.Clear();
            }
        }

        /// <summary>
        /// Tries to correct the MenuUid if it partially consists of a language enum.<para />
        /// <example>
        ///Trying to correct MNU_BOY_SBOSTDEXT_BEAS_FIELDMNG_EN returns MNU_BOY_SBOSTDEXT_BEAS_FIELDMNG_0
        ///</example>
        /// </summary>
        /// <param name="menuUid">The menu-Uid to correct</param>
        /// <param name="correctedMenuUid">The corrected menu-Uid. Equals the input value if no correction was needed</param>
        /// <returns>True if a correction could be made, otherwise false.</returns>
        public bool TryCorrectMenuUid(string menuUid, out string correctedMenuUid)
        {
            // Without a DI connection the method returns false with a null output and does not
            // touch the cache.
            if (!Addon.AddonData.ConnectedToDi)
            {
                correctedMenuUid = null;
                return false;
            }
            lock (CorrectionCache)
            {
                if (CorrectionCache.ContainsKey(menuUid))
                {
                    correctedMenuUid = CorrectionCache[menuUid];
                    return true;
                }
                try
                {
                    // The unmodified input is kept as the cache key, because menuUid is changed
                    // below.
                    var originalInput = menuUid;
                    Menus menus = Connection.SboApplication.Menus;
                    if (menus.Exists(menuUid))
                    {
                        correctedMenuUid = menuUid;
                        CorrectionCache.Add(originalInput, correctedMenuUid);
                        return true;
                    }
                    // The HANA variant quotes its identifiers in upper case, while the other
                    // dialect uses unquoted lower-case names.
                    string sqlListOfLanguageIds = Addon.IsHanaConnection ? "SELECT \"SPR_ID\" FROM \"BEAS_SYS_LANGUAGE\"" : "SELECT spr_id FROM beas_sys_language";
                    // Ids are de-duplicated and tried longest first, so a long id wins over a
                    // shorter id that is its suffix. Only the first match is stripped, and if none
                    // matches the UID stays unchanged before the current language id is appended.
                    foreach (var languageId in _connectionContext.GetDataLayerInstance().GetListOfStrings(sqlListOfLanguageIds, QueryParsingOptions.NoParsing).Distinct().OrderByDescending(x => x.Length))
                    {
                        if (menuUid.EndsWith(languageId))
                        {
                            menuUid = menuUid.Substring(0, menuUid.Length - languageId.Length);
                            break;
                        }
                    }
                    string currentSapLanguageValue = Addon.CurrentRunningLanguage.ToString();
                    // Looks up the Beas language id whose B1_ENUM matches the running SAP language
                    // name, ignoring case.
                    DataLayerCommand correctMenuUidToUse = new DataLayerCommand(Addon.IsHanaConnection ? "SELECT \"SPR_ID\" FROM \"BEAS_SYS_LANGUAGE\" WHERE UPPER(\"B1_ENUM\") = UPPER(@SapLanguageName)" : "SELECT spr_id FROM beas_sys_language WHERE UPPER(b1_enum) = UPPER(@SapLanguageName)");
                    correctMenuUidToUse.AddParameter("@SapLanguageName", currentSapLanguageValue);
                    menuUid += _connectionContext.GetDataLayerInstance().GetValueAsString(correctMenuUidToUse);
                    if (menus.Exists(menuUid))
                    {
                        correctedMenuUid = menuUid;
                        CorrectionCache.Add(originalInput, correctedMenuUid);
                        return true;
                    }
                    // The failed attempt is not cached.
                    correctedMenuUid = null;
                    return false;
                }
                catch (System.Exception ex)
                {
                    // Any error, including a database failure, is logged as a warning and reported
                    // as "no correction".
                    Log.WriteDefaultLogEntry("Could not correct menu-uid for Beas: " + ex, LogEntryType.Warning);
                    correctedMenuUid = null;
                    return false;
                }
            }
        }
    }
}
