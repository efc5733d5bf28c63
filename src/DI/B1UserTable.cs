/*
 * Wraps one SAP Business One user table, reached through the DI API company object, and maps
 * objects that implement IB1Object onto its rows and back. Each instance holds the COM UserTable
 * for one table plus lazily built caches of its Field objects, so repeated field lookups by name
 * or index reuse the same COM handles. Static record helpers build a fresh instance per call, copy
 * Code, Name and user fields from the object's reflected property map and its sub-objects, then
 * call Add, Update or Remove. Codes are either the highest numeric Code (or Name) plus one,
 * zero-padded, or a 30-character string built from a Base64 GUID. Reading goes the other way:
 * GetByKey positions the table on a record, and ObjectGenerator copies its values into new
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using SBO.AddonLogic;
using SBO.Businesslogic;
using SBO.Businesslogic;
using SBO.DI.Metadata;
using SBOLicense;

namespace SBO.DI
{
    /// <summary>
    /// A new instance starts with empty Code and Name, ready for Add; call GetByKey first to work
    /// on an existing record.
    /// </summary>
    [Obsolete("Should not be used directly anymore. Use DataLayerInstance.UserTable instead")]
    public class B1UserTable
    {
        /// <summary>
        /// Fields collection of the table, fetched once on first use by InnerUserFields and set to
        /// null in the constructor and the finalizer.
        /// </summary>
        private SAPbobsCOM.Fields _innerFields;
        /// <summary>
        /// Cache keyed by the upper-invariant field name, so lookups that differ only in case share
        /// one COM Field; guarded by lock(this).
        /// </summary>
        private Dictionary<string, SAPbobsCOM.Field> _cachedFieldsByFieldName;
        /// <summary>
        /// Separate cache keyed by position; a field reached both by name and by index is stored
        /// once in each cache.
        /// </summary>
        private Dictionary<int, SAPbobsCOM.Field> _cachedFieldsByIndex;

        ///<summary>
        /// Gets a specific usertable
        ///</summary>
        ///<param name="tableName">Name of the usertable, that you want to get. Remember only the name of the usertable is to be used (Without the @)</param>
        public B1UserTable(string tableName)
        {
            // Any failure, including an unknown table name, is rethrown as a plain Exception
            // naming the table, with the original as inner exception.
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);
                _innerFields = null;
                InnerUserTable = Connection.SboCompany.UserTables.Item(tableName);
                // Code is cleared so the object sits on no record; a failure here is swallowed,
                // while a failure clearing Name below goes to the outer catch.
                try
                {
                    InnerUserTable.Code = string.Empty;
                }
                catch
                {}
                InnerUserTable.Name = string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception("Could not find table: " + tableName, ex);
            }
        }

        /// <summary>
        /// On finalization the references to the COM objects are dropped and a full garbage
        /// collection is requested.
        /// </summary>
        ~B1UserTable()
        {
            _innerFields = null;
            InnerUserTable = null;
            GC.Collect();
        }

        /// <summary>
        /// Returns the COM Field for a name, fetching it from InnerUserFields on the first request
        /// and from the cache afterwards. The key is upper-invariant, but the first lookup passes
        /// the caller's casing to Item, so "U_Qty" then "u_qty" both return the Field fetched for
        /// "U_Qty". A failing Item call adds nothing, so the next request tries again.
        /// </summary>
        private SAPbobsCOM.Field GetCachedFieldByFieldName(string fieldName)
        {
            lock (this)
            {
                if (this._cachedFieldsByFieldName == null)
                {
                    this._cachedFieldsByFieldName = new Dictionary<string, SAPbobsCOM.Field>();
                }

                var cacheKey = fieldName.ToUpperInvariant();

                if (!this._cachedFieldsByFieldName.ContainsKey(cacheKey))
                {
                    var innerField = this.InnerUserFields.Item(fieldName);
                    this._cachedFieldsByFieldName.Add(cacheKey, innerField);
                }

                return this._cachedFieldsByFieldName[cacheKey];
            }
        }

        /// <summary>
        /// Same scheme by position: Item(index) is called once per index and the result reused for
        /// later requests.
        /// </summary>
        private SAPbobsCOM.Field GetCachedFieldByIndex(int index)
        {
            lock (this)
            {
                if (this._cachedFieldsByIndex == null)
                {
                    this._cachedFieldsByIndex = new Dictionary<int, SAPbobsCOM.Field>();
                }

                if (!this._cachedFieldsByIndex.ContainsKey(index))
                {
                    var innerField = this.InnerUserFields.Item(index);
                    this._cachedFieldsByIndex.Add(index, innerField);
                }

                return this._cachedFieldsByIndex[index];
            }
        }

        /// <summary>
        /// Lazily reads UserFields.Fields once; both caches, UserFieldCount and Reset go through
        /// this one collection.
        /// </summary>
        private SAPbobsCOM.Fields InnerUserFields => _innerFields ?? (_innerFields = InnerUserTable.UserFields.Fields);
        
        /// <summary>
        /// Counts all user tables of the connected company, not fields of this table.
        /// </summary>
        public static int UserTableCount => Connection.SboCompany.UserTables.Count;

        ///<summary>
        /// Gets a specific usertable (based of the tablename)
        /// Please use this oce you wan to create a new instance of the usertable
        ///</summary>
        ///<param name="tableName">Name of the usertable, that you want to get. Remember only the name of the usertable is to be used (Without the @)</param>
        ///<returns></returns>
        public static B1UserTable GetUserTable(string tableName)
        {
            // Only COMException is translated here; any other exception from the constructor
            // propagates unchanged.
            try
            {
                tableName = MetaDataHelper.RemoveTablePrefix(tableName);
                return new B1UserTable(tableName);
            }
            catch (COMException ex)
            {
                throw new Exception("Error getting usertable: " + tableName + " (Usertables must be referenced without the @): " + ex.Message);
            }
        }

        /// <summary>
        /// The underlying DI object; its setter is private, and it also serves as the lock object
        /// for GUID inserts.
        /// </summary>
        public SAPbobsCOM.UserTable InnerUserTable { get; private set; }

        ///<summary>
        /// Save the current xml-structure to file
        /// Useful for cross installations
        ///</summary>
        ///<param name="fileName"></param>
        public void SaveXml(ref string fileName)
        {
            // The name is passed by reference straight to the DI call, so whatever the call leaves
            // in it is visible to the caller.
            InnerUserTable.SaveXML(ref fileName);
        }

        ///<summary>
        /// Removes the UserTable
        ///</summary>
        ///<returns></returns>
        public bool Remove()
        {
            // DI returns 0 on success; any other value means failure, and details are read with
            // GetLastError, as the record helpers below do.
            return InnerUserTable.Remove() == 0;
        }

        ///<summary>
        /// Code of the usertable
        ///</summary>
        public string Code
        {
            get
            {
                return InnerUserTable.Code;
            }
            set
            {
                // Wraps the DI failure in a new COMException that names the table and the rejected
                // value, keeping the original as inner exception.
                try
                {
                    InnerUserTable.Code = value;
                }
                catch (COMException ex)
                {
                    throw new COMException("Error setting code in usertable: '" + InnerUserTable.TableName + "' with value: '" + value + "' Remember that a name can max. be 30 chars", ex);
                }
            }
        }

        ///<summary>
        /// Tablename (Max 20 letters)
        ///</summary>
        public string TableName
        {
            get { return InnerUserTable.TableName; }
        }

        ///<summary>
        /// Gets the current record with it's code
        ///</summary>
        ///<param name="code"></param>
        ///<returns></returns>
        public bool GetByKey(string code)
        {
            // Positions the table on the record with this Code and returns true when found; Code,
            // Name and all field values then reflect that record, which Update and Remove act on.
            return InnerUserTable.GetByKey(code);
        }

        ///<summary>
        /// Name of the usertable
        ///</summary>
        public string Name
        {
            get
            {
                return InnerUserTable.Name;
            }
            set
            {
                try
                {
                    InnerUserTable.Name = value;
                }
                catch (COMException ex)
                {
                    throw new COMException("Error setting name in usertable: '" + InnerUserTable.TableName + "' with value: '" + value + "' Remember that a name can max. be 30 chars", ex);
                }
            }
        }

        ///<summary>
        /// Description of the usertable
        ///</summary>
        public string TableDescription
        {
            get { return InnerUserTable.TableDescription; }
        }

        ///<summary>
        /// The xml-structure of the current usertable
        ///</summary>
        ///<returns></returns>
        public string GetAsXml()
        {
            return InnerUserTable.GetAsXML();
        }

        ///<summary>
        /// Updates the with the current data
        /// First set one a GetByKey has been made
        ///</summary>
        ///<returns></returns>
        public bool Update()
        {
            // Writes the current values back to the record last loaded by GetByKey; true when DI
            // returns 0.
            return InnerUserTable.Update() == 0;
        }

        ///<summary>
        /// Adds the object to the Database
        ///</summary>
        ///<returns></returns>
        public bool Add()
        {
            // Inserts the current values as a new row, so Code and Name must already be set; true
            // when DI returns 0.
            return InnerUserTable.Add() == 0;
        }

        ///<summary>
        /// Add the current instance of B1UserTable to the database as SAP DI not automatically gets the next number as the code
        ///</summary>
        /// 
        public bool AddWithAutoCode(bool alsoIncludeAutoName, out string newCode)
        {
            // The flag is passed as takeNameIntoAccount, so when names are generated too the
            // number is above both the highest numeric Code and Name; e.g. highest Code 41 and
            // highest Name 57 give "00000058" for both.
            newCode = GetNextAutoCodeWithLeadingZeroes(alsoIncludeAutoName);
            InnerUserTable.Code = newCode;
            if (alsoIncludeAutoName)
            {
                // Name copies the padded Code, so the record gets the same value in both columns.
                InnerUserTable.Name = InnerUserTable.Code;
            }
            return InnerUserTable.Add() == 0;
        }

        ///<summary>
        /// Add the current instance of B1UserTable to the database as SAP DI not automatically gets the next number as the code
        ///</summary>
        /// 
        public bool AddWithAutoCode(bool alsoIncludeAutoName)
        {
            // Same steps as the overload above without returning the code; read Code afterwards to
            // get it.
            var newCode = GetNextAutoCodeWithLeadingZeroes(alsoIncludeAutoName);
            InnerUserTable.Code = newCode;
            if (alsoIncludeAutoName)
            {
                InnerUserTable.Name = InnerUserTable.Code;
            }
            return InnerUserTable.Add() == 0;
        }

        ///<summary>
        /// Add the current instance of B1UserTable to the database as SAP DI not automatically gets the next number as the code
        ///</summary>
        ///<param name="alsoIncludeAutoName"></param>
        ///<param name="newCode"></param>
        public bool AddWithGuidAsCode(bool alsoIncludeAutoName, out string newCode)
        {
            // The helper makes a single Add attempt and returns its result.
            return AddWithGuidAsCodeRetrySystem(alsoIncludeAutoName, out newCode);
        }

        private bool AddWithGuidAsCodeRetrySystem(bool alsoIncludeAutoName, out string newCode)
        {
            // Locking on the COM object keeps the code assignment, the optional name and the Add
            // of one instance together for threads that share it.
            lock (InnerUserTable)
            {
                newCode = GetNextGuid();
                InnerUserTable.Code = newCode;
                if (alsoIncludeAutoName)
                {
                    InnerUserTable.Name = newCode;
                }
                return InnerUserTable.Add() == 0;
            }
        }

        ///<summary>
        /// Add the current object to the Database using a Guid as the code
        ///</summary>
        ///<param name="alsoIncludeAutoName"></param>
        public bool AddWithGuidAsCode(bool alsoIncludeAutoName)
        {
            string newCode;
            // The generated code is discarded here; read Code afterwards if it is needed.
            return AddWithGuidAsCode(alsoIncludeAutoName, out newCode);
        }

        /// <summary>
        /// Builds a 30-character key: 16 GUID bytes in Base64 give 24 characters ending in "==",
        /// then six random letters A to Z are inserted at random positions.
        /// </summary>
        public static string GetNextGuid()
        {
            var base64Guid = Convert.ToBase64String(Guid.NewGuid().ToByteArray());

            while (base64Guid.Length < 30)
            {
                // A fresh generator is seeded on each pass from another generator seeded with the
                // truncated Stopwatch timestamp.
                var rnd = new Random(new Random((int)Stopwatch.GetTimestamp()).Next());
                // 26 * NextDouble() lies in [0, 26), so adding 65 and flooring gives 65 to 90, the
                // ASCII letters A to Z; e.g. 0.5 gives 78, which is 'N'.
                char newUpperCaseLetter = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * rnd.NextDouble() + 65)));
                // The insert index is drawn from 0 to Length-1, so a letter never lands after the
                // last character but can split the trailing "==".
                base64Guid = base64Guid.Insert(rnd.Next(0, base64Guid.Length), newUpperCaseLetter.ToString());
            }
            // Each pass adds exactly one character, so a 24-character start stops at exactly 30
            // and this cut leaves it unchanged.
            if (base64Guid.Length > 30)
            {
                base64Guid = base64Guid.Substring(0, 30);
            }
            return base64Guid;
        }

        ///<summary>
        /// Saves the Current UserTable to the file specified
        ///</summary>
        ///<param name="fileName"></param>
        public void SaveToFile(string fileName)
        {
            InnerUserTable.SaveToFile(fileName);
        }

        ///<summary>
        /// The fields collection of the UserTable
        ///</summary>
        ///<param name="fieldName"></param>
        public B1UserTableField this[string fieldName]
        {
            get
            {
                try
                {
                    // Each access wraps the cached COM Field in a new B1UserTableField; lookup
                    // errors, including unknown names, come out as a COMException naming the
                    // field, with the original as inner exception.
                    return new B1UserTableField(GetCachedFieldByFieldName(fieldName));
                }
                catch (Exception ex)
                {
                    throw new COMException("Error getting field '" + fieldName + "' for B1UserTable: " + ex.Message, ex);
                }
            }
        }

        ///<summary>
        /// The fields collection of the usertable
        ///</summary>
        ///<param name="index"></param>
        public B1UserTableField this[int index]
        {
            get
            {
                try
                {
                    // An index outside the fields collection surfaces here as a COMException
                    // carrying the index.
                    return new B1UserTableField(GetCachedFieldByIndex(index));
                }
                catch (Exception ex)
                {
                    throw new COMException(string.Format("Error getting index {0} for B1UserTable: {1}", index, ex.Message), ex);
                }
            }
        }

        ///<summary>
        /// Number of user created fields
        ///</summary>
        public int UserFieldCount => InnerUserFields.Count;

        /// <summary>
        /// Returns one more than the highest numeric Code. On HANA the codes are parsed in .NET;
        /// otherwise SQL Server computes MAX(CAST(Code AS INT))+1 over rows where ISNUMERIC is 1.
        /// </summary>
        public int GetNextAutoCode()
        { 
            lock (this)
            {
                if (Addon.IsHanaConnection)
                {
                    return GetNextAutoCodeHana();
                }
                
                // The table name is concatenated into the query with the @ prefix inside brackets;
                // on an empty table MAX yields NULL, and converting that result is left to the
                // data layer.
                var nextAutoCodeQuery = "SELECT MAX(CAST(code AS INT))+1 as nextcode FROM [@" + this.InnerUserTable.TableName + "] WHERE ISNUMERIC(Code)=1";
                return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(nextAutoCodeQuery, QueryParsingOptions.Default);
            }
        }

        /// <summary>
        /// With the flag set the number is above both numeric Codes and numeric Names; without it
        /// this is the parameterless overload.
        /// </summary>
        public int GetNextAutoCode(bool takeNameValueIntoAccount)
        {
            if(takeNameValueIntoAccount)
            {
                lock (this)
                {
                    if (Addon.IsHanaConnection)
                    {
                        return GetNextAutoCodeWithNameTakenIntoAccountHana();
                    }
                    
                    // The script computes both candidates and selects the larger; e.g. Codes up to
                    // 12 and Names up to 30 give @NewCode 13 and @NewName 31, the IF is false, so
                    // 31 is returned.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(" DECLARE @NewCode INT");
                    sb.AppendFormat(" SET @NewCode = (SELECT MAX(CAST(Code AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Code)=1)", this.InnerUserTable.TableName);
                    sb.AppendFormat(" DECLARE @NewName INT");
                    sb.AppendFormat(" SET @NewName = (SELECT MAX(CAST(Name AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Name)=1)", this.InnerUserTable.TableName);
                    // If @NewName is NULL, @NewCode is returned. If only @NewCode is NULL, the
                    // comparison is not true and the ELSE branch returns @NewName.
                    sb.AppendFormat(" IF(@NewName IS NULL OR @NewCode > @NewName)");
                    sb.AppendFormat(" BEGIN");
                    sb.AppendFormat(" \tSELECT @NewCode");
                    sb.AppendFormat(" END");
                    sb.AppendFormat(" ELSE");
                    sb.AppendFormat(" BEGIN");
                    sb.AppendFormat("  SELECT @NewName");
                    sb.AppendFormat(" END");

                    return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sb.ToString(), QueryParsingOptions.Default);
                }

            }
            else
            {
                return GetNextAutoCode();
            }
        }

        /// <summary>
        /// Reads every Code as text and parses it client side, so non-numeric codes are skipped; an
        /// empty table gives 0 + 1 = 1.
        /// </summary>
        private int GetNextAutoCodeHana()
        {
            var codes = B1Recordset.GetArrayAsStrings(
                    String.Format("SELECT \"Code\" FROM \"@{0}\"", InnerUserTable.TableName), QueryParsingOptions.NoTranslation);

            return GetHighestNumberFromStringArray(codes) + 1;
        }

        /// <summary>
        /// Two queries read all Codes and all Names; e.g. Codes "00000004" and "X" with Names "9"
        /// and "abc" give max(4, 9) + 1 = 10.
        /// </summary>
        private int GetNextAutoCodeWithNameTakenIntoAccountHana()
        {
            var codes = B1Recordset.GetArrayAsStrings(
                    String.Format("SELECT \"Code\" FROM \"@{0}\"", InnerUserTable.TableName), QueryParsingOptions.NoTranslation);

            var names = B1Recordset.GetArrayAsStrings(
                 String.Format("SELECT \"Name\" FROM \"@{0}\"", InnerUserTable.TableName), QueryParsingOptions.NoTranslation);

            int highestCode = GetHighestNumberFromStringArray(codes);
            int highestName = GetHighestNumberFromStringArray(names);

            return Math.Max(highestCode, highestName) + 1;
        }

        /// <summary>
        /// int.TryParse drops non-numeric and out-of-range strings, and negatives never beat the
        /// start value 0, so the result is at least 0.
        /// </summary>
        private static int GetHighestNumberFromStringArray(string[] stringNumbers)
        {
            var highestNumber = 0;
            foreach (var stringNumber in stringNumbers)
            {
                int nr;
                if (int.TryParse(stringNumber, out nr))
                {
                    if (nr > highestNumber)
                    {
                        highestNumber = nr;
                    }
                }
            }
            return highestNumber;
        }

        /// <summary>
        /// Combines the SQL or HANA lookup with the eight-digit padding below.
        /// </summary>
        public string GetNextAutoCodeWithLeadingZeroes()
        {
            int nextAutoCode = GetNextAutoCode();
            return AddZeroesToNextCode(nextAutoCode);
        }

        public string GetNextAutoCodeWithLeadingZeroes(bool takeNameIntoAccount)
        {
            int nextAutoCode = GetNextAutoCode(takeNameIntoAccount);
            return AddZeroesToNextCode(nextAutoCode);
        }

        /// <summary>
        /// Pads to eight characters with zeros: 42 becomes "00000042", which still parses back to
        /// 42 for the next lookup; a number with more than eight digits is kept whole.
        /// </summary>
        public string AddZeroesToNextCode(int nextAutoCode)
        {
            return nextAutoCode.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// Clears Code, Name and every user field to an empty string, going straight to the fields
        /// collection rather than the caches.
        /// </summary>
        public void Reset()
        {
            InnerUserTable.Code = string.Empty;
            InnerUserTable.Name = string.Empty;
            for (int i = 0; i < InnerUserFields.Count; i++)
            {
                InnerUserFields.Item(i).Value = string.Empty;
            }
        }

        #region INSERT/UPDATE/REMOVE Object Record


        /// <summary>
        /// Adds without generating anything, so the object must supply both Code and Name.
        /// </summary>
        public static string AddRecord(IB1Object @object)
        {
            return AddRecord(@object, false, false);
        }

        /// <summary>
        /// Opens the table named by the class attribute, copies the object's mapped properties and
        /// those of each sub-object into it, then inserts. Returns the Code actually stored, which
        /// is the generated padded number when autoCode is set.
        /// </summary>
        public static string AddRecord(IB1Object @object, bool autoCode, bool autoName)
        {
            var b1UserTable = new B1UserTable(GetTableName(@object.GetType()));

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
            var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

            SetUserTableValues(@object, b1UserTable, propertyMap);
            foreach (var subObject in subObjects)
            {
                // Sub-object values must be non-null, since GetType is called on each one.
                var subObjectValue = subObject.PropertyInfo.GetValue(@object, null);

                var propertyMapSubObject = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Field, true);
                SetUserTableValues(subObjectValue, b1UserTable, propertyMapSubObject);
            }

            // Both Code and Name must be present unless generated; e.g. autoCode true with an
            // empty Name and autoName false falls to the error below.
            if ((!string.IsNullOrEmpty(b1UserTable.Code) || autoCode) && (!string.IsNullOrEmpty(b1UserTable.Name) || autoName))
            {
                if (autoCode)
                {
                    // autoName is passed on, so generated names also lift the code above the
                    // highest numeric Name.
                    if (!b1UserTable.AddWithAutoCode(autoName))
                    {
                        throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
                else
                {
                    if (!b1UserTable.Add())
                    {
                        throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
            }
            else
            {
                throw new Exception("Could not add record: Code or name was not defined");
            }
            var newKey = b1UserTable.Code;

            // A full collection is forced before returning, as in the other record helpers.
            GC.Collect();
            return newKey;
        }

        /// <summary>
        /// Like AddRecord, but any Code from the object is overwritten by a GUID-based key, so only
        /// Name is checked.
        /// </summary>
        public static string AddRecordWithGuidAsCode(IB1Object @object, bool autoName)
        {
            var b1UserTable = new B1UserTable(GetTableName(@object.GetType()));

            lock (b1UserTable.InnerUserTable)
            {
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
                var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

                SetUserTableValues(@object, b1UserTable, propertyMap);
                foreach (var subObject in subObjects)
                {
                    var subObjectValue = subObject.PropertyInfo.GetValue(@object, null);

                    var propertyMapSubObject = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Field, true);
                    SetUserTableValues(subObjectValue, b1UserTable, propertyMapSubObject);
                }

                // Passes when the mapped Name is filled or a name is to be copied from the
                // generated key.
                if (!(string.IsNullOrEmpty(b1UserTable.Name)) || autoName)
                {
                    if (!b1UserTable.AddWithGuidAsCode(autoName))
                    {
                        throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
                else
                {
                    throw new Exception("Could not add record: Code or name was not defined");
                }
                var newKey = b1UserTable.Code;

                GC.Collect();
                return newKey;
            }
        }

        /// <summary>
        /// Updates the row whose Code the object carries. An empty or missing Code makes the method
        /// return without touching the table; a Code not in the table and an empty Name both throw.
        /// </summary>
        public static void UpdateRecord(IB1Object @object)
        {
            var b1UserTable = new B1UserTable(GetTableName(@object.GetType()));

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
            var currentKey = GetCode(@object, propertyMap);
            if (!(string.IsNullOrEmpty(currentKey)))
            {
                // Loading the record first means fields the object does not map keep their stored
                // values in the Update.
                if (b1UserTable.GetByKey(currentKey))
                {
                    var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

                    SetUserTableValues(@object, b1UserTable, propertyMap);
                    foreach (var subObject in subObjects)
                    {
                        var subObjectValue = subObject.PropertyInfo.GetValue(@object, null);

                        var subObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Field, true);
                        SetUserTableValues(subObjectValue, b1UserTable, subObjectPropertyMap);
                    }
                    if (!(string.IsNullOrEmpty(b1UserTable.Name)))
                    {
                        if (!b1UserTable.Update())
                        {
                            throw new Exception("Could not update record: " + GetLastError.ErrorNumberAndDescription);
                        }
                    } else {
                      throw new Exception("Could not update record: Name was not defined");
                    }
                }
                else
                {
                    throw new Exception("Could not update record as it was not found");
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// Deletes the row with the object's Code. A missing Code throws, while a Code that is not
        /// found returns without error.
        /// </summary>
        public static void RemoveRecord(IB1Object @object)
        {
            var b1UserTable = new B1UserTable(GetTableName(@object.GetType()));

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
            var currentKey = GetCode(@object, propertyMap);
            if (!(string.IsNullOrEmpty(currentKey)))
            {
                if (b1UserTable.GetByKey(currentKey))
                {
                    if (!b1UserTable.Remove())
                    {
                        throw new Exception("Could not remove record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
            }
            else
            {
                throw new Exception("Could not remove record: Code was not defined");
            }

            GC.Collect();
        }

        /// <summary>
        /// Checks existence with its own instance, then AddRecord opens another to insert; an
        /// existing row is left unchanged.
        /// </summary>
        public static void AddRecordIfItDoesNotExist(IB1Object @object)
        {
            var type = @object.GetType();
            var tableName = GetTableName(type);
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field, true);
            var currentKey = GetCode(@object, propertyMap);

            var b1UserTable = new B1UserTable(tableName);
            if (!b1UserTable.GetByKey(currentKey))
            {
                AddRecord(@object);
            }
            GC.Collect();
        }

        /// <summary>
        /// Chooses the path by the object's Code: none means insert with a generated code (and a
        /// generated name when Name is empty), an unknown Code means insert as given, a known Code
        /// means update.
        /// </summary>
        public static void AddOrUpdateRecord(IB1Object @object)
        {
            var type = @object.GetType();
            var tableName = GetTableName(type);
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field, true);
            var currentKey = GetCode(@object, propertyMap);

            // This instance only serves the existence check; AddRecord and UpdateRecord each open
            // their own.
            var b1UserTable = new B1UserTable(tableName);

            if (string.IsNullOrEmpty(currentKey))
            {
                var name = GetName(@object, propertyMap);
                AddRecord(@object, true, string.IsNullOrEmpty(name));
            }
            else
            {
                if (!b1UserTable.GetByKey(currentKey))
                {
                    AddRecord(@object);
                }
                else
                {
                    UpdateRecord(@object);
                }
            }
            GC.Collect();
        }

        private static string GetTableName(Type type)
        {
            var tableName = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.Table).Uid;
            if (tableName.StartsWith("@"))
            {
                tableName = tableName.Substring(1);
            }
            return tableName;
        }

        /// <summary>
        /// Finds the property whose identifier is CODE in any casing and returns its value, or null
        /// when the map has none; the property must be a string, as the value is cast.
        /// </summary>
        private static string GetCode(IB1Object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            string currentCode = null;
            var codeProperty = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid.ToUpperInvariant() == "CODE");
            if (codeProperty != null)
            {
                currentCode = GetPropertyValueAsString(codeProperty.PropertyInfo, @object);
            }
            return currentCode;
        }
        /// <summary>
        /// Same lookup for NAME; AddOrUpdateRecord uses it to decide whether a name is generated.
        /// </summary>
        private static string GetName(IB1Object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            string currentName = null;
            var nameProperty = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid.ToUpperInvariant() == "NAME");
            if (nameProperty != null)
            {
                currentName = GetPropertyValueAsString(nameProperty.PropertyInfo, @object);
            }
            return currentName;
        }
        /// <summary>
        /// Copies each mapped property of the object into the table. CODE and NAME identifiers set
        /// the header properties and skip the field lookup; every other identifier is looked up by
        /// name in the user fields, and the value is unboxed to the CLR type matching its
        /// ValueType, so the property type must match.
        /// </summary>
        private static void SetUserTableValues(object @object, B1UserTable ut, IList<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            foreach (var map in propertyMap)
            {
                switch (map.PropertyIdentifier.Uid.ToUpperInvariant())
                {
                    case "CODE":
                        ut.Code = GetPropertyValueAsString(map.PropertyInfo, @object);
                        continue;
                    case "NAME":
                        ut.Name = GetPropertyValueAsString(map.PropertyInfo, @object);
                        continue;
                }

                var userField = ut[map.PropertyIdentifier.Uid];
                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        // A null string is written as empty; the error message reports the field
                        // size against the value length to point at overlong values.
                        var stringValue = ((string)map.PropertyInfo.GetValue(@object, null) ?? string.Empty);
                        try
                        {
                            userField.ValueAsString = stringValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with string-value '{1}' [Max Lenght: {2} - Used Lenght: {3}] ({4})", map.PropertyIdentifier.Uid, stringValue, userField.Size, stringValue.Length, ex.Message));
                        }
                        break;
                    case B1ValueType.Integer:
                        var intValue = (int)map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userField.ValueAsInteger = intValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with integer-value '{1}' ({2})", map.PropertyIdentifier.Uid, intValue, ex.Message));
                        }
                        break;
                    case B1ValueType.Enum:
                        // Enums are unboxed to int and stored as the number's text, e.g. a value
                        // of 3 is written as "3".
                        var enumValue = ((int)map.PropertyInfo.GetValue(@object, null)).ToString();
                        try
                        {
                            userField.Value = enumValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException("Error setting field '" + map.PropertyIdentifier.Uid + "' with enum-value '" + enumValue + "' (" + ex.Message + ")");
                        }
                        break;
                    case B1ValueType.Double:
                        var doubleValue = (double)map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userField.ValueAsDouble = doubleValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with double-value '{1}' ({2})", map.PropertyIdentifier.Uid, doubleValue, ex.Message));
                        }
                        break;
                    case B1ValueType.Decimal:
                        var decimalValue = (decimal)map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userField.ValueAsDecimal = decimalValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with decimal-value '{1}' ({2})", map.PropertyIdentifier.Uid, decimalValue, ex.Message));
                        }
                        break;
                    case B1ValueType.DateTime:
                        var dateTimeValue = (DateTime)map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userField.ValueAsDateTimeEx = dateTimeValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with DateTime-value '{1}' ({2})", map.PropertyIdentifier.Uid, dateTimeValue, ex.Message));
                        }
                        break;
                    case B1ValueType.Time:
                        var timeValue = (B1Time)map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userField.ValueAsB1Time = timeValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with B1Time-value '{1}' ({2})", map.PropertyIdentifier.Uid, timeValue, ex.Message));
                        }
                        break;
                    case B1ValueType.Boolean:
                        var boolValue = (bool)map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userField.ValueAsBool = boolValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with bool-value '{1}' ({2})", map.PropertyIdentifier.Uid, boolValue, ex.Message));
                        }
                        break;
                    case B1ValueType.Object:
                        var objectValue = map.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            // The raw property value is passed unchanged to the field's Value.
                            userField.Value = objectValue;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with object-value '{1}' ({2})", map.PropertyIdentifier.Uid, objectValue, ex.Message));
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("mapValueType");
                }
            }
        }

        /// <summary>
        /// Casts the raw value, so a non-string property throws InvalidCastException while a null
        /// value stays null.
        /// </summary>
        private static string GetPropertyValueAsString(PropertyInfo property, object @object)
        {
            return (string)property.GetValue(@object, null);
        }

        #endregion

        #region Object Generator
        /// <summary>
        /// Fills a new T from the record the table currently sits on, so GetByKey must come first.
        /// Each sub-object property gets a new instance of its declared type, assigned before its
        /// own fields are read.
        /// </summary>
        public T GenerateObject<T>() where T : new()
        {
            var returnValue = new T();
            // The new() constraint cannot demand IB1Object, so the interface is checked at
            // runtime.
            if (returnValue as IB1Object == null)
            {
                throw new Exception("T does not have the correct interface implementation");
            }
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(returnValue.GetType(), B1PropertyIdentifierType.Field, true);
            var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(returnValue.GetType());

            ObjectGenerator<T>.GetValues(this, returnValue, propertyMap);

            foreach (var subObject in subObjects)
            {
                var subObjectValue = Activator.CreateInstance(subObject.PropertyInfo.PropertyType);
                subObject.PropertyInfo.SetValue(returnValue, subObjectValue, null);

                var subObjectProperyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Field, true);
                ObjectGenerator<T>.GetValues(this, subObjectValue, subObjectProperyMap);
            }

            GC.Collect();
            return returnValue;
        }

        /// <summary>
        /// Copies an object into this instance without saving; call Add or Update afterwards.
        /// Fields the object does not map keep what the instance held.
        /// </summary>
        public void FillFromObject(IB1Object @object)
        {
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
            var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

            SetUserTableValues(@object, this, propertyMap);
            foreach (var subObject in subObjects)
            {
                var subObjectValue = subObject.PropertyInfo.GetValue(@object, null);

                var subObjectProperyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Field, true);
                SetUserTableValues(subObjectValue, this, subObjectProperyMap);
            }
        }

        public static bool HasRows(string tableName)
        {
            if (!tableName.StartsWith("@"))
            {
                tableName = "@" + tableName;
            }

            return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().HasRows(tableName);
        }

        /// <summary>
        /// Static helpers per target type: GetRecord loads by code, GetValues copies one record's
        /// fields into an object.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            /// <summary>
            /// Loads the record with this code into a new T. When it is missing and an action is
            /// given, the action gets the table instance, e.g. to add the record, and the lookup is
            /// retried once; a second miss, or no action, throws.
            /// </summary>
            public static T GetRecord(string code, Action<B1UserTable> actionIfNotFound = null)
            {
                var returnValue = new T();
                if (returnValue as IB1Object == null)
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                var b1UserTable = new B1UserTable(GetTableName(returnValue.GetType()));
                // The map is requested with false as the last argument here, while the write paths
                // and GenerateObject pass true.
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(returnValue.GetType(), B1PropertyIdentifierType.Field, false);
                var subObjects = ObjectGeneratorHelper.GetB1PropertySubObjectMap(returnValue.GetType());

                if (!b1UserTable.GetByKey(code))
                {
                    if (actionIfNotFound != null)
                    {
                        actionIfNotFound(b1UserTable);
                        if (!b1UserTable.GetByKey(code))
                        {
                            throw new Exception(string.Format("Record with code {0} was not found", code));
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("Record with code {0} was not found", code));
                    }
                }
                GetValues(b1UserTable, returnValue, propertyMap);
                foreach (var subObject in subObjects)
                {
                    var subObjectValue = Activator.CreateInstance(subObject.PropertyInfo.PropertyType);
                    subObject.PropertyInfo.SetValue(returnValue, subObjectValue, null);

                    var subObjectProperyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObjectValue.GetType(), B1PropertyIdentifierType.Field, false);
                    GetValues(b1UserTable, subObjectValue, subObjectProperyMap);
                }

                GC.Collect();
                return returnValue;
            }

            /// <summary>
            /// Reverse of SetUserTableValues: CODE and NAME come from the header properties, other
            /// identifiers from the field of the same name, read with the accessor chosen by
            /// ValueType. Enum properties are given the integer from ValueAsInteger.
            /// </summary>
            internal static void GetValues(B1UserTable ut, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                foreach (var map in propertyMap)
                {
                    switch (map.PropertyIdentifier.Uid.ToUpperInvariant())
                    {
                        case "CODE":
                            map.PropertyInfo.SetValue(@object, ut.Code, null);
                            continue;
                        case "NAME":
                            map.PropertyInfo.SetValue(@object, ut.Name, null);
                            continue;
                    }
                    var userField = ut[map.PropertyIdentifier.Uid];

                    switch (map.ValueType)
                    {
                        case B1ValueType.String:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsString, null);
                            break;
                        case B1ValueType.Integer:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsInteger, null);
                            break;
                        case B1ValueType.Enum:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsInteger, null);
                            break;
                        case B1ValueType.Double:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsDouble, null);
                            break;
                        case B1ValueType.Decimal:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsDecimal, null);
                            break;
                        case B1ValueType.DateTime:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsDateTimeEx, null);
                            break;
                        case B1ValueType.Time:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsB1Time, null);
                            break;
                        case B1ValueType.Boolean:
                            map.PropertyInfo.SetValue(@object, userField.ValueAsBool, null);
                            break;
                        case B1ValueType.Object:
                            map.PropertyInfo.SetValue(@object, userField.Value, null);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("mapValueType");
                    }
                }
            }
        }

        #endregion
    }
}
