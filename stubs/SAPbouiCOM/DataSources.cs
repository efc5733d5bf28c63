// Stand-in for the client's UI API: a form's data sources, data tables, conditions and choose-from-lists.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SAPbouiCOM
{
    /// <summary>Reads the company database: the SQLite file $SBO_COMPANY_DIR/&lt;CompanyDB&gt;.db, which the data API stand-in writes.</summary>
    internal static class Db
    {
        internal static Func<IDbConnection> Open = () =>
        {
            var company = Application.Current.Company;
            var connection = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + System.IO.Path.Combine(Company.Folder, company.DatabaseName + ".sqlite"));
            connection.Open();
            return connection;
        };

        internal static List<object[]> Query(string sql, params object[] values) => Query(sql, values, out _);

        internal static List<object[]> Query(string sql, object[] values, out List<string> columns)
        {
            using (IDbConnection connection = Open())
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    IDbDataParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                var rows = new List<object[]>();
                try
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }
                catch (System.Data.Common.DbException ex)
                {
                    throw new COMException(ex.Message, ex);
                }
                return rows;
            }
        }

        internal static string Text(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _: return "";
                case DateTime date: return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class DataSource
    {
        public UserDataSources UserDataSources { get; } = new UserDataSources();
        public DBDataSources DBDataSources { get; } = new DBDataSources();
        public DataTables DataTables { get; } = new DataTables();
    }

    public class UserDataSources
    {
        private readonly List<UserDataSource> _sources = new List<UserDataSource>();

        public int Count => _sources.Count;

        public UserDataSource Add(string uid, BoDataType dataType, int length = 0)
        {
            if (Exists(uid)) throw new COMException("User data source " + uid + " already exists");
            var source = new UserDataSource { UID = uid, DataType = dataType, Length = length };
            _sources.Add(source);
            return source;
        }

        public UserDataSource Item(object index) => index is string uid
            ? _sources.FirstOrDefault(s => s.UID == uid) ?? throw new COMException("User data source " + uid + " not found")
            : _sources[Convert.ToInt32(index)];

        internal bool Exists(string uid) => _sources.Any(s => s.UID == uid);
    }

    public class UserDataSource
    {
        private string _value = "";
        public string UID { get; internal set; }
        public BoDataType DataType { get; internal set; }
        public int Length { get; internal set; }

        public string ValueEx
        {
            get => _value;
            set
            {
                value = value ?? "";
                _value = Length > 0 && value.Length > Length && (DataType == BoDataType.dt_SHORT_TEXT || DataType == BoDataType.dt_LONG_TEXT) ? value.Substring(0, Length) : value;
            }
        }

        public string Value { get => ValueEx; set => ValueEx = value; }
    }

    public class DBDataSources
    {
        private readonly List<DBDataSource> _sources = new List<DBDataSource>();

        public int Count => _sources.Count;

        public DBDataSource Add(string tableName)
        {
            DBDataSource source = _sources.FirstOrDefault(s => s.TableName == tableName);
            if (source == null) _sources.Add(source = new DBDataSource(tableName));
            return source;
        }

        public DBDataSource Item(object index) => index is string name
            ? _sources.FirstOrDefault(s => s.TableName == name) ?? throw new COMException("DB data source " + name + " not found")
            : _sources[Convert.ToInt32(index)];
    }

    /// <summary>Records of one table of the company database, as strings; Query reads them.</summary>
    public class DBDataSource
    {
        private readonly List<string[]> _rows = new List<string[]>();

        internal DBDataSource(string tableName)
        {
            TableName = tableName;
            Fields = new Fields();
            try
            {
                foreach (object[] column in Db.Query("PRAGMA table_info(\"" + tableName.Replace("\"", "\"\"") + "\")"))
                    Fields.List.Add(new Field(Convert.ToString(column[1]), Convert.ToString(column[2])));
            }
            catch (Exception ex) when (ex is COMException || ex is DllNotFoundException || ex is TypeInitializationException)
            {
            }
        }

        public string TableName { get; }
        public Fields Fields { get; }
        public int Size => _rows.Count;
        public int Offset { get; set; }

        private int FieldIndex(object field)
        {
            int i = field is string name ? Fields.List.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) : Convert.ToInt32(field);
            if (i < 0 || i >= Fields.Count) throw new COMException("Field " + field + " not found in " + TableName);
            return i;
        }

        public string GetValue(object field, int record)
        {
            int i = FieldIndex(field);
            return record >= 0 && record < _rows.Count ? _rows[record][i] : "";
        }

        public void SetValue(object field, int record, string value)
        {
            int i = FieldIndex(field);
            if (record < 0 || record >= _rows.Count) throw new COMException("Record " + record + " out of range in " + TableName);
            _rows[record][i] = value ?? "";
        }

        public void InsertRecord(int record) => _rows.Insert(Math.Max(0, Math.Min(record, _rows.Count)), Fields.List.Select(f => "").ToArray());

        public void RemoveRecord(int record) => _rows.RemoveAt(record);

        public void Clear()
        {
            _rows.Clear();
            Offset = 0;
        }

        /// <summary>Reads the table's records that meet the conditions (all records without).</summary>
        public void Query(object conditions = null)
        {
            var values = new List<object>();
            string where = (conditions as Conditions)?.ToSql(values) ?? "";
            Clear();
            foreach (object[] row in Db.Query("SELECT * FROM \"" + TableName.Replace("\"", "\"\"") + "\"" + (where == "" ? "" : " WHERE " + where), values.ToArray(), out List<string> columns))
                _rows.Add(Fields.List.Select(f => Db.Text(row[columns.FindIndex(c => string.Equals(c, f.Name, StringComparison.OrdinalIgnoreCase))])).ToArray());
        }
    }

    public class Fields
    {
        internal readonly List<Field> List = new List<Field>();
        public int Count => List.Count;

        public Field Item(object index) => index is string name
            ? List.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new COMException("Field " + name + " not found")
            : List[Convert.ToInt32(index)];
    }

    public class Field
    {
        internal Field(string name, string sqlType)
        {
            Name = name;
            string t = (sqlType ?? "").ToUpperInvariant();
            Type = t.Contains("INT") ? BoFieldsType.ft_Integer : t.Contains("DATE") ? BoFieldsType.ft_Date
                : t.Contains("REAL") || t.Contains("NUM") || t.Contains("DEC") || t.Contains("FLOA") || t.Contains("DOUB") ? BoFieldsType.ft_Float
                : t.Contains("TEXT") && !t.Contains("(") ? BoFieldsType.ft_Text : BoFieldsType.ft_AlphaNumeric;
            int open = t.IndexOf('(');
            Size = open >= 0 && int.TryParse(t.Substring(open + 1).TrimEnd(')').Split(',')[0], out int size) ? size : 0;
        }

        public string Name { get; }
        public BoFieldsType Type { get; }
        public int Size { get; }
    }

    public class DataTables
    {
        private readonly List<DataTable> _tables = new List<DataTable>();

        public int Count => _tables.Count;

        public DataTable Add(string uid)
        {
            if (_tables.Any(t => t.UniqueID == uid)) throw new COMException("Data table " + uid + " already exists");
            var table = new DataTable(uid);
            _tables.Add(table);
            return table;
        }

        public DataTable Item(object index) => index is string uid
            ? _tables.FirstOrDefault(t => t.UniqueID == uid) ?? throw new COMException("Data table " + uid + " not found")
            : _tables[Convert.ToInt32(index)];
    }

    /// <summary>Columns and rows in memory; ExecuteQuery fills them from the company database.</summary>
    public class DataTable
    {
        internal readonly List<object[]> Data = new List<object[]>();

        internal DataTable(string uid)
        {
            UniqueID = uid;
            Columns = new DataColumns(this);
            Rows = new DataRows(this);
        }

        public string UniqueID { get; }
        public DataColumns Columns { get; }
        public DataRows Rows { get; }
        public bool IsEmpty => Data.Count == 0;
        /// <summary>The query the rows came from, if they did; a form's XML keeps it.</summary>
        internal string Query { get; private set; }

        public void Clear()
        {
            Data.Clear();
            Columns.List.Clear();
            Query = null;
        }

        /// <summary>
        /// Each column's type is guessed from the first value in that column that is not null, so a
        /// column that is null in every row becomes alphanumeric. The real data table takes column
        /// types from the query's result metadata.
        /// </summary>
        public void ExecuteQuery(string sql)
        {
            List<object[]> rows = Db.Query(sql, new object[0], out List<string> names);
            Clear();
            Query = sql;
            for (int c = 0; c < names.Count; c++)
            {
                object sample = rows.Select(r => r[c]).FirstOrDefault(v => v != null && !(v is DBNull));
                Columns.List.Add(new DataColumn(names[c], sample is long || sample is int ? BoFieldsType.ft_Integer
                    : sample is double || sample is decimal ? BoFieldsType.ft_Float : sample is DateTime ? BoFieldsType.ft_Date : BoFieldsType.ft_AlphaNumeric, 0));
            }
            foreach (object[] row in rows)
                Data.Add(row.Select((v, c) => Convert(v, Columns.List[c].Type)).ToArray());
        }

        internal static object Convert(object value, BoFieldsType type)
        {
            if (value == null || value is DBNull || (value is string s && s == ""))
                return type == BoFieldsType.ft_Integer || type == BoFieldsType.ft_ShortNumber ? 0
                    : type == BoFieldsType.ft_AlphaNumeric || type == BoFieldsType.ft_Text ? (object)"" : type == BoFieldsType.ft_Date ? (object)DateTime.MinValue : 0.0;
            switch (type)
            {
                case BoFieldsType.ft_Integer:
                case BoFieldsType.ft_ShortNumber: return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case BoFieldsType.ft_AlphaNumeric:
                case BoFieldsType.ft_Text: return Db.Text(value);
                case BoFieldsType.ft_Date:
                    return value is DateTime ? value : DateTime.ParseExact(Db.Text(value).Replace("-", "").Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
                default: return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        private int ColumnIndex(object column)
        {
            int i = column is string name ? Columns.List.FindIndex(c => c.Name == name) : System.Convert.ToInt32(column);
            if (i < 0 || i >= Columns.Count) throw new COMException("Column " + column + " not found in data table " + UniqueID);
            return i;
        }

        private object[] Row(int row) => row >= 0 && row < Data.Count ? Data[row] : throw new COMException("Row " + row + " out of range in data table " + UniqueID);

        public object GetValue(object column, int row) => Row(row)[ColumnIndex(column)];

        public void SetValue(object column, int row, object value)
        {
            int c = ColumnIndex(column);
            Row(row)[c] = Convert(value, Columns.List[c].Type);
        }

        public void CopyFrom(DataTable source)
        {
            Clear();
            Columns.List.AddRange(source.Columns.List.Select(c => new DataColumn(c.Name, c.Type, c.Size)));
            Data.AddRange(source.Data.Select(r => (object[])r.Clone()));
        }

        public string GetAsXML() => SerializeAsXML(BoDataTableXmlSelect.dxs_All);

        public string GetSchema() => SerializeAsXML(BoDataTableXmlSelect.dxs_MetaData);

        /// <summary>&lt;DataTable Uid&gt;&lt;Columns&gt;&lt;Column Uid Type MaxLength/&gt;...&lt;Rows&gt;&lt;Row&gt;&lt;Cells&gt;&lt;Cell&gt;&lt;ColumnUid/&gt;&lt;Value/&gt;</summary>
        public string SerializeAsXML(BoDataTableXmlSelect select)
        {
            var x = new XElement("DataTable", new XAttribute("Uid", UniqueID));
            if (select != BoDataTableXmlSelect.dxs_DataOnly)
                x.Add(new XElement("Columns", Columns.List.Select(c => new XElement("Column", new XAttribute("Uid", c.Name), new XAttribute("Type", (int)c.Type), new XAttribute("MaxLength", c.Size)))));
            if (select != BoDataTableXmlSelect.dxs_MetaData)
                x.Add(new XElement("Rows", Data.Select(r => new XElement("Row", new XElement("Cells", r.Select((v, i) =>
                    new XElement("Cell", new XElement("ColumnUid", Columns.List[i].Name), new XElement("Value", v is DateTime d ? d.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : Db.Text(v)))))))));
            return x.ToString();
        }

        public void LoadFromXML(string xml) => LoadSerializedXML(BoDataTableXmlSelect.dxs_All, xml);

        public void LoadSerializedXML(BoDataTableXmlSelect select, string xml)
        {
            XElement x = XElement.Parse(xml);
            if (x.Element("Columns") != null)
            {
                Clear();
                foreach (XElement c in x.Element("Columns").Elements("Column"))
                    Columns.List.Add(new DataColumn((string)c.Attribute("Uid"), (BoFieldsType)((int?)c.Attribute("Type") ?? 1), (int?)c.Attribute("MaxLength") ?? 0));
            }
            if (x.Element("Rows") == null) return;
            Data.Clear();
            foreach (XElement r in x.Element("Rows").Elements("Row"))
            {
                var row = Columns.List.Select(c => Convert(null, c.Type)).ToArray();
                foreach (XElement cell in r.Descendants("Cell"))
                {
                    int i = ColumnIndex((string)cell.Element("ColumnUid"));
                    row[i] = Convert((string)cell.Element("Value"), Columns.List[i].Type);
                }
                Data.Add(row);
            }
        }
    }

    public class DataColumns
    {
        internal readonly List<DataColumn> List = new List<DataColumn>();
        private readonly DataTable _table;

        internal DataColumns(DataTable table) { _table = table; }

        public int Count => List.Count;

        public void Add(string uid, BoFieldsType type, int size = 0)
        {
            if (List.Any(c => c.Name == uid)) throw new COMException("Column " + uid + " already exists");
            List.Add(new DataColumn(uid, type, size));
            for (int i = 0; i < _table.Data.Count; i++)
                _table.Data[i] = _table.Data[i].Concat(new[] { DataTable.Convert(null, type) }).ToArray();
        }

        public DataColumn Item(object index) => index is string name
            ? List.FirstOrDefault(c => c.Name == name) ?? throw new COMException("Column " + name + " not found")
            : List[Convert.ToInt32(index)];
    }

    public class DataColumn
    {
        internal DataColumn(string name, BoFieldsType type, int size) { Name = name; Type = type; Size = size; }
        public string Name { get; }
        public BoFieldsType Type { get; }
        internal int Size { get; }
    }

    public interface IDataRows
    {
        int Count { get; }
        int Offset { get; set; }
        void Add(int count = 1);
        void Remove(int row);
        void Clear();
    }

    public class DataRows : IDataRows
    {
        private readonly DataTable _table;
        internal DataRows(DataTable table) { _table = table; }

        public int Count => _table.Data.Count;
        public int Offset { get; set; }

        public void Add(int count = 1)
        {
            for (int i = 0; i < count; i++) _table.Data.Add(_table.Columns.List.Select(c => DataTable.Convert(null, c.Type)).ToArray());
        }

        public void Remove(int row) => _table.Data.RemoveAt(row);
        public void Clear() => _table.Data.Clear();
    }

    public class Conditions
    {
        private readonly List<Condition> _conditions = new List<Condition>();

        public int Count => _conditions.Count;

        public Condition Add()
        {
            var condition = new Condition();
            _conditions.Add(condition);
            return condition;
        }

        public Condition Item(int index) => _conditions[index];

        /// <summary>&lt;conditions&gt;&lt;condition alias bracket_open_num bracket_close_num compare_fields compared_field_alias cond_value cond_end_val operation relationship use_result/&gt;</summary>
        public void LoadFromXML(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            _conditions.Clear();
            foreach (XmlElement e in doc.GetElementsByTagName("condition"))
            {
                Condition c = Add();
                c.Alias = e.GetAttribute("alias");
                c.BracketOpenNum = int.TryParse(e.GetAttribute("bracket_open_num"), out int open) ? open : 0;
                c.BracketCloseNum = int.TryParse(e.GetAttribute("bracket_close_num"), out int close) ? close : 0;
                c.CompareFields = e.GetAttribute("compare_fields") == "1";
                c.ComparedAlias = e.GetAttribute("compared_field_alias");
                c.CondVal = e.GetAttribute("cond_value");
                c.CondEndVal = e.GetAttribute("cond_end_val");
                c.Operation = (BoConditionOperation)(int.TryParse(e.GetAttribute("operation"), out int op) ? op : 0);
                c.Relationship = (BoConditionRelationship)(int.TryParse(e.GetAttribute("relationship"), out int rel) ? rel : 0);
                c.UseResult = e.GetAttribute("use_result") == "1";
            }
        }

        public string GetAsXML()
        {
            var x = new XElement("conditions", _conditions.Select(c => new XElement("condition",
                new XAttribute("alias", c.Alias), new XAttribute("bracket_close_num", c.BracketCloseNum), new XAttribute("bracket_open_num", c.BracketOpenNum),
                new XAttribute("compare_fields", c.CompareFields ? 1 : 0), new XAttribute("compared_field_alias", c.ComparedAlias),
                new XAttribute("cond_end_val", c.CondEndVal), new XAttribute("cond_value", c.CondVal), new XAttribute("operation", (int)c.Operation),
                new XAttribute("relationship", (int)c.Relationship), new XAttribute("use_result", c.UseResult ? 1 : 0))));
            return "<?xml version=\"1.0\" encoding=\"UTF-16\"?>" + x;
        }

        /// <summary>The conditions as an SQL condition; the values become parameters @p0, @p1, ...</summary>
        internal string ToSql(List<object> values)
        {
            var sb = new StringBuilder();
            foreach (Condition c in _conditions)
            {
                sb.Append(new string('(', Math.Max(0, c.BracketOpenNum)));
                // Only co_NOT_EQUAL gives "<>" here, and every other operation, including ranges,
                // greater/less and contains, becomes an equality test. CondEndVal and UseResult
                // are ignored. The real UI API applies all these operations, using CondEndVal as
                // the upper bound of a between condition.
                sb.Append(Quote(c.Alias)).Append(c.Operation == BoConditionOperation.co_NOT_EQUAL ? " <> " : " = ");
                if (c.CompareFields) sb.Append(Quote(c.ComparedAlias));
                else
                {
                    sb.Append("@p" + values.Count);
                    values.Add(c.CondVal);
                }
                sb.Append(new string(')', Math.Max(0, c.BracketCloseNum)));
                if (c.Relationship != BoConditionRelationship.cr_NONE) sb.Append(c.Relationship == BoConditionRelationship.cr_OR ? " OR " : " AND ");
            }
            return sb.ToString();
        }

        private static string Quote(string name) => "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
    }

    public class ConditionsClass : Conditions { }

    public class Condition
    {
        public string Alias { get; set; } = "";
        public int BracketOpenNum { get; set; }
        public int BracketCloseNum { get; set; }
        public bool CompareFields { get; set; }
        public string ComparedAlias { get; set; } = "";
        public string CondVal { get; set; } = "";
        public string CondEndVal { get; set; } = "";
        public BoConditionOperation Operation { get; set; } = BoConditionOperation.co_EQUAL;
        public BoConditionRelationship Relationship { get; set; }
        public bool UseResult { get; set; }
    }

    /// <summary>
    /// This collection has no Add, so choose-from-lists cannot be created through it, whereas the
    /// real collection adds one from ChooseFromListCreationParams.
    /// </summary>
    public class ChooseFromListCollection
    {
        private readonly List<ChooseFromList> _lists = new List<ChooseFromList>();
        public int Count => _lists.Count;

        public ChooseFromList Item(object index) => index is string uid
            ? _lists.FirstOrDefault(l => l.UniqueID == uid) ?? throw new COMException("Choose-from-list " + uid + " not found")
            : _lists[Convert.ToInt32(index)];
    }

    public class ChooseFromList
    {
        private Conditions _conditions = new Conditions();
        public string UniqueID { get; internal set; }
        public string ObjectType { get; internal set; }
        public bool IsSystem { get; internal set; }
        public Conditions GetConditions() => _conditions;
        public void SetConditions(Conditions conditions) => _conditions = conditions ?? new Conditions();
    }
}
