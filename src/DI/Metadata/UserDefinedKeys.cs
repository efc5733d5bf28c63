/*
 * Creates, checks and removes user-defined keys on company tables through the SAP Business One DI
 * API, backed by a lazily loaded, process-wide cache of the keys in the OUKD table. Add and
 * ExistKey strip the table prefix and compare upper-cased names against that cache. Add skips keys
 * already present, appends each new key to the cache and raises KeyAdded. Both Remove overloads
 * fetch the key object by table and numeric id and delete it; the name-based one first looks the
 * id up in OUKD by SQL. The caller's metadataChanges flag is set to true only when a change
 * succeeds, and ClearCache makes the next lookup reload from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.Logging;

namespace SBO.DI.Metadata
{
    public abstract class UserDefinedKeys
    {
        /// <summary>
        /// Null until the first lookup; its entries hold upper-cased table and key names.
        /// </summary>
        private static List<KeyEntry> _cachedUserDefinedKeys;

        internal delegate void KeyAddedDelegate(KeyAddedEventArgs e);
        /// <summary>
        /// Raised after each successful key creation with the key name, the prefix-stripped table
        /// name and the column list.
        /// </summary>
        internal static event KeyAddedDelegate KeyAdded;

        public static void Add(string keyName, string tableName, string field, bool unique, ref bool metadataChanges)
        {
            // Wraps the single column in a one-element list and delegates to the list overload
            // with retry enabled.
            Add(keyName, tableName, new List<string>() { field }, unique, ref metadataChanges);
        }

        public static void Add(string keyName, string tableName, List<string> field, bool unique, ref bool metadataChanges, bool retry = true)
        {
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);
            field = MetaDataHelper.RemoveFieldPrefix(field);

            // An existing key is left untouched and metadataChanges keeps its value.
            if (ExistKey(tableName, keyName))
                return;

            var userKeys = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);

            try
            {
                userKeys.TableName = tableName;
                userKeys.KeyName = keyName;
                var first = true;
                var keys = userKeys.Elements;

                // The first column fills the element the collection already holds, and each later
                // column appends one first, so ["A","B"] yields two elements.
                foreach (var columnAlias in field)
                {
                    if (first)
                        first = false;
                    else
                        keys.Add();

                    keys.ColumnAlias = columnAlias;
                }

                userKeys.Unique = unique ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                // A return of 0 means the DI API created the key.
                if (userKeys.Add() == 0)
                {
                    // GetAllUserDefinedKeys loads the cache if needed, so _cachedUserDefinedKeys
                    // is non-null here; the entry is appended only if it is not already listed.
                    if (!GetAllUserDefinedKeys().Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.KeyAlias == keyName.ToUpperInvariant()))
                        _cachedUserDefinedKeys.Add(new KeyEntry(tableName.ToUpperInvariant(), keyName.ToUpperInvariant()));

                    metadataChanges = true;
                    KeyAdded?.Invoke(new KeyAddedEventArgs(keyName, tableName, field.ToArray()));
                }
                else
                {
                    // On error -1120 the object is released and collected, then Add runs once more
                    // with retry false, so a second failure throws UdkException.
                    if (retry && GetLastError.ErrorNumber == -1120)
                    {
                        userKeys = null;
                        GC.Collect();

                        Log.WriteDefaultLogEntry("Retry of creating key: " + keyName);
                        Add(keyName, tableName, field, unique, ref metadataChanges, false);
                    }
                    else
                        throw new UdkException("Error adding udk", keyName, tableName, string.Join(", ", field), unique, GetLastError.ErrorNumberAndDescription);
                }
            }
            finally
            {
                // Drops the reference and forces a collection on success and on throw alike.
                userKeys = null;
                GC.Collect();
            }
        }

        public static bool ExistKey(string tableName, string keyName)
        {
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);
            // Matches by suffix: for a stripped table name "abc" and key "k1", a cached TableId
            // "@ABC" with KeyAlias "K1" counts as existing.
            return GetAllUserDefinedKeys().Any(userDefinedField => userDefinedField.TableId.EndsWith(tableName.ToUpperInvariant()) && userDefinedField.KeyAlias == keyName.ToUpperInvariant());
        }

        public static void Remove(string tableName, string keyName, ref bool metadataChanges)
        {
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);
                // A key name with no row in OUKD makes this overload return with no change and no
                // error.
                int? keyId = GetKeyId(tableName, keyName);

                if (keyId != null)
                {
                    var userKeys = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);

                    if (userKeys.GetByKey(tableName, keyId.Value))
                    {
                        // A non-zero result from Remove raises UdkException carrying the last DI
                        // error.
                        if (userKeys.Remove() != 0)
                            throw new UdkException("Error removing udk", tableName, keyName, GetLastError.ErrorNumberAndDescription);

                        metadataChanges = true;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        public static void Remove(string tableName, int keyId, ref bool metadataChanges)
        {
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);

                // Negative ids are ignored, as is an id that GetByKey cannot find.
                if (keyId >= 0)
                {
                    var userKey = (UserKeysMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserKeys);

                    if (userKey.GetByKey(tableName, keyId))
                    {
                        if (userKey.Remove() != 0)
                            throw new UdkException("Error removing udk", tableName, keyId.ToString(), GetLastError.ErrorNumberAndDescription);

                        metadataChanges = true;
                    }
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        private static int? GetKeyId(string tableName, string keyName)
        {
            lock (new object())
            {
                // EscapeSqlLiteral doubles single quotes so that names containing them stay inside
                // the string literals.
                var sqlStatement = "SELECT KeyId FROM OUKD WHERE TableName = '" + EscapeSqlLiteral(tableName) + "' AND KeyName = '" + EscapeSqlLiteral(keyName) + "'";
                string returnValue = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlStatement, QueryParsingOptions.None);

                GC.Collect();

                // A null or empty result means no matching row; otherwise the text is parsed as an
                // Int32.
                if (!string.IsNullOrEmpty(returnValue))
                    return Convert.ToInt32(returnValue);
                return null;
            }
        }

        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static IEnumerable<KeyEntry> GetAllUserDefinedKeys()
        {
            // Queries the database only while the cache is null, then reuses the same list.
            return _cachedUserDefinedKeys ?? (_cachedUserDefinedKeys = GetAllUserDefinedKeysFromDatabase());
        }

        private static List<KeyEntry> GetAllUserDefinedKeysFromDatabase()
        {
            var retVal = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<KeyEntry>().GetRecords();

            foreach (var entry in retVal)
            {
                // Upper-casing here lets Add and ExistKey compare against ToUpperInvariant inputs.
                entry.KeyAlias = entry.KeyAlias.ToUpperInvariant();
                entry.TableId = entry.TableId.ToUpperInvariant();
            }

            return retVal;
        }

        /// <summary>
        /// The next ExistKey or Add call then re-reads OUKD.
        /// </summary>
        public static void ClearCache()
        {
            _cachedUserDefinedKeys = null;
        }

        /// <summary>
        /// Maps the OUKD columns TableName and KeyName onto TableId and KeyAlias for the record
        /// generator.
        /// </summary>
        [B1Table("OUKD", null)]
        private class KeyEntry : IB1Object
        {
            public KeyEntry()
            { }

            public KeyEntry(string tableId, string keyAlias)
            {
                TableId = tableId;
                KeyAlias = keyAlias;
            }

            [B1Field("TableName", B1FieldType.Alpha, "", -1, "")]
            public string TableId { get; internal set; }

            [B1Field("KeyName", B1FieldType.Alpha, "", -1, "")]
            public string KeyAlias { get; internal set; }
        }
    }
}
