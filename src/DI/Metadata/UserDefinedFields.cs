/*
 * Creates, enlarges, checks and removes user-defined fields in SAP Business One through the DI
 * API's UserFieldsMD object, and keeps a process-wide cache of existing fields read from CUFD. The
 * typed Add helpers fill in type, subtype, size and defaults, and all of them end in the full Add.
 * That method strips name prefixes and looks the field up in the cache. It then either enlarges an
 * existing field, or validates the input and creates the field, retrying once on DI error -1120.
 * The cache is loaded lazily on first lookup, edited in place after each successful add or remove,
 * and dropped by ClearCache so the next lookup rereads the database.
 */
using SBO.DataAccess;
using SBO.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using SAPbobsCOM;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Every member is static, so the cache and the two events are shared by all callers in the
    /// process.
    /// </summary>
    public abstract class UserDefinedFields
    {
        /// <summary>
        /// Raised only by Add, after the DI add succeeds and the cache is updated, with the
        /// prefix-stripped table and field names in their original case.
        /// </summary>
        internal static event FieldAddedDelegate FieldAdded;

        internal delegate void FieldAddedDelegate(FieldAddedEventArgs e);

        /// <summary>
        /// Raised only by UpdateSize after a successful size update, with the cached upper-cased
        /// table id and alias.
        /// </summary>
        internal static event FieldUpdatedDelegate FieldUpdated;

        internal delegate void FieldUpdatedDelegate(FieldUpdatedEventArgs e);

        /// <summary>
        /// Cache of known fields keyed by the upper-cased table id, the separator and the
        /// upper-cased alias; it is null until first read through GetAllUserDefinedFields, and null
        /// again after ClearCache.
        /// </summary>
        private static Dictionary<string, FieldEntry> _userDefinedFields;

        /// <summary>
        /// Joins table and field into one key so that different splits do not collide; for example,
        /// table AB with field C and table A with field BC give different keys.
        /// </summary>
        private const string BoyumUniqueSeparator = "_BOYUM_UNIQUE_SEPARATOR_";

        #region Validvalues

        /// <summary>
        /// Passes every option given here to Add, including the linked table and the valid values.
        /// </summary>
        [Obsolete("Please contact JDO if you use this method (Candidate for deletion)")]
        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, string linkedTable, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, defaultValue, mandatory, linkedTable, validValues, ref metadataChanges);
        }

        #endregion

        /// <summary>
        /// Alphanumeric field linked to a table, with an empty default, not mandatory and no valid
        /// values.
        /// </summary>
        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, string linkedTable, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, linkedTable, null, ref metadataChanges);
        }

        /// <summary>
        /// Plain alphanumeric field with an empty default, not mandatory, no linked table and no
        /// valid values.
        /// </summary>
        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
        }

        /// <summary>
        /// Goes to the overload that takes a linked system object, which is then set on the
        /// metadata object through reflection.
        /// </summary>
        public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, BoObjectTypes linkedSystemObject, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, linkedSystemObject, ref metadataChanges);
        }

        /// <summary>
        /// The address, phone, text, date, time, float-subtype, link and image helpers pass size
        /// -1, which DoesFieldNeedAnUpdate treats as no size, so these fields are never enlarged.
        /// </summary>
        public static void AddAddress(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, string.Empty, false, string.Empty, null, ref metadataChanges);
        }
        public static void AddAddress(string tableUid, string fieldUid, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }
        public static void AddAddress(string tableUid, string fieldUid, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        public static void AddPhone(string tableUid, string fieldUid, string description, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
        }

        public static void AddPhone(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddPhone(string tableUid, string fieldUid, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        public static void AddPhone(string tableUid, string fieldUid, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Text fields are db_Memo with no subtype; AddLink below is db_Memo with st_Link.
        /// </summary>
        public static void AddText(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddText(string tableUid, string fieldUid, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }

        public static void AddNumeric(string tableUid, string fieldUid, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
        }


        /// <summary>
        /// Without a size argument, a numeric field gets size 11.
        /// </summary>
        public static void AddNumeric(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, 11, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddNumeric(string tableUid, string fieldUid, string description, int size, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddNumeric(string tableUid, string fieldUid, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, string.Empty, false, string.Empty, validValues, ref metadataChanges);
        }

        public static void AddNumeric(string tableUid, string fieldUid, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
        }


        public static void AddDate(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Date, BoFldSubTypes.st_None, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Time is stored as db_Date with the st_Time subtype.
        /// </summary>
        public static void AddTime(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Date, BoFldSubTypes.st_Time, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Rate, sum, price, quantity, percentage and measure fields are all db_Float and differ
        /// only by subtype; SetType requires a subtype for floats.
        /// </summary>
        public static void AddRate(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Rate, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddSum(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Sum, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddPrice(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Price, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddQuantity(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Quantity, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddPercentage(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Percentage, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddMeasure(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Measurement, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddLink(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_Link, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        public static void AddImage(string tableUid, string fieldUid, string description, ref bool metadataChanges)
        {
            Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Image, string.Empty, false, string.Empty, null, ref metadataChanges);
        }

        /// <summary>
        /// Same as the full overload with no linked system object; retry defaults to true, so one
        /// retry on error -1120 is allowed.
        /// </summary>
        public static void Add(string tableUid, string fieldUid, string description, int size, BoFieldTypes type, BoFldSubTypes subType, string defaultValue, bool mandatory, string linkedTable, UserDefinedFieldsValidValues validValues, ref bool metadataChanges, bool retry = true)
        {
            Add(tableUid, fieldUid, description, size, type, subType, defaultValue, mandatory, linkedTable, validValues, null, ref metadataChanges, retry);
        }

        /// <summary>
        /// Existing fields are at most enlarged, and new ones are validated and created.
        /// metadataChanges becomes true only when the database was actually changed and is never
        /// set back to false, so callers can pass one flag through many calls.
        /// </summary>
        public static void Add(string tableUid, string fieldUid, string description, int size, BoFieldTypes type, BoFldSubTypes subType, string defaultValue, bool mandatory, string linkedTable, UserDefinedFieldsValidValues validValues, BoObjectTypes? linkedSystemObject, ref bool metadataChanges, bool retry = true)
        {
            // Prefixes are stripped first, so names given with or without them map to the same
            // cache key and the same DI names.
            tableUid = MetaDataHelper.RemoveTablePrefix(tableUid);
            fieldUid = MetaDataHelper.RemoveFieldPrefix(fieldUid);
            linkedTable = MetaDataHelper.RemoveTablePrefix(linkedTable);

            // An existing field skips CheckInput and every setting except size; its description,
            // default, mandatory flag, valid values and links are left as they are.
            FieldEntry existingField = GetField(tableUid, fieldUid);
            if (existingField != null)
            {
                // For example, if the stored edit size is 30, a request for 50 triggers an update,
                // while a request for 20 does nothing.
                if (existingField.DoesFieldNeedAnUpdate(type, size))
                {
                    UpdateSize(existingField, size, description, ref metadataChanges);
                }
                return;
            }
            // Validation runs before any DI object is created, so a bad name or description throws
            // without touching the database.
            CheckInput(tableUid, fieldUid, description, linkedTable, defaultValue, mandatory);

            var boUserFieldsMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);
            try
            {
                boUserFieldsMd.TableName = tableUid;
                boUserFieldsMd.Name = fieldUid;
                boUserFieldsMd.Description = description;
                
                boUserFieldsMd.LinkedTable = linkedTable;
                boUserFieldsMd.DefaultValue = defaultValue;
                boUserFieldsMd.Mandatory = mandatory ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                // Size and EditSize both take the requested size; the helpers that pass -1 hand
                // that value straight to the DI object.
                boUserFieldsMd.Size = size;
                boUserFieldsMd.EditSize = size;
                // The property is looked up by name on IUserFieldsMD at run time, and only when a
                // linked system object was passed.
                if (linkedSystemObject != null)
                {
                    //Command to support SBO9.2 libraries with SBO9.0
                    typeof(IUserFieldsMD).GetProperty("LinkedSystemObject")
                        .SetValue(boUserFieldsMd, linkedSystemObject.Value, null);
                }

                // SetType throws UdfTypeMatchException for a subtype that does not fit the type
                // before Add is called, so nothing is created.
                SetType(tableUid, fieldUid, boUserFieldsMd, type, subType);
                SetValidValues(boUserFieldsMd, validValues);

                // The DI Add returns 0 on success; any other result is examined through
                // GetLastError.
                if (boUserFieldsMd.Add() == 0)
                {
                    // The new cache entry carries only table and alias, so its TypeId stays null
                    // and EditSize stays 0, and DoesFieldNeedAnUpdate returns false for it until
                    // the cache is reloaded.
                    var tableIdUpper = tableUid.ToUpperInvariant();
                    var fieldAliasUpper = fieldUid.ToUpperInvariant();

                    // The key form matches GetAllUserDefinedFieldsFromDatabase; for example, table
                    // ORDR and field MyField give ORDR, the separator, then MYFIELD. The
                    // GetAllUserDefinedFields call below also loads the cache, so
                    // _userDefinedFields is not null when the entry is added.
                    var uniqueFieldKey = tableIdUpper + BoyumUniqueSeparator + fieldAliasUpper;

                    //Add to cache but only if it doesn't exist in cache
                    if (!GetAllUserDefinedFields().ContainsKey(uniqueFieldKey))
                    {
                        //Add the newly added field to the cache so we don't have to reload all cache but can just check
                        //using the cache
                        _userDefinedFields.Add(uniqueFieldKey, new FieldEntry(tableIdUpper, fieldAliasUpper));
                    }


                    // Set only on this success path; on the retry path the nested call sets it.
                    metadataChanges = true;

                    if (FieldAdded != null)
                    {
                        FieldAdded(new FieldAddedEventArgs(tableUid,fieldUid,description));
                    }
                }
                else if (retry && GetLastError.ErrorNumber == -1120)
                {
                    // Only one retry happens, because the nested call passes retry false, so a
                    // second -1120 throws UdfException. The reference is dropped and a collection
                    // forced before retrying, and the outer finally repeats this after the nested
                    // call returns.
                    boUserFieldsMd = null;
                    GC.Collect();

                    Log.WriteDefaultLogEntry("Retry of creating field: " + fieldUid + " in table: " + tableUid);
                    // The retry sends the same linked system object on the second attempt.
                    Add(tableUid, fieldUid, description, size, type, subType, defaultValue, mandatory, linkedTable, validValues, linkedSystemObject, ref metadataChanges, false);
                }
                else
                {
                    // Any other failure, or -1120 with retry false, throws with the DI error
                    // number and description.
                    throw new UdfException(fieldUid,
                                               tableUid,
                                               GetLastError.ErrorNumberAndDescription,
                                               "Error adding UDF");
                }
            }
            finally
            {
                // Dropping the reference and forcing a collection lets the runtime release the DI
                // COM object, whether Add succeeded, retried or threw.
                boUserFieldsMd = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Fetches the field by the cached table id and numeric field id; if that lookup fails, the
        /// method returns with no change and no error. The description argument is used only in the
        /// event and is not written to the field.
        /// </summary>
        private static void UpdateSize(FieldEntry fieldEntry, int newSize, string description, ref bool metadataChanges)
        {
            var boUserFieldsMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);
            try
            {
                if (!boUserFieldsMd.GetByKey(fieldEntry.TableId, fieldEntry.FieldId))
                {
                    return;
                }
                boUserFieldsMd.Size = newSize;
                boUserFieldsMd.EditSize = newSize;

                if (boUserFieldsMd.Update() == 0)
                {
                    // The cached EditSize is raised as well, so a repeated Add with the same size
                    // no longer asks for an update.
                    fieldEntry.EditSize = newSize;
                    metadataChanges = true;

                    FieldUpdated?.Invoke(new FieldUpdatedEventArgs(fieldEntry.TableId, fieldEntry.FieldAlias, description));
                }
                else
                {
                    // A failed DI update throws, and the cache and metadataChanges are left
                    // unchanged.
                    throw new UdfException(fieldEntry.FieldAlias,
                                               fieldEntry.TableId,
                                               GetLastError.ErrorNumberAndDescription,
                                               "Error updating UDF");
                }
            }
            finally
            {
                boUserFieldsMd = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Writes each pair in validValues as one DI valid value, with the key as Value and the
        /// value as Description, in enumeration order. A null argument adds none.
        /// </summary>
        private static void SetValidValues(IUserFieldsMD ufMd, UserDefinedFieldsValidValues validValues)
        {
            if (validValues == null)
            {
                return;
            }
            int index = 0;

            var valuesMd = ufMd.ValidValues;
            foreach (KeyValuePair<string, string> validValue in validValues)
            {
                valuesMd.SetCurrentLine(index);
                valuesMd.Value = validValue.Key;
                valuesMd.Description = validValue.Value;
                valuesMd.Add();
                index++;
            }
        }

        /// <summary>
        /// Alpha takes none, address, phone or image; date takes none or time; float needs rate,
        /// sum, price, quantity, percentage or measurement; memo takes none or link; numeric takes
        /// only none. A type outside these cases sets no subtype and is accepted.
        /// </summary>
        private static void SetType(string tableName, string uid, IUserFieldsMD ufMd, BoFieldTypes type, BoFldSubTypes subType)
        {
            switch (type)
            {
                case BoFieldTypes.db_Alpha:
                    if (subType == BoFldSubTypes.st_None || subType == BoFldSubTypes.st_Address || subType == BoFldSubTypes.st_Phone || subType == BoFldSubTypes.st_Image)
                    {
                        ufMd.SubType = subType;
                    }
                    else
                    {
                        throw new UdfTypeMatchException(uid, tableName, type, subType);
                    }
                    break;
                case BoFieldTypes.db_Date:
                    if (subType == BoFldSubTypes.st_None || subType == BoFldSubTypes.st_Time)
                    {
                        ufMd.SubType = subType;
                    }
                    else
                    {
                        throw new UdfTypeMatchException(uid, tableName, type, subType);
                    }
                    break;
                // Floats have no st_None branch, so db_Float with st_None is rejected.
                case BoFieldTypes.db_Float:
                    if (subType == BoFldSubTypes.st_Rate || subType == BoFldSubTypes.st_Sum || subType == BoFldSubTypes.st_Price || subType == BoFldSubTypes.st_Quantity || subType == BoFldSubTypes.st_Percentage || subType == BoFldSubTypes.st_Measurement)
                    {
                        ufMd.SubType = subType;
                    }
                    else
                    {
                        throw new UdfTypeMatchException(uid, tableName, type, subType);
                    }
                    break;
                case BoFieldTypes.db_Memo:
                    if (subType == BoFldSubTypes.st_None || subType == BoFldSubTypes.st_Link)
                    {
                        ufMd.SubType = subType;
                    }
                    else
                    {
                        throw new UdfTypeMatchException(uid, tableName, type, subType);
                    }
                    break;
                case BoFieldTypes.db_Numeric:
                    if (subType == BoFldSubTypes.st_None)
                    {
                        ufMd.SubType = subType;
                    }
                    else
                    {
                        throw new UdfTypeMatchException(uid, tableName, type, subType);
                    }
                    break;
            }

            // The type is set only after the subtype check has passed.
            ufMd.Type = type;
        }

        /// <summary>
        /// Description may be at most 80 characters, the field name 50, and the table and linked
        /// table 19 each, all measured after prefix removal. A mandatory field needs a default, and
        /// only string.Empty is rejected, so a null default with mandatory true passes this check.
        /// </summary>
        private static void CheckInput(string tableName, string uid, string description, string linkedTable, string defaultValue, bool mandatory)
        {
            if (description.Length > 80)
            {
                throw new UdfDecriptionToLongException(uid, tableName, description, 80);
            }

            if (uid.Length > 50)
            {
                throw new UdfUidToLongException(uid, tableName, 50);
            }

            if (tableName.Length > 19)
            {
                throw new UdfTableNameToLongException(uid, tableName, 19);
            }

            if (linkedTable.Length > 19)
            {
                throw new UdfLinkTableNameToLongException(uid, tableName, linkedTable, 19);
            }

            if ((defaultValue == string.Empty) & mandatory)
            {
                throw new UdfMandatoryException(uid, tableName);
            }
        }

        /// <summary>
        /// Answers from the cache, loading it from the database on first use; prefixes are stripped
        /// as in Add, so both spellings give the same answer.
        /// </summary>
        public static bool ExistField(string tableName, string uid)
        {
            tableName = MetaDataHelper.RemoveTablePrefix(tableName);
            uid = MetaDataHelper.RemoveFieldPrefix(uid);

            return GetField(tableName, uid) != null;
        }

        private static FieldEntry GetField(string tableName, string uid)
        {
            var tableIdUpper = tableName.ToUpperInvariant();
            var fieldAliasUpper = uid.ToUpperInvariant();

            var uniqueFieldKey = tableIdUpper + BoyumUniqueSeparator + fieldAliasUpper;

            var dics = GetAllUserDefinedFields();
            if (dics.ContainsKey(uniqueFieldKey))
            {
                return dics[uniqueFieldKey];
            }

            //We need to check where there is a @ in front, because UDO's
            //But we have SQLMax to make sure there is no duplicates
            uniqueFieldKey = "@" + uniqueFieldKey;
            if (dics.ContainsKey(uniqueFieldKey))
            {
                return dics[uniqueFieldKey];
            }

            return null;
        }

        /// <summary>
        /// Maps one CUFD row by attributes; setters are internal, so code outside this assembly can
        /// read cached entries but not change them.
        /// </summary>
        [B1Table("CUFD")]
        public class FieldEntry : IB1Object
        {
            public FieldEntry()
            {
            }

            /// <summary>
            /// Used for cache entries added after a successful create; FieldId, TypeId,
            /// RelatedTable and EditSize keep their default values.
            /// </summary>
            public FieldEntry(string tableId, string fieldAlias)
            {
                TableId = tableId;
                FieldAlias = fieldAlias;
            }

            [B1Field("TableID")]
            public string TableId { get; internal set; }

            [B1Field("AliasID")]
            public string FieldAlias { get; internal set; }

            [B1Field("FieldID")]
            public int FieldId { get; internal set; }

            [B1Field("TypeID")]
            public string TypeId { get; internal set; }

            [B1Field("RTable")]
            public string RelatedTable { get; internal set; }

            [B1Field("EditSize")]
            public int EditSize { get; internal set; }

            /// <summary>
            /// True only when the requested size exceeds the stored edit size of a matching alpha
            /// (TypeId A) or numeric (TypeId N) field. Size -1, a stored size of 0, a null TypeId,
            /// a type mismatch or any other type give false. For example, TypeId a, EditSize 20,
            /// db_Alpha and size 40 give true, because the TypeId check ignores case.
            /// </summary>
            public bool DoesFieldNeedAnUpdate(BoFieldTypes type, int size)
            {
                switch (type)
                {
                    case BoFieldTypes.db_Alpha:
                        if (TypeId != null && TypeId.ToUpperInvariant() == "A" && size != -1 && EditSize != 0 && EditSize < size)
                        {
                            return true;
                        }
                        break;
                    case BoFieldTypes.db_Numeric:
                        if (TypeId != null && TypeId.ToUpperInvariant() == "N" && size != -1 && EditSize != 0 && EditSize < size)
                        {
                            return true;
                        }
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// Loads the cache on the first call and keeps it until ClearCache; later calls return the
        /// same dictionary, so in-place edits by Add and Remove are seen by every lookup.
        /// </summary>
        private static Dictionary<string, FieldEntry> GetAllUserDefinedFields()
        {
            return _userDefinedFields ?? (_userDefinedFields = GetAllUserDefinedFieldsFromDatabase());
        }

        /// <summary>
        /// Reads every CUFD record through the data layer and builds the key map. Table id and
        /// alias are upper-cased in place on each entry, so cached entries hold upper-case names;
        /// when two rows give the same key, the first one read is kept.
        /// </summary>
        [NotNull]
        private static Dictionary<string, FieldEntry> GetAllUserDefinedFieldsFromDatabase()
        {
            var entries = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<FieldEntry>().GetRecords();
            var dictionary = new Dictionary<string, FieldEntry>();

            foreach (var entry in entries)
            {
                entry.FieldAlias = entry.FieldAlias.ToUpperInvariant();
                entry.TableId = entry.TableId.ToUpperInvariant();

                var uniqueTableNameKey = entry.TableId + BoyumUniqueSeparator + entry.FieldAlias;

                if (!dictionary.ContainsKey(uniqueTableNameKey))
                {
                    dictionary.Add(uniqueTableNameKey, entry);
                }
            }

            return dictionary;
        }

        /// <summary>
        /// The field id comes from a direct database query, not the cache, so removal still finds a
        /// field the cache does not hold. A missing field or a failed GetByKey returns without
        /// change. A failed DI remove throws UdfException and leaves the cache and metadataChanges
        /// as they were.
        /// </summary>
        public static void Remove(string tableName, string uid, ref bool metadataChanges)
        {
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);
                uid = MetaDataHelper.RemoveFieldPrefix(uid);

                int? fieldId = GetFieldId(tableName, uid);
                if (fieldId == null)
                {
                    return;
                }

                UserFieldsMD ufMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);

                if (!ufMd.GetByKey(tableName, fieldId.Value))
                {
                    return;
                }

                if (ufMd.Remove() != 0)
                {
                    throw new UdfException(uid, tableName, "Error removing udf: " + GetLastError.ErrorNumberAndDescription);
                }

                //Remove from cache but only if it exists

                if(_userDefinedFields != null)
                {
                    // The cache is edited only if it is already loaded, so removing never triggers
                    // a load; only the key without @ before the table id is checked.
                    var tableIdUpper = tableName.ToUpperInvariant();
                    var fieldAliasUpper = uid.ToUpperInvariant();

                    var uniqueFieldKey = tableIdUpper + BoyumUniqueSeparator + fieldAliasUpper;

                    if (_userDefinedFields.ContainsKey(uniqueFieldKey))
                    {
                        //Remove the removed field from the cache so we don't have to reload (note that we don't
                        //reload the cache here, because we need it empty for removing/adding during setup)
                        _userDefinedFields.Remove(uniqueFieldKey);
                    }
                }

                // Set after a successful DI remove, whether or not the cache held the field.
                metadataChanges = true;
            }
            finally
            {
                // A collection is forced on every exit, including the early returns and
                // exceptions.
                GC.Collect();
            }
        }

        /// <summary>
        /// Reads FieldID from CUFD for the exact table id and alias, with single quotes doubled in
        /// both. A null or empty result gives null; otherwise the text is parsed with
        /// Convert.ToInt32.
        /// </summary>
        private static int? GetFieldId(string tableName, string uid)
        {
            lock (new Object())
            {
                var query = "SELECT FieldID FROM CUFD WHERE TableID = '" + EscapeSqlValue(tableName) + "' and AliasID = '" + EscapeSqlValue(uid) + "'";

                // Queries the database through the data layer on every call, with no caching here.
                var result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(query, QueryParsingOptions.DefaultValue);
                GC.Collect();

                if (!string.IsNullOrEmpty(result))
                {
                    return Convert.ToInt32(result);
                }
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote for use inside a quoted SQL literal; for example, A'B becomes
        /// A''B, and null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Drops the cache so the next lookup rereads CUFD; entries already handed out are not
        /// affected.
        /// </summary>
        public static void ClearCache()
        {
            _userDefinedFields = null;
        }

        /// <summary>
        /// Upper-cases the names as given, with no prefix stripping and no @ fallback as in
        /// ExistField, so they must match the cached table id and alias. Returns null when no entry
        /// is found.
        /// </summary>
        public static FieldEntry GetUserDefinedField(string table, string field)
        {
            var uniqueFieldKey = table.ToUpperInvariant() + BoyumUniqueSeparator + field.ToUpperInvariant();
            var dics = GetAllUserDefinedFields();
            if (dics.ContainsKey(uniqueFieldKey))
            {
                return dics[uniqueFieldKey];
            }
            return null;
        }
    }
}
