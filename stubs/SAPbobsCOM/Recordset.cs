// Stand-in for the ERP's data API (SAPbobsCOM): the recordset, running the project's SQL on the SQLite company database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface Command
    {

    }

    public interface IField
    {
        string DefaultValue { get; }
        string Description { get; }
        BoYesNoEnum IsNull();
        string LinkedTable { get; }
        BoYesNoEnum Mandatory { get; }
        string Name { get; }
        int Size { get; }
        BoFldSubTypes SubType { get; }
        BoFieldTypes Type { get; }
        ValidValues ValidValues { get; }
        object Value { get; set; }
    }

    public interface Field : IField { }

    public interface Fields
    {
        int Count { get; }
        Field Item(object index);
    }

    public interface IRecordset
    {
        Command Command { get; }
        void DoQuery(string query);
        bool EoF { get; }
        Fields Fields { get; }
        string GetAsXML();
        void MoveFirst();
        void MoveLast();
        void MoveNext();
        void MovePrevious();
        int RecordCount { get; }
        void SaveToFile(string fileName);
        void SaveXML(ref string xml);
    }

    public interface Recordset : IRecordset { }

    public interface ValidValues
    {

    }


    public class RecordsetClass : Recordset
    {
        private readonly CompanyClass _company;
        private string[] _names = new string[0];
        private string[] _types = new string[0];
        private List<object[]> _rows = new List<object[]>();
        private int _position;

        public RecordsetClass(CompanyClass company) { _company = company; }

        public Command Command => null;
        public bool EoF => _position >= _rows.Count;
        public int RecordCount => _rows.Count;
        public Fields Fields => new FieldsClass(Enumerable.Range(0, _names.Length).Select(i => (Field)new FieldClass(
            _names[i], Sql.TypeOf(_types[i], _rows.Select(r => r[i]).FirstOrDefault(v => v != null)),
            () => EoF ? null : _rows[_position][i], v => throw new COMException("A recordset field is read-only", -1))).ToList());

        /// <summary>Runs the SQL; an error throws a COMException, as the data API does.</summary>
        public void DoQuery(string query) => Query(Sql.Translate(query));

        /// <summary>Runs the stand-in's own SQL, with its values as parameters @p0, @p1, ...</summary>
        internal RecordsetClass Query(string sql, params object[] args)
        {
            try
            {
                using var cmd = _company.Command(sql, args);
                using var reader = cmd.ExecuteReader();
                var names = new string[reader.FieldCount];
                var types = new string[reader.FieldCount];
                for (var i = 0; i < names.Length; i++)
                {
                    names[i] = reader.GetName(i);
                    types[i] = reader.GetDataTypeName(i);
                }
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[names.Length];
                    for (var i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
                _names = names;
                _types = types;
                _rows = rows;
                _position = 0;
                _company.SetError(0, string.Empty);
                return this;
            }
            catch (SqliteException e)
            {
                _company.SetError(-10, e.Message);
                throw new COMException(e.Message, -10);
            }
        }

        internal void Load(string[] names, List<object[]> rows)
        {
            _names = names;
            _types = new string[names.Length];
            _rows = rows;
            _position = 0;
        }

        public void MoveFirst() => _position = 0;
        public void MoveLast() => _position = Math.Max(0, _rows.Count - 1);
        public void MoveNext() => _position = Math.Min(_rows.Count, _position + 1);
        public void MovePrevious() => _position = Math.Max(0, _position - 1);

        public string GetAsXML()
        {
            var xml = new StringBuilder("<Recordset><Rows>");
            var fields = Fields;
            foreach (var row in _rows)
            {
                xml.Append("<Row><Fields>");
                for (var i = 0; i < _names.Length; i++)
                {
                    xml.Append("<Field><Alias>").Append(SecurityElement.Escape(_names[i])).Append("</Alias><Value>")
                        .Append(SecurityElement.Escape(Sql.Display(fields.Item(i).Type, row[i]))).Append("</Value></Field>");
                }
                xml.Append("</Fields></Row>");
            }
            return xml.Append("</Rows></Recordset>").ToString();
        }

        public void SaveXML(ref string xml) => xml = GetAsXML();
        public void SaveToFile(string fileName) => File.WriteAllText(fileName, GetAsXML());
    }

    public class FieldsClass : Fields
    {
        private readonly List<Field> _fields;

        public FieldsClass(List<Field> fields) { _fields = fields; }

        public int Count => _fields.Count;

        /// <summary>A field by position or by name; an unknown one throws a COMException.</summary>
        public Field Item(object index)
        {
            var field = index is string name
                ? _fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
                : Convert.ToInt32(index) >= 0 && Convert.ToInt32(index) < _fields.Count ? _fields[Convert.ToInt32(index)] : null;
            return field ?? throw new COMException("Invalid field name or index: " + index, -1);
        }
    }

    /// <summary>A field read and written through delegates; a null value reads as the type's empty value.</summary>
    public class FieldClass : Field
    {
        private readonly Func<object> _get;
        private readonly Action<object> _set;

        public FieldClass(string name, BoFieldTypes type, Func<object> get, Action<object> set)
        {
            Name = name;
            Type = type;
            _get = get;
            _set = set;
        }

        public string DefaultValue { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string LinkedTable { get; set; } = string.Empty;
        public BoYesNoEnum Mandatory { get; set; }
        public string Name { get; }
        public int Size { get; set; }
        public BoFldSubTypes SubType { get; set; }
        public BoFieldTypes Type { get; }
        public ValidValues ValidValues => null;
        public BoYesNoEnum IsNull() => _get() == null ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

        public object Value
        {
            get => Sql.FromDb(Type, _get());
            set => _set(value);
        }
    }

    /// <summary>Translation of the T-SQL forms that SQLite lacks, and the conversion of values.</summary>
    internal static class Sql
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static bool _registered;

        internal static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";

        /// <summary>TOP n becomes LIMIT n, ISNULL( IFNULL( (ISNULL is an operator in SQLite), N'..' a plain literal, + beside a string literal ||, DELETE without FROM DELETE FROM.</summary>
        internal static string Translate(string sql)
        {
            // Unlike the real DoQuery, which hands the query text to the company's database server
            // as written, this stub rewrites a fixed set of T-SQL forms with regular expressions
            // so SQLite can run them, and it leaves any other T-SQL as written.
            sql = InlineExecuteSql(sql);
            sql = InlineVariables(sql);
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
            // SQL Server reads a 'yyyyMMdd[ HH:mm:ss[:fff]]' literal as that date; dates are stored here as yyyy-MM-dd HH:mm:ss text.
            sql = Regex.Replace(sql, @"'(\d{8})(?: (\d\d:\d\d:\d\d)(?::\d{3})?)?'", m =>
                DateTime.TryParseExact(m.Groups[1].Value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) && d.Year >= 1753
                    ? "'" + d.ToString("yyyy-MM-dd ", CultureInfo.InvariantCulture) + (m.Groups[2].Success ? m.Groups[2].Value : "00:00:00") + "'" : m.Value);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(?<![\w'])N'", "'");
            sql = Regex.Replace(sql, @"('(?:[^']|'')*')\s*\+", "$1 ||");
            sql = Regex.Replace(sql, @"\+(\s*'(?:[^']|'')*')", "||$1");
            Match top;
            while ((top = Regex.Match(sql, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase)).Success)
            {
                var end = top.Index + top.Length;
                var depth = 0;
                var quoted = false;
                for (; end < sql.Length; end++)
                {
                    var c = sql[end];
                    if (c == '\'') quoted = !quoted;
                    if (quoted) continue;
                    if (c == '(') depth++;
                    if ((c == ')' && --depth < 0) || c == ';') break;
                }
                sql = sql.Substring(0, top.Index) + "SELECT " + top.Groups[1].Value + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + top.Groups[2].Value + sql.Substring(end);
            }
            return sql;
        }

        /// <summary>
        /// EXEC sp_executesql N'query', N'declarations', @a=value, ... becomes the query with each @a replaced by its value's literal.
        /// </summary>
        private static string InlineExecuteSql(string sql)
        {
            var exec = Regex.Match(sql, @"^\s*EXEC(UTE)?\s+sp_executesql\s+", RegexOptions.IgnoreCase);
            if (!exec.Success) return sql;
            var position = exec.Length;
            var query = ReadLiteral(sql, ref position).Replace("''", "'");
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dates = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var assignment = new Regex(@"\G\s*,\s*(N?'(?:[^']|'')*'|@\w+\s*=\s*(?:N?'(?:[^']|'')*'|[^,]*))");
            var named = new Regex(@"^(@\w+)\s*=\s*(?:N(?='))?(.*)$", RegexOptions.Singleline);
            Match m;
            while ((m = assignment.Match(sql, position)).Success)
            {
                position += m.Length;
                var pair = named.Match(m.Groups[1].Value.Trim());
                if (pair.Success) values[pair.Groups[1].Value] = pair.Groups[2].Value.Trim();
                else foreach (Match d in Regex.Matches(m.Groups[1].Value, @"(@\w+)\s+(small)?date(time)?\b", RegexOptions.IgnoreCase)) dates.Add(d.Groups[1].Value);
            }
            // A parameter declared as a date takes its yyyyMMdd literal as a date, kept as the dates stored here.
            foreach (var name in dates)
            {
                if (values.TryGetValue(name, out var v) && DateTime.TryParseExact(v.Trim('\''), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                    values[name] = "'" + day.ToString(DateFormat, CultureInfo.InvariantCulture) + "'";
            }
            return Regex.Replace(query, @"'(?:[^']|'')*'|@\w+", t => values.TryGetValue(t.Value, out var v) ? v : t.Value);
        }

        /// <summary>
        /// A script of DECLARE @v, SET @v = (query) and IF (condition) BEGIN SELECT a END ELSE BEGIN SELECT b END becomes one
        /// SELECT CASE WHEN condition THEN a ELSE b END, each @v replaced by its query.
        /// </summary>
        private static string InlineVariables(string sql)
        {
            if (!Regex.IsMatch(sql, @"^\s*DECLARE\s+@", RegexOptions.IgnoreCase)) return sql;
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            sql = Regex.Replace(sql, @"\bDECLARE\s+@\w+\s+\w+(\(\d+\))?", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bSET\s+(@\w+)\s*=\s*(\((?>[^()]+|\((?<d>)|\)(?<-d>))*\))", m =>
            {
                values[m.Groups[1].Value] = Regex.Replace(m.Groups[2].Value, @"\s+as\s+\w+\s+FROM", " FROM", RegexOptions.IgnoreCase);
                return string.Empty;
            }, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"@\w+", v => values.TryGetValue(v.Value, out var q) ? q : v.Value);
            var branch = Regex.Match(sql, @"^\s*IF\s*(\((?>[^()]+|\((?<d>)|\)(?<-d>))*\))\s*BEGIN\s+SELECT\s+(.*?)\s+END\s+ELSE\s+BEGIN\s+SELECT\s+(.*?)\s+END\s*$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return branch.Success ? "SELECT CASE WHEN " + branch.Groups[1].Value + " THEN " + branch.Groups[2].Value + " ELSE " + branch.Groups[3].Value + " END" : sql;
        }

        private static string ReadLiteral(string sql, ref int position)
        {
            if (position < sql.Length && (sql[position] == 'N' || sql[position] == 'n')) position++;
            var literal = Regex.Match(sql.Substring(position), @"^'((?:[^']|'')*)'");
            position += literal.Length;
            return literal.Groups[1].Value;
        }

        internal static void RegisterFunctions()
        {
            if (_registered) return;
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(LenFunction));
            SqliteFunction.RegisterFunction(typeof(IsNumericFunction));
            _registered = true;
        }

        internal static BoFieldTypes TypeOf(string declared, object sample)
        {
            var type = (declared ?? string.Empty).ToUpperInvariant();
            if (type.Contains("DATE") || type.Contains("TIME")) return BoFieldTypes.db_Date;
            if (type.Contains("INT")) return BoFieldTypes.db_Numeric;
            if (type.Contains("REAL") || type.Contains("NUM") || type.Contains("DEC") || type.Contains("FLOAT") || type.Contains("DOUBLE")) return BoFieldTypes.db_Float;
            if (type.Contains("NTEXT") || type == "TEXT") return BoFieldTypes.db_Memo;
            if (type.Length > 0) return BoFieldTypes.db_Alpha;
            return sample is long || sample is int ? BoFieldTypes.db_Numeric : sample is double || sample is decimal ? BoFieldTypes.db_Float : BoFieldTypes.db_Alpha;
        }

        /// <summary>The value as the data API hands it out: never null, dates as DateTime.</summary>
        internal static object FromDb(BoFieldTypes type, object value)
        {
            switch (type)
            {
                case BoFieldTypes.db_Numeric:
                    return value == null ? 0 : value is string s && !long.TryParse(s, out _) ? value : (object)Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case BoFieldTypes.db_Float:
                    return value == null ? 0.0 : value is string f && !double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? value : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case BoFieldTypes.db_Date:
                    if (value == null || value is DateTime) return value ?? new DateTime(1899, 12, 30);
                    return DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : value;
                default:
                    return value == null ? string.Empty : value is byte[] ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>A value as it is stored: enums as numbers (yes/no as Y/N), dates as text.</summary>
        internal static object ToDb(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case BoYesNoEnum yesNo: return yesNo == BoYesNoEnum.tYES ? "Y" : "N";
                case BoCardTypes card: return card == BoCardTypes.cCustomer ? "C" : card == BoCardTypes.cSupplier ? "S" : "L";
                case BoStatus status: return status == BoStatus.bost_Open ? "O" : "C";
                case Enum e: return Convert.ToInt32(e);
                case DateTime d: return d.ToString(DateFormat, CultureInfo.InvariantCulture);
                case bool b: return b ? "Y" : "N";
                default: return value;
            }
        }

        /// <summary>A stored value as the property type asks for it.</summary>
        internal static object ToProperty(Type type, object value)
        {
            if (value == null || value is DBNull) return type.IsValueType ? Activator.CreateInstance(type) : type == typeof(string) ? string.Empty : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(BoYesNoEnum)) return Convert.ToString(value) == "Y" || Convert.ToString(value) == "1" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            if (type == typeof(BoCardTypes) && value is string card)
                return card == "C" ? BoCardTypes.cCustomer : card == "S" ? BoCardTypes.cSupplier : BoCardTypes.cLid;
            if (type == typeof(BoStatus) && value is string status) return status == "O" ? BoStatus.bost_Open : BoStatus.bost_Close;
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            if (type == typeof(DateTime)) return FromDb(BoFieldTypes.db_Date, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        internal static string Display(BoFieldTypes type, object value)
        {
            var shown = FromDb(type, value);
            return shown is DateTime d ? d.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : Convert.ToString(shown, CultureInfo.InvariantCulture);
        }
    }

    [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class GetDateFunction : SqliteFunction
    {
        /// <summary>
        /// Unlike SQL Server's GETDATE, which returns a datetime value with milliseconds, this stub
        /// returns text in the yyyy-MM-dd HH:mm:ss form to match how dates are stored here, so its
        /// value holds only whole seconds.
        /// </summary>
        public override object Invoke(object[] args) => DateTime.Now.ToString(Sql.DateFormat, CultureInfo.InvariantCulture);
    }

    [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class LenFunction : SqliteFunction
    {
        public override object Invoke(object[] args) => args[0] == null || args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0]).TrimEnd().Length;
    }

    [SqliteFunction(Name = "ISNUMERIC", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class IsNumericFunction : SqliteFunction
    {
        /// <summary>
        /// This stub counts a value as numeric only if decimal parsing with NumberStyles.Number
        /// accepts it. That is narrower than SQL Server's ISNUMERIC, which also returns 1 for forms
        /// such as exponent notation like 1e5 or a lone currency sign.
        /// </summary>
        public override object Invoke(object[] args) => decimal.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out _) ? 1 : 0;
    }
}
