/*
 * Keeps the company's user-defined objects (UDOs) in line with what an add-on requests through the
 * SAP Business One DI API, using a lazily loaded, case-insensitive cache of the OUDO and UDO1
 * tables. Every public Add overload funnels into Add, which normalizes table names and looks the
 * code up in the cache. A new object is validated and created with its search columns, log table
 * and child tables. An existing one gets its delete and log settings updated, and any missing
 * child tables appended. Each successful add or update sets the caller's metadataChanges flag,
 * refreshes the cached entry and raises UdoAdded or UdoUpdated; removal drops the entry and
 * ClearCache forces a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SBO.DataAccess;
using SBOLicense;
using SAPbobsCOM;
using SBO.Logging;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Holds only static members, so the cache and both events are shared by every caller in the
    /// process.
    /// </summary>
    public abstract class UserDefinedObjects
    {
        /// <summary>
        /// Null until the first GetAllUdos call and again after ClearCache; keys compare
        /// case-insensitively, so "ORDR" and "ordr" find the same entry.
        /// </summary>
        private static Dictionary<string, UdoEntry> _cachedUdos;

        /// <summary>
        /// Raised only on the create path, after the SDK Add call has returned success and the
        /// cache holds the new entry.
        /// </summary>
        internal static event UdoAddedDelegate UdoAdded;
        internal delegate void UdoAddedDelegate(UdoAddedEventArgs e);
        /// <summary>
        /// Raised by UpdateUdo and by UpdateUdoLines, so a single Add call on an existing UDO can
        /// fire it twice.
        /// </summary>
        internal static event UdoUpdatedDelegate UdoUpdated;
        internal delegate void UdoUpdatedDelegate(UdoUpdatedEventArgs e);

        /// <summary>
        /// The first call loads the cache from the database; the uid match ignores case.
        /// </summary>
        public static bool ExistUserObject(string uid)
        {
            return GetAllUdos().ContainsKey(uid);
        }

        /// <summary>
        /// Runs only before a new UDO is created, never on the update path. Example: a 20-character
        /// uid passes, while a 21-character one throws. Only master-data and document types are
        /// accepted, and the table must already be of the matching kind.
        /// </summary>
        private static void CheckInput(BoUDOObjType type, string uid, string title, string table)
        {
            if (uid.Length > 20) throw new Exception("Error during creation of user object: uid too long");
            if (title.Length > 100) throw new Exception("Error during creation of user object: Name too long");
            if (table.Length > 19) throw new Exception("Error during creation of user object: tablename too long");

            switch (type)
            {
                case BoUDOObjType.boud_MasterData:
                    if (!UserDefinedTables.IsTableMasterDataType(table))
                        throw new Exception("Error during creation of user object: table is not of type MasterData");
                    break;
                case BoUDOObjType.boud_Document:
                    if (!UserDefinedTables.IsTableDocumentType(table))
                        throw new Exception("Error during creation of user object: table is not of type Document");
                    break;
                default:
                    throw new Exception("Error during creation of user object: Unknow objectType");
            }
        }

        /// <summary>
        /// Each call returns a fresh, empty UDO metadata object from the connected company, which
        /// callers fill or load with GetByKey.
        /// </summary>
        private static UserObjectsMD CreateTemplateUserObject()
        {
            return (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
        }

        #region MasterData UDOs

        /// <summary>
        /// Creates or updates the given User Object (in OUDO) in the Metadata of the B1 kernel
        /// Important! The table must have the same name as the title of the user object (uid). 
        /// Dynamic user objects= if the UDO name is changed in the add-on all the time
        /// the SAP B1 client will show the old udo that is not used anymore.
        /// </summary>
        public static void AddMasterDataUdo(string uid, string title, string table,
            bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, ref bool metadataChanges)
        {
            // REMARK UDO Name cannot be changed because of a bug where the metadata is changed in the DB but not reflected in CompanyCommit method of the SDK.
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, null, null, ref metadataChanges);
        }
        /// <summary>
        /// Every master-data overload forwards canClose and canManageSeries as false; a null
        /// logTable or udoLines means no logging or no child tables.
        /// </summary>
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, string logTable, ref bool metadataChanges)
        {
            // REMARK UDO Name cannot be changed because of a bug where the metadata is changed in the DB but not reflected in CompanyCommit method of the SDK.
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, logTable, null, ref metadataChanges);
        }
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            // REMARK For the whole dll: UDO Name cannot be changed because of a bug where the metadata is changed in the DB but not reflected in CompanyCommit method of the SDK.
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, null, udoLines, ref metadataChanges);
        }       
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            // REMARK For the whole dll: UDO Name cannot be changed because of a bug where the metadata is changed in the DB but not reflected in CompanyCommit method of the SDK.
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, logTable, udoLines, ref metadataChanges);
        }
  
        #endregion

        #region Document UDOs

       /// <summary>
       /// Creates or updates the given User Object (in OUDO) in the Metadata of the B1 kernel
       /// Important! The table must have the same name as the title of the user object (uid). 
       /// Dynamic user objects= if the UDO name is changed in the add-on all the time
       /// the SAP B1 client will show the old udo that is not used anymore.
       /// </summary>
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer,
            bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, ref bool metadataChanges)
        {
            // REMARK UDO Name cannot be changed because of a bug where the metadata is changed in the DB but not reflected in CompanyCommit method of the SDK.
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, null, null, ref metadataChanges);
        }
        /// <summary>
        /// The document overloads forward every flag unchanged and differ only in whether a log
        /// table and child tables are passed.
        /// </summary>
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer,
            bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, string logTable, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, logTable, null, ref metadataChanges);
        }
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, 
            bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, null, udoLines, ref metadataChanges);
        }
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer,
            bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, logTable, udoLines, ref metadataChanges);
        }
       
        #endregion

        /// <summary>
        /// Appends the requested child tables that the stored UDO lacks; tables that are already
        /// attached, or stored but not requested, are left alone.
        /// </summary>
        private static void UpdateUdoLines(UdoEntry udoEntry, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            var templateUserObject = CreateTemplateUserObject();
            try
            {
                // Loads the stored definition so that Update changes that object in place instead
                // of creating a new one.
                if (!templateUserObject.GetByKey(udoEntry.Code))
                    throw new UdoException("Error updating UDO", udoEntry.Code, GetLastError.ErrorNumberAndDescription);

                var childTables = templateUserObject.ChildTables;

                var numberOfExistingChildTables = childTables.Count;

                // Names are upper-cased on both sides, so "Lines" and "LINES" count as the same
                // table. After this loop only the names still missing remain.
                var linesToInsert = udoLines.Keys.Select(x => x.ToUpperInvariant()).ToList();
                foreach (var i in Enumerable.Range(0, childTables.Count))
                {
                    childTables.SetCurrentLine(i);
                    linesToInsert.Remove(childTables.TableName.ToUpperInvariant());
                }

                // With no child tables the collection still offers one empty row, which the first
                // new table fills without Add. With existing rows, Add moves to a new row first,
                // so stored rows are never overwritten.
                var currentRowIndex = numberOfExistingChildTables > 0;

                foreach (var tableName in linesToInsert)
                {
                    if (currentRowIndex)
                        childTables.Add();

                    currentRowIndex = true;
                    var childTableName = udoLines.First(x => x.Key.ToUpperInvariant() == tableName);
                    var logTableName = childTableName.Value;

                    childTables.TableName = childTableName.Key;
                    childTables.LogTableName = logTableName ?? string.Empty;
                }
                
                // A zero return means success. Only then are the new lines cached, with
                // upper-cased table and log names to match the comparison above.
                if (templateUserObject.Update() == 0)
                {
                    udoEntry.Lines.AddRange(linesToInsert.Select(tableName =>
                    {
                        var line = new UdoLineEntry { Code = udoEntry.Code, TableName = tableName };
                        var originalItem = udoLines.First(x => x.Key.ToUpperInvariant() == tableName);
                        line.LogName = originalItem.Value?.ToUpperInvariant() ?? string.Empty;
                        return line;
                    }));
                    metadataChanges = true;
                    UdoUpdated?.Invoke(new UdoUpdatedEventArgs(udoEntry.Code, udoEntry.Name));
                }
                else
                    throw new UdoException("Error updating UDO", udoEntry.Code, GetLastError.ErrorNumberAndDescription);
            }
            finally
            {
                templateUserObject = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Entry point for every public Add overload. The retry flag allows the create path to be
        /// attempted one more time when the SDK reports the object as already existing.
        /// </summary>
        private static void Add(BoUDOObjType type, string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canManageSeries, 
            UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges, bool retry = true)
        {
            // Table names are normalized before they are validated, compared against the cache or
            // sent to the SDK.
            table = MetaDataHelper.RemoveTablePrefix(table);

            logTable = MetaDataHelper.RemoveTablePrefix(logTable);
            udoLines = MetaDataHelper.RemoveTablePrefix(udoLines);

            var udoObject = GetUdoObject(uid);
            if (udoObject != null)
            {
                // NeedChanges compares only CanDelete and whether a log table is requested, so a
                // changed name alone does not trigger UpdateUdo.
                if (udoObject.NeedChanges(RemoveInvalidCharsFromTitleDueToSdkLimitation(name), canDelete, logTable))
                    UpdateUdo(udoObject, uid, name, canDelete, logTable, udoLines, ref metadataChanges);

                // Child tables are only checked for missing entries here; existing or removed ones
                // do not cause an update.
                if (udoLines != null && LinesHasChanged(udoObject,udoLines))
                    UpdateUdoLines(udoObject, udoLines, ref metadataChanges);

                // Existing UDOs return here, so their type, cancel, close, year-transfer, series
                // and search settings are never re-applied.
                return;
            }

            CheckInput(type, uid, name, table);

            // The finally block below drops this reference and forces a collection, so the SDK
            // object is released even when creation throws.
            UserObjectsMD userTable = CreateTemplateUserObject();
            try
            {

                userTable.Code = uid;
                userTable.Name = RemoveInvalidCharsFromTitleDueToSdkLimitation(name);

                userTable.ObjectType = type;
                userTable.TableName = table;
                userTable.CanCancel = canCancel ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userTable.CanClose = canClose ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userTable.CanDelete = canDelete ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userTable.CanYearTransfer = canYearTransfer ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userTable.ManageSeries = canManageSeries ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                //Search for fields
                if (searchFields != null)
                {
                    // Each alias and description is written to the current row, and Add then
                    // appends a new row for the next key.
                    userTable.CanFind = BoYesNoEnum.tYES;
                    var findColumns = userTable.FindColumns;
                    foreach (var key in searchFields.Keys)
                    {
                        findColumns.ColumnAlias = key;
                        findColumns.ColumnDescription = searchFields[key];
                        findColumns.Add();
                    }
                }

                // Derived table udo
                if (!string.IsNullOrEmpty(logTable))
                {
                    // Logging is enabled only for a non-empty log table name; otherwise CanLog
                    // keeps the SDK default.
                    userTable.CanLog = BoYesNoEnum.tYES;
                    userTable.LogTableName = logTable;
                }

                // Udo derived child tables
                if (udoLines != null)
                {
                    var childTable = userTable.ChildTables;
                    foreach (var key in udoLines.Keys)
                    {
                        // Each child table is written with its log table name (possibly null)
                        // before Add appends the next row.
                        childTable.TableName = key;
                        childTable.LogTableName = udoLines[key];
                        childTable.Add();
                    }
                }


                // A zero return means success; any other value leads to the retry check or an
                // exception.
                if (userTable.Add() == 0)
                {
                    //Add object to cache
                    if (!_cachedUdos.ContainsKey(uid))
                    {
                        // The cache keeps the name as passed, not the underscore-sanitized title
                        // sent to the SDK.
                        var entry = new UdoEntry(uid, name, type) {CanDelete = canDelete, CanLog = !string.IsNullOrEmpty(logTable)};

                        if (udoLines != null)
                            entry.Lines.AddRange(udoLines.Select(x => new UdoLineEntry { Code = entry.Code, TableName = x.Key.ToUpperInvariant(), LogName = x.Value?.ToUpperInvariant() ?? string.Empty }));

                        _cachedUdos.Add(uid, entry);
                    }

                    metadataChanges = true;
                    
                    UdoAdded?.Invoke(new UdoAddedEventArgs(uid, name));
                }
                else
                {
                    // Only the error code marked as an existing UDO is retried. The nested call
                    // passes retry as false, so at most one retry happens and a second failure
                    // throws.
                    if (retry && GetLastError.ErrorNumber == -1120) //Udo already exist
                    {
                        // The reference is dropped and a collection is forced before the nested
                        // call, so the first SDK object can be released before a second one is
                        // created.
                        userTable = null;
                        GC.Collect();

                        SBO.Logging.Log.WriteDefaultLogEntry("Retry of creating UDO: " + uid);
                        Add(type, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canManageSeries, searchFields, logTable, udoLines, ref metadataChanges, false);
                        return;
                    }

                    // Any other failure throws with the uid, the name and the SDK's last error
                    // description.
                    throw new Exception("Error creating UDO: " + uid + " - " + name + " (" + new GetLastError().Description + ")");
                }
            }
            finally
            {
                userTable = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Returns true as soon as one requested child table is missing from the cached lines,
        /// ignoring case. Example: cached [LINES], requested {Lines, NOTES} gives true because of
        /// NOTES; requested {lines} alone gives false.
        /// </summary>
        private static bool LinesHasChanged(UdoEntry udoEntry, UserDefinedObjectsLines udoLines)
        {
            foreach (var udoLine in udoLines)
            {
                var hasChanged = false;
                foreach (var udoEntryLine in udoEntry.Lines)
                {
                    var originalTableName = udoEntryLine.TableName.ToUpperInvariant();
                    var newTableName = udoLine.Key.ToUpperInvariant();

                    if (originalTableName == newTableName)
                    {
                        // Despite its name, this flag records that the requested table was found
                        // among the cached lines.
                        hasChanged = true;
                        break;
                    }
                }

                if (!hasChanged)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Applies name, delete and log settings to the stored UDO. The cached entry is changed
        /// only after the SDK update succeeds.
        /// </summary>
        private static void UpdateUdo(UdoEntry entry, string uid, string name, bool canDelete, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
           
            // Must run before the SDK object is loaded and updated, because it deletes tables
            // under the log names that this update may assign.
            RemoveAnyPreviousLogTablesFromPreviousActivations(entry, logTable, udoLines, ref metadataChanges);

            // It has changed -> Update the UDO
            var userTable = (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
            try
            {
                // If the code is not found, nothing is changed and no error is raised.
                if (userTable.GetByKey(uid))
                {
                    userTable.Name = RemoveInvalidCharsFromTitleDueToSdkLimitation(name);
                    // Log settings change only when logging is switched on (a log table is given
                    // and not yet logging) or off (no log table). A log table given while already
                    // logging leaves the stored log names untouched.
                    userTable.CanDelete = canDelete ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;


                    //Derived Table related
                    if (!string.IsNullOrEmpty(logTable) && !entry.CanLog)
                    {
                        //Set table log
                        userTable.CanLog = BoYesNoEnum.tYES;
                        userTable.LogTableName = logTable;

                        //Update child tables
                        if (udoLines != null)
                        {
                            // Child log names are matched by exact, case-sensitive table name;
                            // rows with no matching key keep their current log name.
                            var childTable = userTable.ChildTables;
                            for (var i = 0; i < childTable.Count; i++)
                            {
                                childTable.SetCurrentLine(i);
                                foreach (var tableName in udoLines)
                                {
                                    if (childTable.TableName == tableName.Key)
                                        childTable.LogTableName = tableName.Value;
                                }
                            }
                        }
                    }
                    else if (string.IsNullOrEmpty(logTable))
                        userTable.CanLog = BoYesNoEnum.tNO;


                    // A zero return means success; otherwise a UdoException carries the SDK's last
                    // error.
                    if (userTable.Update() == 0)
                    {
                        // The cached entry mirrors what was just written, so later NeedChanges
                        // calls compare against the new state.
                        entry.Name = name;
                        entry.CanDelete = canDelete;
                        entry.CanLog = !string.IsNullOrEmpty(logTable);
                        // The cached lines are replaced by the requested child tables that already
                        // exist, without upper-casing. When udoLines is null, the cache holds no lines.
                        var existingLines = entry.Lines;
                        entry.Lines = new List<UdoLineEntry>();

                        if (udoLines != null)
                            entry.Lines.AddRange(udoLines.Where(x => existingLines.Any(l => string.Equals(l.TableName, x.Key, StringComparison.InvariantCultureIgnoreCase))).Select(x => new UdoLineEntry { Code = entry.Code, TableName = x.Key, LogName = x.Value ?? string.Empty }));

                        metadataChanges = true;
                        UdoUpdated?.Invoke(new UdoUpdatedEventArgs(uid, name));

                        // Releases the COM object here, since the tables removed below go through
                        // separate SDK calls.
                        if (Marshal.IsComObject(userTable)) Marshal.ReleaseComObject(userTable);

                        // When logging is now off, the cached log table and each line's log table
                        // are deleted, and their names are cleared. This runs after the lines were
                        // rebuilt, so only the log names of the rebuilt lines are affected.
                        if (!entry.CanLog)
                        {
                            if (!string.IsNullOrWhiteSpace(entry.LogTable))
                            {
                                UserDefinedTables.Remove(entry.LogTable, ref metadataChanges);
                                entry.LogTable = null;
                            }

                            foreach (var tableLogLine in entry.Lines)
                            {
                                if (!string.IsNullOrWhiteSpace(tableLogLine.LogName))
                                {
                                    UserDefinedTables.Remove(tableLogLine.LogName, ref metadataChanges);
                                    tableLogLine.LogName = null;
                                }
                            }
                        }
                    }
                    else
                        throw new UdoException("Error updating UDO", uid, GetLastError.ErrorNumberAndDescription);
                }
            }
            finally
            {
                userTable = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Acts only when a log table is requested and the cached entry is not logging. It deletes
        /// the requested log table and every non-blank child log table before UpdateUdo enables
        /// logging under those names.
        /// </summary>
        private static void RemoveAnyPreviousLogTablesFromPreviousActivations(UdoEntry entry, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            //This is necessary because Udo was created with canLog = true but then update is called with canLog = false
            if (!string.IsNullOrWhiteSpace(logTable) && !entry.CanLog)
            {
                UserDefinedTables.Remove(logTable, ref metadataChanges);
                if (udoLines != null)
                {
                    foreach (var udoLine in udoLines)
                    {
                        var udoLogPair = udoLine.Value;
                        if (string.IsNullOrWhiteSpace(udoLogPair))
                            continue;

                        UserDefinedTables.Remove(udoLogPair, ref metadataChanges);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown code; the lookup ignores case and loads the cache on first
        /// use.
        /// </summary>
        private static UdoEntry GetUdoObject(string uid)
        {
            UdoEntry udo;
            return GetAllUdos().TryGetValue(uid, out udo) ? udo : null;
        }

        /// <summary>
        /// Replaces each listed character with an underscore. Example: "Sales Order: A-1" becomes
        /// "Sales_Order__A_1". Letters, digits and unlisted symbols pass through unchanged.
        /// </summary>
        private static string RemoveInvalidCharsFromTitleDueToSdkLimitation(string title)
        {
            title = title.Replace(' ', '_');
            title = title.Replace(':', '_');
            title = title.Replace('-', '_');
            title = title.Replace('<', '_');
            title = title.Replace('>', '_');
            title = title.Replace('&', '_');
            title = title.Replace('/', '_');
            title = title.Replace('\\', '_');
            title = title.Replace(':', '_');
            title = title.Replace(';', '_');
            title = title.Replace('.', '_');
            title = title.Replace(',', '_');
            title = title.Replace('*', '_');
            title = title.Replace('\'', '_');
            title = title.Replace('"', '_');
            title = title.Replace('@', '_');
            title = title.Replace('#', '_');
            title = title.Replace('!', '_');
            title = title.Replace('+', '_');
            title = title.Replace('?', '_');
            title = title.Replace('|', '_');
            return title;
        }

        /// <summary>
        /// Gets a dictionary of all UDOs in the current company database. This is cached so only the first call for each company will load from the database.
        /// The UDO code (uid) is the key.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, UdoEntry> GetAllUdos()
        {
            // Loads from the database only while the cache is null, so later calls return the same
            // dictionary instance.
            return _cachedUdos ?? (_cachedUdos = GetAllUdosFromDatabase());
        }

        private static Dictionary<string, UdoEntry> GetAllUdosFromDatabase()
        {
            // Builds the dictionary with a case-insensitive comparer; two codes differing only by
            // case would make ToDictionary throw.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<UdoEntry>().GetRecords().ToDictionary(x => x.Code, x => x, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Removes the object from the database and from the cache. A missing uid
        /// is silently ignored.
        /// </summary>
        public static void Remove(string uid, ref bool metadataChanges)
        {
            // The finally block forces a collection whether removal succeeds or throws.
            try
            {
                var userTable = (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
                if (userTable.GetByKey(uid))
                {
                    // A non-zero return means the SDK refused the removal; the cache is left
                    // unchanged in that case.
                    if (userTable.Remove() != 0)
                    {
                        throw new UdoException("Error removing udo", uid, GetLastError.ErrorNumberAndDescription);
                    }
                    else
                    {
                        // The null check covers calls made before the cache was ever loaded; the
                        // removal ignores case.
                        _cachedUdos?.Remove(uid);
                        metadataChanges = true;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// The next GetAllUdos call reloads all UDOs from the database.
        /// </summary>
        public static void ClearCache()
        {
            _cachedUdos = null;
        }

        /// <summary>
        /// Returns null when the code is not a known UDO.
        /// </summary>
        public static BoUDOObjType? GetUdoType(string udoCode)
        {
            return GetUdoObject(udoCode)?.Type;
        }

        /// <summary>
        /// Returns the UDO Code for the given table name.
        /// </summary>
        /// <param name="tableName">With or without '@' but must be without '%'</param>
        /// <returns>Table code or empty string if not found.</returns>
        public static string GetUdoCodeFromTableName(string tableName)
        {
            // Strips one leading '@', so "@ORDERS" and "ORDERS" query the same stored name.
            if (tableName.StartsWith("@"))
                tableName = tableName.Substring(1);

            //Current uses of this method are to derived UDOs so this is the main filter
            var command = new DataLayerCommand("SELECT Code FROM OUDO WHERE TableName = @TableName");
            // The table name is passed as a parameter, not spliced into the SQL text.
            command.AddParameter("@TableName", tableName);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command);
        }
    }

    /// <summary>
    /// One OUDO row, mapped by the B1 attributes: Code is the UDO code and the cache key.
    /// </summary>
    [B1Table("OUDO", isSystemTable: true)]
    public class UdoEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("CanDelete")]
        public bool CanDelete { get; set; }

        [B1Field("CanLog")]
        public bool CanLog { get; set; }

        [B1Field("TYPE")]
        public BoUDOObjType Type { get; set; }

        [B1Field("LogTable")]
        public string LogTable { get; set; }

        /// <summary>
        /// Child-table rows from UDO1, joined on Code.
        /// </summary>
        [B1SubTable("UDO1", "Code", "Code")]
        public List<UdoLineEntry> Lines { get; set; }

        /// <summary>
        /// Lines stays null here until it is assigned, unlike with the other constructor.
        /// </summary>
        public UdoEntry()
        {
        }

        /// <summary>
        /// Starts Lines as an empty list, so callers can use AddRange on a new entry right away.
        /// </summary>
        public UdoEntry(string code, string name, BoUDOObjType type)
        {
            Code = code;
            Name = name;
            Type = type;
            Lines = new List<UdoLineEntry>();
        }

        /// <summary>
        /// True when CanDelete differs or logging would be switched on or off; the name argument
        /// does not affect the result. Example: stored CanDelete=true and CanLog=false, called with
        /// canDelete=true and logTable "LOG", gives true.
        /// </summary>
        internal bool NeedChanges(string name, bool canDelete, string logTable)
        {
            var hasChanged = CanDelete != canDelete;

            var originalCanLog = CanLog;
            var canLog = !string.IsNullOrWhiteSpace(logTable);
            hasChanged |= originalCanLog != canLog;

            return hasChanged;
        }
    }

    /// <summary>
    /// One UDO1 row linking a UDO code to a child table and its optional log table.
    /// </summary>
    [B1Table("UDO1", isSystemTable:true)]
    public class UdoLineEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("TableName")]
        public string TableName { get; set; }

        [B1Field("LogName")]
        public string LogName { get; set; }
    }
}
