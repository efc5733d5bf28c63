/*
 * Wraps one user-defined object's DI API general service and copies attributed business objects
 * into it by reflection. An instance holds the service, the record being edited and the key
 * parameters of the last lookup. GetByKey replaces the record and stores the parameters that
 * Cancel, Close and Remove then use. The static AddUdoEntry and UpdateUdoEntry get the UDO code
 * and type from the object's class attribute, build the matching subclass, and copy header values,
 * header sub-objects and child-table lines before calling Add or Update. RemoveUdoEntry only looks
 * the record up by its key and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI.Metadata;

namespace SBO.DI
{
    /// <summary>
    /// Base for the master-data and document UDO wrappers; the static entry points choose between
    /// them from the type registered for the UDO.
    /// </summary>
    public abstract class B1UserObject
    {
        /// <summary>
        /// One general service per instance, bound to the UDO code given to the constructor; every
        /// read and write goes through it.
        /// </summary>
        private readonly GeneralService _innerGeneralService;
        /// <summary>
        /// Stays null until GetByKey runs, so Cancel, Close and Remove need a prior GetByKey.
        /// </summary>
        private GeneralDataParams _innerGeneralDataParams;
        /// <summary>
        /// Current record: an empty template from the constructor, or the record loaded by
        /// GetByKey; header indexer, Childs, Add and Update all act on it.
        /// </summary>
        private B1UserObjectLine _innerGeneralData;

        private readonly string _uid;

        /// <summary>
        /// Gets the general service for the UDO code from the shared company connection and starts
        /// with an empty general-data record, so Add can be used without a lookup.
        /// </summary>
        protected B1UserObject(string uid)
        {
            _uid = uid;
            _innerGeneralService = Connection.SboCompany.GetCompanyService().GetGeneralService(uid);

            _innerGeneralData = new B1UserObjectLine((GeneralData)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralData));
        }

        public string Uid
        {
            get { return _uid; }
        }

        /// <summary>
        /// Builds fresh key parameters, sets one key property and loads the matching record, which
        /// replaces the current one; the parameters are kept for later Cancel, Close or Remove
        /// calls.
        /// </summary>
        public void GetByKey(string property, string value)
        {
            _innerGeneralDataParams = (GeneralDataParams)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralDataParams);
            _innerGeneralDataParams.SetProperty(property, value);

            _innerGeneralData = new B1UserObjectLine(_innerGeneralService.GetByParams(_innerGeneralDataParams));
        }

        /// <summary>
        /// Saves the current record's field and line changes back through the service.
        /// </summary>
        public void Update()
        {
            _innerGeneralService.Update(_innerGeneralData.InnerGeneralData);
        }

        /// <summary>
        /// Inserts the current record and returns the key parameters the service hands back for the
        /// new entry.
        /// </summary>
        public GeneralDataParams Add()
        {
            return _innerGeneralService.Add(_innerGeneralData.InnerGeneralData);
        }

        /// <summary>
        /// Cancel, Close and Remove act on the record last loaded by GetByKey, not on the current
        /// data object.
        /// </summary>
        public void Cancel()
        {
            _innerGeneralService.Cancel(_innerGeneralDataParams);
        }

        public void Close()
        {
            _innerGeneralService.Close(_innerGeneralDataParams);
        }

        public void Remove()
        {
            _innerGeneralService.Delete(_innerGeneralDataParams);
        }

        /// <summary>
        /// Wraps the service's list of entries; each item is a key-parameter object, not a loaded
        /// record.
        /// </summary>
        public B1UserObjectCollection GetList()
        {
            return new B1UserObjectCollection(_innerGeneralService.GetList());
        }

        /// <summary>
        /// For this to work you need to add a XML API to the UDO first
        /// </summary>
        /// <param name="invokeInputString">XML Code</param>
        public InvokeParams InvokeMethod(string invokeInputString)
        {
            // Each call uses new invoke parameters and a fresh, empty general-data object as the
            // second argument; the current record is not passed.
            InvokeParams invokeParams = (InvokeParams)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsInvokeParams);
            GeneralData temp = (GeneralData)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralData);

            invokeParams.Value = invokeInputString;
            return _innerGeneralService.InvokeMethod(invokeParams, temp);
        }

        public B1UserObjectField this[string fieldUid]
        {
            get { return _innerGeneralData[fieldUid]; }
        }

        /// <summary>
        /// A new child collection is created on every access, always over the current record.
        /// </summary>
        public B1UserObjectChildCollection Childs
        {
            get { return new B1UserObjectChildCollection(_innerGeneralData); }
        }

        /// <summary>
        /// Reads the UDO's registered type straight from the OUDO table by its code, through
        /// whichever data layer the helper picks.
        /// </summary>
        public BoUDOObjType GetUserObjectType()
        {
            const string query = @"SELECT Type FROM OUDO WHERE Code = @Uid";

            DataLayerInstance instance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            DataLayerCommand command = new DataLayerCommand(query);
            command.AddParameter("@Uid", Uid);

            int i = instance.GetValueAsInteger(command);

            // The stored integer is cast directly, so it must match a BoUDOObjType value; an
            // unknown number still casts without error.
            return (BoUDOObjType) i;
        }

        /// <summary>
        /// Adds one UDO entry from an attributed object and returns the key parameters from the
        /// service. Header fields are written first, then header sub-objects and their child
        /// tables, then the object's own child tables; only then is Add called.
        /// </summary>
        public static object AddUdoEntry(IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject udo;

            // Only master-data and document UDOs are handled; any other registered type throws
            // before anything is written.
            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    udo = new B1UserObjectMasterData(uid);
                    break;

                case BoUDOObjType.boud_Document:
                    udo = new B1UserObjectDocument(uid);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("udoType");
            }

            List<ObjectGeneratorHelper.PropertyMap> headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                (@object.GetType(), B1PropertyIdentifierType.Udf, true);

            List<ObjectGeneratorHelper.SubObjectMap> headerSubObjectMap =
                ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

            // Header mode is add (false), so a B1Time of 00:00 is left unset here.
            SetHeaderValues(@object, udo, udoType, headerPropertyMap, false);

            // Each non-null header sub-object adds its own mapped fields to the same header
            // record, and its child-table lists become lines of the UDO's child tables.
            foreach (ObjectGeneratorHelper.SubObjectMap subObjectMap in headerSubObjectMap)
            {
                object headerChild = subObjectMap.PropertyInfo.GetValue(@object, null);
                if (headerChild != null)
                {
                    List<ObjectGeneratorHelper.PropertyMap> headerChildPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                        (headerChild.GetType(), B1PropertyIdentifierType.Udf, true);

                    SetHeaderValues(headerChild, udo, udoType, headerChildPropertyMap, false);

                    List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMap =
                        ObjectGeneratorHelper.GetB1PropertySubTableMap(headerChild.GetType());

                    if (subTableMap.Count > 0)
                    {
                        IB1Object @header = headerChild as IB1Object;

                        foreach (ObjectGeneratorHelper.SubTablePropertyMap map in subTableMap)
                        {
                            AddLineValues(@header, udo, map, udoType);
                        }
                    }
                }
            }

            // Child tables declared directly on the object are filled after every header
            // sub-object has been processed.
            List<ObjectGeneratorHelper.SubTablePropertyMap> lines = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());

            if (lines.Count > 0)
            {
                foreach (ObjectGeneratorHelper.SubTablePropertyMap map in lines)
                {
                    AddLineValues(@object, udo, map, udoType);
                }
            }

            // Add is called through the concrete subclass type matching udoType.
            try
            {
                switch (udoType)
                {
                    case BoUDOObjType.boud_MasterData:
                        return ((B1UserObjectMasterData)udo).Add();

                    case BoUDOObjType.boud_Document:
                        return ((B1UserObjectDocument)udo).Add();

                    default:
                        throw new ArgumentOutOfRangeException("udoType");
                }
            }            
            finally
            {
                // Runs a full garbage collection whether the service call succeeds or throws.
                GC.Collect();
            }
        }

        /// <summary>
        /// Loads the existing record by its key, rewrites header fields and reconciles child lines
        /// with the object's lists, then saves. Lines missing from the object are deleted; lines
        /// with unknown or -1 LineId are added.
        /// </summary>
        public static void UpdateUdoEntry(IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject udo;

            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    udo = new B1UserObjectMasterData(uid);
                    
                    // Master data is found by the object's Code property, documents by its
                    // DocEntry property converted to int.
                    string code = GetPrimaryMasterDataCode(@object);
                    ((B1UserObjectMasterData)udo).GetByKey(code);

                    break;

                case BoUDOObjType.boud_Document:
                    udo = new B1UserObjectDocument(uid);

                    int docEntry = GetPrimaryDocumentDataDocEntry(@object);
                    ((B1UserObjectDocument)udo).GetByKey(docEntry);

                    break;

                default:
                    throw new ArgumentOutOfRangeException("udoType");
            }

            List<ObjectGeneratorHelper.PropertyMap> headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                (@object.GetType(), B1PropertyIdentifierType.Udf, true);

            List<ObjectGeneratorHelper.SubObjectMap> headerSubObjectMap =
                ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());

            // Update mode is true, so B1Time values of 00:00 are written as well.
            SetHeaderValues(@object, udo, udoType, headerPropertyMap, true);

            foreach (ObjectGeneratorHelper.SubObjectMap subObjectMap in headerSubObjectMap)
            {
                object headerChild = subObjectMap.PropertyInfo.GetValue(@object, null);

                // A null sub-object is skipped, so its fields keep their stored values.
                if (headerChild == null)
                {
                    continue;
                }

                List<ObjectGeneratorHelper.PropertyMap> headerChildPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                    (headerChild.GetType(), B1PropertyIdentifierType.Udf, true);

                SetHeaderValues(headerChild, udo, udoType, headerChildPropertyMap, true);

                List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMap =
                    ObjectGeneratorHelper.GetB1PropertySubTableMap(headerChild.GetType());

                if (subTableMap.Count > 0)
                {
                    IB1Object @header = headerChild as IB1Object;

                    foreach (ObjectGeneratorHelper.SubTablePropertyMap map in subTableMap)
                    {
                        UpdateLineValues(@header, udo, map, udoType);
                    }
                }
            }

            List<ObjectGeneratorHelper.SubTablePropertyMap> lines = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());

            if (lines.Count > 0)
            {
                foreach (ObjectGeneratorHelper.SubTablePropertyMap map in lines)
                {
                    UpdateLineValues(@object, udo, map, udoType);
                }
            }

            // The record is saved only after all header and line changes have been made in memory.
            try
            {
                udo.Update();
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Looks the record up by its key property and deletes it; no field values are copied.
        /// </summary>
        public static void RemoveUdoEntry(IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject udo;

            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    udo = new B1UserObjectMasterData(uid);

                    string code = GetPrimaryMasterDataCode(@object);
                    ((B1UserObjectMasterData)udo).GetByKey(code);
                    break;

                case BoUDOObjType.boud_Document:
                    udo = new B1UserObjectDocument(uid);

                    int docEntry = GetPrimaryDocumentDataDocEntry(@object);
                    ((B1UserObjectDocument)udo).GetByKey(docEntry);

                    break;

                default:
                    throw new ArgumentOutOfRangeException("udoType");
            }

            // The collection runs whether Remove succeeds or throws.
            try
            {
                udo.Remove();
            }
            finally
            {
                GC.Collect();
            }

        }

        /// <summary>
        /// The property value is converted with Convert.ToInt32, so a DocEntry held as a numeric
        /// string or another integer type also works.
        /// </summary>
        private static int GetPrimaryDocumentDataDocEntry(IB1Object @object)
        {
            return Convert.ToInt32(GetPrimaryKey(@object, "DocEntry"));
        }

        private static string GetPrimaryMasterDataCode(IB1Object @object)
        {
            return GetPrimaryKey(@object, "Code");
        }

        /// <summary>
        /// Finds the mapped property whose UID equals the requested name, ignoring case (for
        /// example "docentry" matches "DocEntry"), and returns its value as a string. It throws if
        /// the object maps no such property.
        /// </summary>
        private static string GetPrimaryKey(IB1Object @object, string propertyUidToFind)
        {
            List<ObjectGeneratorHelper.PropertyMap> udfMap =
                ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Udf, true);

            ObjectGeneratorHelper.PropertyMap propertyMap = udfMap.FirstOrDefault(map => map.PropertyIdentifier.Uid.ToUpperInvariant() == propertyUidToFind.ToUpperInvariant());

            if (propertyMap == null)
            {
                throw new Exception("Could not find a property with UID = " + propertyUidToFind + " to find the UDO record");
            }

            return propertyMap.PropertyInfo.GetValue(@object, null).ToString();
        }

        /// <summary>
        /// Appends one UDO line for each item in the list property of a child table; a null list
        /// adds nothing. Each line gets the item's own fields, then the fields of each of its
        /// sub-objects.
        /// </summary>
        private static void AddLineValues(IB1Object @object, B1UserObject udo, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, BoUDOObjType udoType)
        {
            // The list property must be a generic type whose first type argument is the line
            // class, for example List<MyLine> gives MyLine.
            Type lineObjectType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];

            List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                (lineObjectType, B1PropertyIdentifierType.Udf, true);

            List<ObjectGeneratorHelper.SubObjectMap> lineSubObjectMap =
                ObjectGeneratorHelper.GetB1PropertySubObjectMap(lineObjectType);

            string childUid = subTableMap.Uid;

            // A leading "@" is removed from the table code, so "@MYLINES" becomes "MYLINES" before
            // the child lookup.
            if (childUid.StartsWith("@"))
            {
                childUid = childUid.Substring(1);
            }

            B1UserObjectLineCollection lines = udo.Childs[childUid].Lines;

            System.Collections.IList lineList = (System.Collections.IList)subTableMap.PropertyInfo.GetValue(@object, null);

            if (lineList != null)
            {
                foreach (object lineObject in lineList)
                {
                    B1UserObjectLine line = lines.Add();
                    SetUdoLine(line, linesFieldPropertyMap, lineObject, udoType);

                    // Sub-object fields are written into the same line after the line's own
                    // fields, so a sub-object field with the same UID overwrites the earlier
                    // value.
                    foreach (ObjectGeneratorHelper.SubObjectMap subObjectMap in lineSubObjectMap)
                    {
                        object lineSubObject = subObjectMap.PropertyInfo.GetValue(lineObject, null);

                        List<ObjectGeneratorHelper.PropertyMap> lineSubObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                            (lineSubObject.GetType(), B1PropertyIdentifierType.Udf, true);

                        SetUdoLine(line, lineSubObjectPropertyMap, lineSubObject, udoType);
                    }
                }
            }
        }

        /// <summary>
        /// Reconciles a child table's stored lines with the object's list, matching on LineId.
        /// Matched lines are overwritten, unmatched or -1 lines are appended, and stored lines
        /// absent from the list are deleted at the end.
        /// </summary>
        private static void UpdateLineValues(IB1Object @object, B1UserObject udo, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, BoUDOObjType udoType)
        {
            Type lineObjectType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];

            List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                (lineObjectType, B1PropertyIdentifierType.Udf, true);

            List<ObjectGeneratorHelper.SubObjectMap> lineSubObjectMap =
                ObjectGeneratorHelper.GetB1PropertySubObjectMap(lineObjectType);

            string childUid = subTableMap.Uid;

            if (childUid.StartsWith("@"))
            {
                childUid = childUid.Substring(1);
            }

            B1UserObjectLineCollection lines = udo.Childs[childUid].Lines;

            // Maps each stored line's LineId to its position in the line collection.
            System.Collections.Generic.Dictionary<int, int> uidToLineIdMap = new Dictionary<int, int>();

            for (int i = 0; i < lines.Count; i++)
            {
                // For example, stored LineIds 1, 2 and 4 give {1:0, 2:1, 4:2}. A repeated LineId
                // would make Dictionary.Add throw.
                uidToLineIdMap.Add(lines[i]["LineId"].ValueAsInteger, i);
            }

            System.Collections.IList lineList = (System.Collections.IList)subTableMap.PropertyInfo.GetValue(@object, null);

            // The line class must map a LineId property, matched without regard to case; otherwise
            // the method throws before changing any line.
            System.Reflection.PropertyInfo lineIdPropertyInfo = linesFieldPropertyMap
                .Where(map => map.PropertyIdentifier.Uid.ToUpperInvariant() == "LINEID")
                .Select(map => map.PropertyInfo).FirstOrDefault();

            if (lineIdPropertyInfo == null)
            {
                throw new Exception("Could not find a property with UID = LineId to find the UDO line record");
            }
            

            foreach (object lineObject in lineList)
            {
                // The value is unboxed to int, so the LineId property must be declared as int.
                int lineId = (int)lineIdPropertyInfo.GetValue(lineObject, null);

                // LineId -1 marks a line that exists only in the object and is appended as new.
                if (lineId == -1)
                {
                    B1UserObjectLine line = lines.Add();
                    SetUdoLine(line, linesFieldPropertyMap, lineObject, udoType);

                    foreach (ObjectGeneratorHelper.SubObjectMap subObjectMap in lineSubObjectMap)
                    {
                        object lineSubObject = subObjectMap.PropertyInfo.GetValue(lineObject, null);

                        List<ObjectGeneratorHelper.PropertyMap> lineSubObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                            (lineSubObject.GetType(), B1PropertyIdentifierType.Udf, true);

                        SetUdoLine(line, lineSubObjectPropertyMap, lineSubObject, udoType);
                    }
                }
                else if (uidToLineIdMap.ContainsKey(lineId))
                {
                    // The matched stored line is overwritten in place and dropped from the map, so
                    // it is not deleted later.
                    int index = uidToLineIdMap[lineId];
                    B1UserObjectLine line = lines[index];
                    SetUdoLine(line, linesFieldPropertyMap, lineObject, udoType);

                    foreach (ObjectGeneratorHelper.SubObjectMap subObjectMap in lineSubObjectMap)
                    {
                        object lineSubObject = subObjectMap.PropertyInfo.GetValue(lineObject, null);

                        List<ObjectGeneratorHelper.PropertyMap> lineSubObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                            (lineSubObject.GetType(), B1PropertyIdentifierType.Udf, true);

                        SetUdoLine(line, lineSubObjectPropertyMap, lineSubObject, udoType);
                    }

                    uidToLineIdMap.Remove(lineId);
                }
                else
                {
                    // A LineId that is neither -1 nor among the stored lines is also appended as a
                    // new line.
                    B1UserObjectLine line = lines.Add();
                    SetUdoLine(line, linesFieldPropertyMap, lineObject, udoType);

                    foreach (ObjectGeneratorHelper.SubObjectMap subObjectMap in lineSubObjectMap)
                    {
                        object lineSubObject = subObjectMap.PropertyInfo.GetValue(lineObject, null);

                        List<ObjectGeneratorHelper.PropertyMap> lineSubObjectPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap
                            (lineSubObject.GetType(), B1PropertyIdentifierType.Udf, true);

                        SetUdoLine(line, lineSubObjectPropertyMap, lineSubObject, udoType);
                    }
                }
            }

            // Entries left in the map are stored lines with no matching item in the object. They
            // are removed from the highest index down so earlier removals do not shift later ones.
            // With {2:1, 4:2}, index 2 is removed, then index 1; removing index 1 first would move
            // the line at index 2 down to index 1.
            foreach (int lineIndex in uidToLineIdMap.Values.OrderByDescending(x => x))
            {
                lines.Remove(lineIndex);
            }
        }

        /// <summary>
        /// Writes each mapped property of one list item into a UDO line, converting by its value
        /// type. This mirrors SetHeaderValues, but a B1Time property throws.
        /// </summary>
        private static void SetUdoLine(B1UserObjectLine objectLine,
            IEnumerable<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, object listObject, BoUDOObjType udoType)
        {
            // The two filters are combined. For document UDOs, DocEntry, LineId and VisOrder are
            // skipped; for master-data UDOs, Code, LineId and VisOrder are skipped. These fields
            // are left to the service; the update path reads LineId directly instead.
            foreach (ObjectGeneratorHelper.PropertyMap map in linesFieldPropertyMap.Where(map =>
            {
                string propertyUid = map.PropertyIdentifier.Uid.ToUpperInvariant();
                return udoType != BoUDOObjType.boud_Document || propertyUid != "DOCENTRY" && propertyUid != "LINEID" && propertyUid != "VISORDER";
            }).Where(map
                =>
            {
                string propertyUid = map.PropertyIdentifier.Uid.ToUpperInvariant();
                return udoType != BoUDOObjType.boud_MasterData || propertyUid != "CODE" && propertyUid != "LINEID" && propertyUid != "VISORDER";
            }))
            {
                B1PropertyIdentifier identifier = map.PropertyIdentifier;
                string fieldUid = identifier.Uid;

                // DoNotSetIfThisValue acts as a skip value in every branch. If it is null, the
                // field is always written; if the property equals it, the field keeps its current
                // value. For example, with a skip value of 0, an Int property holding 0 leaves the
                // field untouched.
                switch (map.ValueType)
                {
                    case B1ValueType.String:

                        // A null string becomes empty before the comparison, so a skip value of ""
                        // also suppresses nulls.
                        string stringValue = (string)(map.PropertyInfo.GetValue(listObject, null) ?? string.Empty);

                        if (identifier.DoNotSetIfThisValue == null ||
                            stringValue != (string)identifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsString = stringValue;
                        }

                        break;

                    case B1ValueType.Int:

                        int intValue = (int)map.PropertyInfo.GetValue(listObject, null);

                        if (identifier.DoNotSetIfThisValue == null ||
                            intValue != (int)identifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsInteger = intValue;
                        }

                        break;

                    case B1ValueType.B1Id:

                        // Integer IDs are written as their decimal text, for example 15 becomes
                        // "15", and the skip value is compared in the same text form.
                        string b1IdValue = ((int)map.PropertyInfo.GetValue(listObject, null)).ToString();
                        if (identifier.DoNotSetIfThisValue == null || b1IdValue != ((int)identifier.DoNotSetIfThisValue).ToString())
                        {
                            objectLine[fieldUid].ValueAsString = b1IdValue;
                        }

                        break;

                    case B1ValueType.Double:

                        double doubleValue = (double)map.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            doubleValue != (double)identifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsDouble = doubleValue;
                        }

                        break;
                    case B1ValueType.Decimal:

                        decimal decimalValue = (decimal)map.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            decimalValue != (decimal)identifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsDecimal = decimalValue;
                        }

                        break;

                    case B1ValueType.Datetime:

                        DateTime datetimeValue = (DateTime)map.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            datetimeValue != (DateTime)identifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsDateTime = datetimeValue;
                        }

                        break;

                    // Any mapped B1Time property on a line class makes every line write throw.
                    case B1ValueType.B1Time:
                        throw new Exception("Could not add B1Time to UDO as the underlying structure does not support the value type");

                    case B1ValueType.Bool:

                        bool boolValue = (bool)map.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            boolValue != (bool)identifier.DoNotSetIfThisValue)
                        {
                            // Booleans are stored as "Y" or "N" strings.
                            objectLine[fieldUid].ValueAsString = boolValue ? "Y" : "N";
                        }

                        break;

                    case B1ValueType.Null:

                        object nullValue = map.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || nullValue != (object)identifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsString = nullValue.ToString();
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException("mapValueType");

                }
            }

        }

        /// <summary>
        /// Reads the UDO code from the class's user-defined-object attribute, then looks up its
        /// type in the registry of all UDOs. The code is upper-cased for the lookup, so a code is
        /// found regardless of case, and an unregistered code throws.
        /// </summary>
        private static void GetUdoData(Type type, out string uid, out BoUDOObjType udoType)
        {
            ObjectGeneratorHelper.B1ClassIdentiferInformation information =
                ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.UserDefinedObject);

            uid = information.Uid;

            Dictionary<string, UdoEntry> udos = UserDefinedObjects.GetAllUdos();

            if (!udos.ContainsKey(uid.ToUpperInvariant()))
            {
                throw new Exception(string.Format("Could not find UDO with UID: {0} so can't determine the type", uid));
            }

            udoType = udos[uid.ToUpperInvariant()].Type;
        }

        /// <summary>
        /// Writes an object's mapped properties into the current header record by value type. The
        /// updateMode flag only changes how B1Time is handled.
        /// </summary>
        private static void SetHeaderValues(object @object, B1UserObject udo,
            BoUDOObjType udoType, List<ObjectGeneratorHelper.PropertyMap> propertyMap, bool updateMode)
        {
            // Only document UDOs filter here, skipping DocEntry and DocNum; master-data headers
            // write every mapped field, including Code.
            foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap.Where(map =>
            {
                return udoType != BoUDOObjType.boud_Document || (map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCENTRY" && map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCNUM");
            }))
            {
                B1PropertyIdentifier identifier = map.PropertyIdentifier;
                string fieldUid = identifier.Uid;

                switch (map.ValueType)
                {
                    case B1ValueType.String:

                        string stringValue = (string)(map.PropertyInfo.GetValue(@object, null) ?? string.Empty);

                        if (identifier.DoNotSetIfThisValue == null ||
                            stringValue != (string)identifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsString = stringValue;
                        }
                        
                        break;

                    case B1ValueType.Int:

                        int intValue = (int)map.PropertyInfo.GetValue(@object, null);

                        if (identifier.DoNotSetIfThisValue == null ||
                            intValue != (int)identifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsInteger = intValue;
                        }

                        break;

                    case B1ValueType.B1Id:

                        string b1IdValue = ((int)map.PropertyInfo.GetValue(@object, null)).ToString();
                        if (identifier.DoNotSetIfThisValue == null || b1IdValue != ((int) identifier.DoNotSetIfThisValue).ToString())
                        {
                            udo[fieldUid].ValueAsString = b1IdValue;
                        }

                        break;

                    case B1ValueType.Double:

                        double doubleValue = (double)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            doubleValue != (double)identifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsDouble = doubleValue;
                        }

                        break;
                    case B1ValueType.Decimal:

                        decimal decimalValue = (decimal)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            decimalValue != (decimal)identifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsDecimal = decimalValue;
                        }

                        break;

                    case B1ValueType.Datetime:

                        DateTime datetimeValue = (DateTime)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null ||
                            datetimeValue != (DateTime)identifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsDateTime = datetimeValue;
                        }

                        break;

                    case B1ValueType.B1Time:

                        // A null time is never written in either mode.
                        B1Time timeValue = (B1Time)map.PropertyInfo.GetValue(@object, null);

                        if (timeValue != null)
                        {
                            // When adding, a time of exactly 00:00 is left unset; every other time
                            // is written. When updating, every non-null time is written, including
                            // 00:00. For example, 00:30 is written in both modes.
                            if (!(!updateMode && (timeValue.Hour == 0 && timeValue.Minute == 0)))
                            {
                                try
                                {
                                    udo[fieldUid].ValueAsDateTime = timeValue.GetAsDateTime();
                                }
                                catch (Exception e)
                                {
                                    // The original exception is kept as the inner exception.
                                    throw new Exception("Error setting UDO Time Value '" + timeValue.GetAsDateTime() + "' - This is normally due to a known HANA Bug: SAP Ticket 0000613309 / 2018. Only option right now is to manually import the HANA data", e);
                                }
                            }
                        }

                        break;

                    case B1ValueType.Bool:

                        bool boolValue = (bool)map.PropertyInfo.GetValue(@object, null);

                        if (identifier.DoNotSetIfThisValue == null ||
                            boolValue != (bool)identifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsString = boolValue ? "Y" : "N";
                        }

                        break;

                    case B1ValueType.Null:

                        object nullValue = map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null || nullValue != (object)identifier.DoNotSetIfThisValue)
                        {
                            // Convert.ToString turns a null value into an empty string before it
                            // is written.
                            udo[fieldUid].ValueAsString = Convert.ToString(nullValue);
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException("mapValueType");

                }
            }
        }

    }
}
