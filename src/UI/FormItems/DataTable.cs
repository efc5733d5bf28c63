/*
 * Wraps an SAP Business One UI DataTable with typed getters and setters, SQL execution and object
 * mapping. Reads turn raw cells into string, bool, int, double, decimal or DateTime; empty cells
 * become 0 or DateTime.MinValue. Writes turn decimals into double and bools into "Y"/"N".
 * IB1Object instances are mapped through ObjectGeneratorHelper property maps in one of two ways:
 * cell by cell (Code), or as one XML rows document built from B1DataTableRow and B1DataTableColumn
 * (Xml), which falls back to Code if loading fails. ObjectGenerator<T> runs the reverse path and
 * builds objects from rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.DataAccess;

namespace SBO.UI.FormItems
{
    using System.Globalization;

    /// <summary>
    /// Holds the COM table and lazily caches its Rows wrapper, its UniqueId and a query cache
    /// controller. Each cache is filled on first use and kept for the life of the wrapper.
    /// </summary>
    public class B1DataTable
    {
        private readonly DataTable _innerDataTable;
        private B1DataRows _cachedRows;
        private string _cachedUniqueId;
        /// <summary>
        /// Created only the first time a HANA query runs with no parsing options, then reused for
        /// later queries on this table.
        /// </summary>
        private QueryCacheDatabaseController _queryCacheController;

        public B1DataTable(DataTable dataTable)
        {
            this._innerDataTable = dataTable;
        }

        public DataTable InnerDataTable => _innerDataTable;

        public void Clear()
        {
            this._innerDataTable.Clear();
        }

        /// <summary>
        /// Always returns the same B1DataRows instance, so the IDataRows object that instance
        /// caches is shared by every caller.
        /// </summary>
        public B1DataRows Rows => _cachedRows ?? (_cachedRows = new B1DataRows(this));

        public bool IsEmpty => InnerDataTable.IsEmpty;

        /// <summary>
        /// On a HANA connection with QueryParsingOptions.None, the text is passed through the query
        /// cache controller to get HANA SQL. In every other case it runs unchanged.
        /// </summary>
        public void ExecuteQuery(string sql, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // Convert sql to Hana if needed
            string hanaSql = sql;

            try
            {
                // Only use cached queries if not programmatically modified and if no options are set
                if (Addon.IsHanaConnection && options == QueryParsingOptions.None)
                {
                    if (this._queryCacheController == null)
                    {
                        this._queryCacheController = new QueryCacheDatabaseController();
                    }

                    hanaSql = this._queryCacheController.GetHanaFromTsql(sql);
                }

                // Raised before execution on every path. When no translation took place, the
                // original and executed SQL arguments are the same string.
                OnSqlToBeExecuted(new SqlToExecuteEventArgs(SqlToExecuteEventProvider.B1DataTable, sql, hanaSql));
                _innerDataTable.ExecuteQuery(hanaSql);
            }
            catch (Exception ex)
            {
                    // Any failure, including one from translation or from an event handler,
                    // becomes a plain Exception whose message ends with hanaSql. If translation
                    // threw, hanaSql still holds the untranslated text.
                    throw new Exception($"{ex.Message}: SQL: {hanaSql}");
            }
        }

        /// <summary>
        /// Read from the COM table once and cached. The XML load path uses it as the DataTable Uid
        /// attribute.
        /// </summary>
        public string UniqueId => _cachedUniqueId ?? (_cachedUniqueId = _innerDataTable.UniqueID);

        /// <summary>
        /// Goes through GetInnerDataTableValue, so a COM error names the column and row.
        /// </summary>
        public string GetValueAsString(string columnUid, int rowIndex)
        {
            return GetInnerDataTableValue(columnUid, rowIndex).ToString();
        }

        /// <summary>
        /// This provides a with the InnerDataTable value calls but it wraps the exceptions with more discrete information.
        /// </summary>
        /// <param name="columnUid"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private object GetInnerDataTableValue(string columnUid, int rowIndex)
        {
            try
            {
                return _innerDataTable.GetValue(columnUid, rowIndex);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // The original COMException is kept as the inner exception, and its message gets
                // the column Uid and row index appended.
                throw new System.Runtime.InteropServices.COMException($"{ex.Message} - columnUid={columnUid}, rowIndex={rowIndex}", ex);
            }
        }

        public bool GetValueAsBoolean(string columnUid, int rowIndex)
        {
            // The comparison ignores case, so "Y" and "y" give true. Any other text, including an
            // empty string, gives false.
            return GetInnerDataTableValue(columnUid, rowIndex).ToString().ToUpperInvariant() == "Y"; // SBO boolean
        }

        public DateTime GetValueAsDateTime(string columnUid, int rowIndex)
        {
            // Reads the COM table directly, so COM errors here are not given column or row detail.
            // Only a FormatException gets the raw value appended.
            object valueAsObject = _innerDataTable.GetValue(columnUid, rowIndex);

            try
            {
                // A null or empty cell gives DateTime.MinValue. For string input,
                // Convert.ToDateTime parses with the current culture.
                return valueAsObject == null || string.IsNullOrEmpty(valueAsObject.ToString()) ? DateTime.MinValue : Convert.ToDateTime(valueAsObject);
            }
            catch (FormatException formatException)
            {
                throw new FormatException($"{formatException.Message} - valueAsObject={valueAsObject}", formatException);
            }
        }

        public int GetValueAsInteger(string columnUid, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnUid, rowIndex);
            
            // An empty cell gives 0. Parsing uses the invariant culture: the string "12" gives 12,
            // while "12.5" throws. A double cell is rounded to the nearest even integer, so 12.5
            // gives 12 and 13.5 gives 14.
            return valueAsObject == null || string.IsNullOrEmpty(valueAsObject.ToString()) ? 0 : Convert.ToInt32(valueAsObject, CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(string columnUid, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnUid, rowIndex);

            // The invariant culture makes "1.5" read as one and a half whatever the UI locale is.
            // An empty cell gives 0.
            return valueAsObject == null || string.IsNullOrEmpty(valueAsObject.ToString()) ? 0 : Convert.ToDouble(valueAsObject, CultureInfo.InvariantCulture);
        }

        public decimal GetValueAsDecimal(string columnUid, int rowIndex)
        {
            // The value passes through double first, so the decimal is only as precise as a double
            // can hold.
            return Convert.ToDecimal(GetValueAsDouble(columnUid, rowIndex));
        }

        /// <summary>
        /// The column-index overloads follow the Uid versions but call the COM table directly.
        /// Their errors get no column or row detail, and the date read by index does not wrap a
        /// FormatException either.
        /// </summary>
        public string GetValueAsString(int columnIndex, int rowIndex)
        {
            return _innerDataTable.GetValue(columnIndex, rowIndex).ToString();
        }

        public bool GetValueAsBoolean(int columnIndex, int rowIndex)
        {
            return _innerDataTable.GetValue(columnIndex, rowIndex).ToString().ToUpperInvariant() == "Y"; // SBO boolean
        }

        public DateTime GetValueAsDateTime(int columnIndex, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnIndex, rowIndex);
            

            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToDateTime(valueAsObject) : DateTime.MinValue;
        }

        public int GetValueAsInteger(int columnIndex, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnIndex, rowIndex);

            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToInt32(valueAsObject, CultureInfo.InvariantCulture) : 0;
        }

        public double GetValueAsDouble(int columnIndex, int rowIndex)
        {
            object valueAsObject = _innerDataTable.GetValue(columnIndex, rowIndex);
            return valueAsObject != null && !string.IsNullOrEmpty(valueAsObject.ToString()) ? Convert.ToDouble(valueAsObject, CultureInfo.InvariantCulture) : 0;
        }

        public decimal GetValueAsDecimal(int columnIndex, int rowIndex)
        {
            return Convert.ToDecimal(GetValueAsDouble(columnIndex, rowIndex));
        }

        /// <summary>
        /// Written as a double, because the object overload passes doubles through to the COM
        /// table.
        /// </summary>
        public void SetValue(string columnUid, int rowIndex, decimal value)
        {
            SetValue(columnUid, rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
        public void SetValue(string columnUid, int rowIndex, int value)
        {
            // The cast to object selects the object overload. Without it, this call would resolve
            // back to this method.
            SetValue(columnUid, rowIndex, (object)value);
        }

        public void SetValue(string columnUid, int rowIndex, double value)
        {
            SetValue(columnUid, rowIndex, (object)value);
        }

        /// <summary>
        /// Null is stored as an empty string, and a boxed decimal is turned into a double before
        /// the write. DateTime and string values take this path unchanged.
        /// </summary>
        public void SetValue(string columnUid, int rowIndex, object value)
        {
            try
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                else if (value is decimal)
                {
                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }

                _innerDataTable.SetValue(columnUid, rowIndex, value);
            }
            catch (Exception ex)
            {
                // The wrapper's message names the column and the value after conversion. Only the
                // message of the original exception is carried over.
                throw new Exception($"Error setting datatable value for column: '{columnUid}' with value: '{value}' ({ex.Message})");
            }
        }

        /// <summary>
        /// Stores "Y" or "N", the same form GetValueAsBoolean and the XML Bool cell read and write.
        /// </summary>
        public void SetValue(string columnUid, int rowIndex, bool value)
        {
            try
            {
                _innerDataTable.SetValue(columnUid, rowIndex, value ? (object)"Y" : "N");
            }
            catch (Exception ex)
            {
                throw new Exception($"Error setting datatable value for column: '{columnUid}' with value: '{(value ? (object)"Y" : "N")}' ({ex.Message})");
            }
        }

        /// <summary>
        /// Follows the Uid-based object overload's rules for null and decimal, but addresses the
        /// column by its position.
        /// </summary>
        public void SetValue(int columnIndex, int rowIndex, object value)
        {
            try
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                else if (value is decimal)
                {
                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }

                _innerDataTable.SetValue(columnIndex, rowIndex, value);
            }
            catch (Exception ex)
            {
                throw new Exception($"Error setting datatable value for index: '{columnIndex}' with value: '{value}' ({ex.Message})");
            }
        }

        public void SetValue(int columnIndex, int rowIndex, bool value)
        {
            try
            {
                _innerDataTable.SetValue(columnIndex, rowIndex, value ? (object)"Y" : "N");
            }
            catch (Exception ex)
            {
                throw new Exception($"Error setting datatable value for index: '{columnIndex}' with value: '{(value ? (object)"Y" : "N")}' ({ex.Message})");
            }
        }

        public void CopyFrom(DataTable source)
        {
            _innerDataTable.CopyFrom(source);
        }

        public string SerializeAsXml(BoDataTableXmlSelect dataTableXmlSelect)
        {
            return InnerDataTable.SerializeAsXML(dataTableXmlSelect);
        }

        public void LoadSerializedXml(BoDataTableXmlSelect dataTableXmlSelect, string xml)
        {
            InnerDataTable.LoadSerializedXML(dataTableXmlSelect, xml);
        }

        public string GetSchema()
        {
            return InnerDataTable.GetSchema();
        }

        public string GetAsXml()
        {
            return _innerDataTable.GetAsXML();
        }

        /// <summary>
        /// Unlike Rows, this is not cached; each access asks the COM table for its Columns.
        /// </summary>
        public DataColumns Columns => _innerDataTable.Columns;

        public void LoadFromXml(string xml)
        {
            _innerDataTable.LoadFromXML(xml);
        }

        public object GetValue(string columnUid, int rowIndex)
        {
            return _innerDataTable.GetValue(columnUid, rowIndex);
        }

        public object GetValue(int columnIndex, int rowIndex)
        {
            return _innerDataTable.GetValue(columnIndex, rowIndex);
        }

        /// <summary>
        /// Turns the rows into an XML document under this table's UniqueId and loads it with the
        /// data-only selector. The XML therefore carries no column definitions, and each cell names
        /// its column by Uid.
        /// </summary>
        public void LoadData(List<B1DataTableRow> data)
        {
            // to make things more automatic the columns are build againts the table shape

            string resultAsXml = ConvertResultToXml(data, UniqueId);
            LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, resultAsXml);
        }


        /// <summary>
        /// Builds Rows/Row/Cells/Cell elements, one Cell for each column a row carries, so rows may
        /// differ in which columns they fill. A String column "Name" holding A&amp;B becomes
        /// &lt;Cell&gt;&lt;ColumnUid&gt;Name&lt;/ColumnUid&gt;&lt;Value&gt;A&amp;amp;B&lt;/Value&gt;&lt;/Cell&gt;.
        /// </summary>
        private static string ConvertResultToXml(IEnumerable<B1DataTableRow> result, string dataTableUid)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"<?xml version=""1.0"" encoding=""utf-16"" ?>");
            sb.AppendFormat(@"<DataTable Uid=""{0}"">", dataTableUid);
            sb.AppendFormat(@"<Rows>");

            foreach (B1DataTableRow dataTableRow in result)
            {
                sb.AppendFormat(@"<Row>");
                sb.AppendFormat(@"<Cells>");

                foreach (B1DataTableColumn dataTableColumn in dataTableRow.Columns)
                {
                    sb.AppendFormat(@"<Cell>");
                    sb.AppendFormat(@"<ColumnUid>{0}</ColumnUid>", dataTableColumn.Uid);
                    string val;
                    // The column's Type picks the accessor used to read its value. A Type that
                    // does not match the stored value makes the accessor's cast throw.
                    switch (dataTableColumn.Type)
                    {
                        case B1DataTableColumn.B1ColumnValueType.String:
                            val = dataTableColumn.ValueAsString;
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Integer:
                            val = dataTableColumn.ValueAsInteger.ToString(CultureInfo.InvariantCulture);
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Double:
                            // The invariant culture keeps '.' as the decimal separator whatever
                            // the UI locale is.
                            val = dataTableColumn.ValueAsDouble.ToString(CultureInfo.InvariantCulture);
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Decimal:
                            val = dataTableColumn.ValueAsDecimal.ToString(CultureInfo.InvariantCulture);
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Bool:
                            // Bools are written as "Y"/"N", the form the getters and
                            // SetValue(bool) use.
                            val = dataTableColumn.ValueAsBoolean ? "Y" : "N";
                            break;
                        case B1DataTableColumn.B1ColumnValueType.Date:
                            // Dates are written as eight digits: year, month, day, with no
                            // separators and no time part.
                            val = dataTableColumn.ValueAsDate.ToString(@"yyyyMMdd");
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("columnType");
                    }

                    // Only the value is escaped; the ColumnUid text is written as it is.
                    sb.AppendFormat(@"<Value>{0}</Value>", TransformIllegalXmlChars(val));
                    sb.AppendFormat(@"</Cell>");
                }

                sb.AppendFormat(@"</Cells>");
                sb.AppendFormat(@"</Row>");
            }

            sb.AppendFormat(@"</Rows>");
            sb.AppendFormat(@"</DataTable>");

            string final = sb.ToString();
            return final;
        }

        private static string TransformIllegalXmlChars(string data)
        {
            // Each special character is first replaced by a "$AND$" placeholder instead of "&", so
            // the later "&" pass does not escape the entities just made. The last pass turns the
            // placeholders into "&". Trace: "a<b&c" → "a$AND$lt;b&c" → "a$AND$lt;b$AND$amp;c" →
            // "a&lt;b&amp;c".
            return data.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;").Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;").Replace("$AND$", "&");
        }
        #region Event

        /// <summary>
        /// The event is static, so a handler receives SQL from every B1DataTable instance. The
        /// arguments give the provider, the original SQL and the executed SQL.
        /// </summary>
        public static event Action<SqlToExecuteEventArgs> SqlToBeExecutedEvent;

        public static void OnSqlToBeExecuted(SqlToExecuteEventArgs obj)
        {
            // With no subscribers, nothing is raised and execution goes on.
            SqlToBeExecutedEvent?.Invoke(obj);
        }
        #endregion
        #region object generation

        /// <summary>
        /// Rejects types that do not implement IB1Object. The table Uid is read from the class
        /// attribute through ObjectGeneratorHelper and then looked up in the form's DataTables.
        /// </summary>
        private static B1DataTable GetDataTableFromObject(B1Form eventForm, Type type)
        {
            // it has been decided that the objects classes do have a attribute specifying which DataTable they should use, use that instead of trying to "calculate" it
            // we need to know the uid for the datatable, we get that from the class level attribute
            if (!typeof(IB1Object).IsAssignableFrom(type))
            {
                throw new Exception("T does not have the correct interface implementation");
            }

            ObjectGeneratorHelper.B1ClassIdentiferInformation classIdentifierInfo = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.DataTable);

            B1DataTable dataTable = eventForm.DataTables[classIdentifierInfo.Uid];

            return dataTable;
        }

        /// <summary>
        /// Fills the data from the list of objects where the objects are of the same type, this allows for the filling of the data table to be "automated" using the classes and their attributes
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="objects"></param>
        /// <param name="clearBeforeAddingRecords"></param>
        public static void LoadData(B1Form eventForm, IEnumerable<IB1Object> objects, bool clearBeforeAddingRecords, B1DataTableLoadMethod loadMethod)
        {
            // If the sequence is empty, nothing happens: the table is not even cleared when
            // clearBeforeAddingRecords is true. Otherwise the table is chosen from the runtime
            // type of the first object.
            IB1Object firstOrDefault = objects.FirstOrDefault();
            if (firstOrDefault != null)
            {
                GetDataTableFromObject(eventForm, firstOrDefault.GetType()).LoadData(objects, clearBeforeAddingRecords, loadMethod);
            }
        }

        public void LoadData(IEnumerable<IB1Object> objects, bool clearBeforeAddingRecords, B1DataTableLoadMethod loadMethod)
        {
            // This clear runs before the emptiness check, so an empty sequence with
            // clearBeforeAddingRecords true leaves the table empty. This differs from the static
            // overload.
            if (clearBeforeAddingRecords)
            {
                this.Rows.Clear();
            }

            // The property map comes from the first object's type and is applied to every object.
            // The loaders enumerate objects again, so the sequence must be re-enumerable.
            IB1Object firstOrDefault = objects.FirstOrDefault();
            if (firstOrDefault != null)
            {
                // populate data
                IList<ObjectGeneratorHelper.PropertyMap> propertyIdentifierMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(firstOrDefault.GetType(), B1PropertyIdentifierType.DataTable, valueTypeThrowIfNot: true);

                switch (loadMethod)
                {
                    case B1DataTableLoadMethod.Code:
                        LoadDataViaCode(objects, propertyIdentifierMap);
                        break;
                    case B1DataTableLoadMethod.Xml:
                        LoadDataViaXml(objects, propertyIdentifierMap);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(loadMethod));
                }
            }
        }

        /// <summary>
        /// Builds one B1DataTableRow per object, with a column for each mapped property whose value
        /// is not null. A null property produces no Cell for that row.
        /// </summary>
        private void LoadDataViaXml(IEnumerable<IB1Object> objects, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            List<B1DataTableRow> objs = new List<B1DataTableRow>();

            foreach (IB1Object obj in objects)
            {
                List<B1DataTableColumn> columns = new List<B1DataTableColumn>();
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    object value = map.PropertyInfo.GetValue(obj, null);
                    if (value != null)
                    {
                        B1DataTableColumn column;
                        switch (map.ValueType)
                        {
                            case B1ValueType.String:
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (string)value);
                                break;
                            case B1ValueType.Integer:
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (int)value);
                                break;
                            case B1ValueType.Quantity:
                                // Quantity is stored as an Integer column, the same as Integer.
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (int)value);
                                break;
                            case B1ValueType.Double:
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (double)value);
                                break;
                            case B1ValueType.Decimal:
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (decimal)value);
                                break;
                            case B1ValueType.Date:
                            // A non-null DateTime? boxes as a plain DateTime, so this cast works
                            // for both date kinds. Nulls were already skipped.
                            case B1ValueType.NullableDate:
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (DateTime)value);
                                break;
                            case B1ValueType.Time:
                                // This throw happens before the try block, so a Time property gets
                                // no Code fallback; the exception reaches the caller.
                                throw new Exception(
                                    "Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                            case B1ValueType.Boolean:
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (bool)value);
                                break;
                            case B1ValueType.String2:
                                // String2 becomes an ordinary String column.
                                column = new B1DataTableColumn(map.PropertyIdentifier.Uid, (string)value);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("mapValueType");
                        }

                        columns.Add(column);
                    }
                }

                objs.Add(new B1DataTableRow(columns));
            }

            try
            {
                LoadData(objs);
            }
            catch (Exception ex)
            {
                // If the XML load fails, the error is logged, the same objects are written cell by
                // cell, and a warning is then shown on the status bar.
                Logging.Log.DefaultLog.WriteEntry($"Unable to fill data table using XML trying to fill using Code: {ex}");
                LoadDataViaCode(objects, propertyMap);
                Notification.StatusbarWarning("Unable to fill data table using XML trying to fill using Code");
            }
            
        }

        /// <summary>
        /// Appends after the existing rows. A table with 2 rows and 3 objects grows to 5, and the
        /// objects fill rows 2, 3 and 4. A null property leaves its new cell as the table created
        /// it.
        /// </summary>
        private void LoadDataViaCode(IEnumerable<IB1Object> objects, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            int index = Rows.Count;
            List<IB1Object> objectList = objects.ToList();
            // All rows are added in one call before any cell is written, so the row indexes used
            // below already exist.
            Rows.Add(objectList.Count);
                
            List<ObjectGeneratorHelper.PropertyMap> lstPropertyMap = propertyMap.ToList();

            foreach (IB1Object obj in objectList)
            {
                foreach (ObjectGeneratorHelper.PropertyMap map in lstPropertyMap)
                {
                    object value = map.PropertyInfo.GetValue(obj, null);
                    if (value != null)
                    {
                        switch (map.ValueType)
                        {
                            case B1ValueType.String:
                                // Strings, dates and String2 values take the object overload of
                                // SetValue. Decimals take the decimal overload, which writes a
                                // double.
                                SetValue(map.PropertyIdentifier.Uid, index, (string)value);
                                break;
                            case B1ValueType.Integer:
                                SetValue(map.PropertyIdentifier.Uid, index, (int)value);
                                break;
                            case B1ValueType.Quantity:
                                SetValue(map.PropertyIdentifier.Uid, index, (int)value);
                                break;
                            case B1ValueType.Double:
                                SetValue(map.PropertyIdentifier.Uid, index, (double)value);
                                break;
                            case B1ValueType.Decimal:
                                SetValue(map.PropertyIdentifier.Uid, index, (decimal)value);
                                break;
                            case B1ValueType.Date:
                                SetValue(map.PropertyIdentifier.Uid, index, (DateTime)value);
                                break;
                            case B1ValueType.NullableDate:
                                // A non-null DateTime? boxes as a DateTime, so the object overload
                                // passes a plain date to the COM table.
                                SetValue(map.PropertyIdentifier.Uid, index, (DateTime?)value);
                                break;
                            case B1ValueType.Time:
                                throw new Exception(
                                    "Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");

                            case B1ValueType.Boolean:
                                SetValue(map.PropertyIdentifier.Uid, index, (bool)value);
                                break;
                            case B1ValueType.String2:
                                SetValue(map.PropertyIdentifier.Uid, index, value);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("mapValueType");
                        }
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// The reverse of LoadData: each row becomes a new T, built with the parameterless
        /// constructor and then filled through the type's DataTable property map.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            public static List<T> GetRecords(B1Form eventForm)
            {
                B1DataTable dt = GetDataTableFromObject(eventForm, typeof(T));
                return GetRecords(dt);
            }

            public static List<T> GetRecords(B1DataTable dt)
            {
                if (dt == null)
                {
                    throw new Exception("B1DataTable was not found");
                }

                List<T> objs = new List<T>();
                // populate data
                IList<ObjectGeneratorHelper.PropertyMap> propertyIdentifierMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.DataTable, valueTypeThrowIfNot: false);
                // The count is read once, and rows 0 to count-1 each produce one object. An empty
                // table gives an empty list.
                int count = dt.Rows.Count;
                for (int index = 0; index < count; index++)
                {
                    T obj = new T();
                    GetValues(dt, index, obj, propertyIdentifierMap);

                    objs.Add(obj);
                }

                return objs;
            }



            public static T GetRecord(B1Form eventForm, int index)
            {
                B1DataTable dt = GetDataTableFromObject(eventForm, typeof(T));
                return GetRecord(dt, index);
            }

            /// <summary>
            /// The index is not range-checked here. A bad index fails inside the typed getter's
            /// table read.
            /// </summary>
            public static T GetRecord(B1DataTable dt, int index)
            {
                if (dt == null)
                {
                    throw new Exception("B1DataTable was not found");
                }

                T retObj = new T();
                IList<ObjectGeneratorHelper.PropertyMap> propertyIdentifierMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.DataTable, valueTypeThrowIfNot: true);
                GetValues(dt, index, retObj, propertyIdentifierMap);

                return retObj;
            }

            /// <summary>
            /// Sets each mapped property from the column named by its Uid, using the typed getter
            /// for its value type. Quantity is read as int and String2 as string. NullableDate has
            /// no case here, so such a map reaches the default branch and throws.
            /// </summary>
            internal static void GetValues(B1DataTable dt, int index, T obj, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    switch (map.ValueType)
                    {
                        case B1ValueType.String:
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsString(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Integer:
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Quantity:
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Double:
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsDouble(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Decimal:
                            // The decimal is read through double, so a property receives a value
                            // limited to double precision.
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsDecimal(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Date:
                            // An empty date cell sets the property to DateTime.MinValue.
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsDateTime(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.Time:
                            throw new Exception(
                                "Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                        case B1ValueType.Boolean:
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsBoolean(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case B1ValueType.String2:
                            map.PropertyInfo.SetValue(obj, dt.GetValueAsString(map.PropertyIdentifier.Uid, index), null);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("mapValueType");
                    }
                }
            }
        }

        #endregion object generation
    }

    /// <summary>
    /// A single cell for the XML load path. The value is private and the typed accessors cast it,
    /// so reading it with an accessor that does not match the stored type throws
    /// InvalidCastException.
    /// </summary>
    public class B1DataTableColumn
    {
        public string Uid { get; private set; }
        private object Value { get; set; }

        /// <summary>
        /// Set by the constructor to match the stored value. ConvertResultToXml relies on that
        /// match to choose the accessor.
        /// </summary>
        public B1ColumnValueType Type { get; set; }

        public B1DataTableColumn(string uid, string value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.String;
        }

        public B1DataTableColumn(string uid, decimal value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Decimal;
        }

        public B1DataTableColumn(string uid, int value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Integer;
        }

        public B1DataTableColumn(string uid, double value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Double;
        }

        public B1DataTableColumn(string uid, bool value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Bool;
        }

        public B1DataTableColumn(string uid, DateTime value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Date;
        }

        public string ValueAsString => (string)Value;

        public int ValueAsInteger => (int)Value;

        /// <summary>
        /// Convert accepts int, double and decimal values, so any numeric column can be read this
        /// way.
        /// </summary>
        public double ValueAsDouble => Convert.ToDouble(Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Goes through ValueAsDouble, so a Decimal column is converted to double and back before
        /// it is written to XML.
        /// </summary>
        public decimal ValueAsDecimal => Convert.ToDecimal(ValueAsDouble);

        public bool ValueAsBoolean => (bool)Value;

        public DateTime ValueAsDate => (DateTime)Value;

        /// <summary>
        /// Numbering starts at 1, so the default value 0 is not a member. ConvertResultToXml throws
        /// on any value outside these six.
        /// </summary>
        public enum B1ColumnValueType
        {
            String = 1,
            Integer = 2,
            Double = 3,
            Bool = 4,
            Date = 5,
            Decimal = 6
        }
    }
    
    /// <summary>
    /// Holds the list it is given, which is the same list instance the caller passed in.
    /// ConvertResultToXml writes its columns in list order.
    /// </summary>
    public class B1DataTableRow
    {
        public List<B1DataTableColumn> Columns { get; }

        public B1DataTableRow(List<B1DataTableColumn> columns)
        {
            Columns = columns;
        }
    }
}
