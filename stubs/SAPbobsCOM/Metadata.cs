// Stand-in for the ERP's data API (SAPbobsCOM): metadata objects that create and change user tables, fields, keys and objects in the SQLite company database and its catalogue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public interface IUserFieldsMD
    {
        int Add();
        string DefaultValue { get; set; }
        string Description { get; set; }
        int EditSize { get; set; }
        bool GetByKey(string key, int key2);
        string LinkedTable { get; set; }
        BoYesNoEnum Mandatory { get; set; }
        string Name { get; set; }
        int Remove();
        int Size { get; set; }
        BoFldSubTypes SubType { get; set; }
        string TableName { get; set; }
        BoFieldTypes Type { get; set; }
        int Update();
        ValidValuesMD ValidValues { get; }
    }

    public interface UserFieldsMD : IUserFieldsMD { }

    public interface UserKeysMD
    {
        int Add();
        UserKeysMD_Elements Elements { get; }
        bool GetByKey(string key, int key2);
        string KeyName { get; set; }
        int Remove();
        string TableName { get; set; }
        BoYesNoEnum Unique { get; set; }
    }

    public interface UserKeysMD_Elements
    {
        void Add();
        string ColumnAlias { get; set; }
    }

    public interface UserObjectMD_ChildTables
    {
        void Add();
        int Count { get; }
        string LogTableName { get; set; }
        void SetCurrentLine(int lineNum);
        string TableName { get; set; }
    }

    public interface UserObjectMD_FindColumns
    {
        void Add();
        string ColumnAlias { get; set; }
        string ColumnDescription { get; set; }
    }

    public interface UserObjectsMD
    {
        int Add();
        BoYesNoEnum CanCancel { get; set; }
        BoYesNoEnum CanClose { get; set; }
        BoYesNoEnum CanDelete { get; set; }
        BoYesNoEnum CanFind { get; set; }
        BoYesNoEnum CanLog { get; set; }
        BoYesNoEnum CanYearTransfer { get; set; }
        UserObjectMD_ChildTables ChildTables { get; }
        string Code { get; set; }
        UserObjectMD_FindColumns FindColumns { get; }
        bool GetByKey(string key);
        string LogTableName { get; set; }
        BoYesNoEnum ManageSeries { get; set; }
        string Name { get; set; }
        BoUDOObjType ObjectType { get; set; }
        int Remove();
        string TableName { get; set; }
        int Update();
    }

    public interface UserTablesMD
    {
        int Add();
        bool GetByKey(string key);
        int Remove();
        string TableDescription { get; set; }
        string TableName { get; set; }
        BoUTBTableType TableType { get; set; }
    }

    public interface ValidValuesMD
    {
        void Add();
        string Description { get; set; }
        void SetCurrentLine(int lineNum);
        string Value { get; set; }
    }


    /// <summary>Rows of a metadata collection (valid values, key columns, child tables, find columns); it starts with one empty row.</summary>
    public class MetadataLines : ValidValuesMD, UserKeysMD_Elements, UserObjectMD_ChildTables, UserObjectMD_FindColumns
    {
        internal readonly List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>> { new Dictionary<string, string>() };
        private int _current;

        internal MetadataLines() { }

        internal MetadataLines(IEnumerable<Dictionary<string, string>> rows)
        {
            Rows = rows.ToList();
            if (Rows.Count == 0) Rows.Add(new Dictionary<string, string>());
        }

        /// <summary>The rows that were filled in.</summary>
        internal IEnumerable<Dictionary<string, string>> Filled => Rows.Where(r => r.Values.Any(v => !string.IsNullOrEmpty(v)));

        private string Get([System.Runtime.CompilerServices.CallerMemberName] string name = null) => Rows[_current].TryGetValue(name, out var v) ? v : string.Empty;
        private void Set(string value, [System.Runtime.CompilerServices.CallerMemberName] string name = null) => Rows[_current][name] = value;

        public int Count => Filled.Count();
        public string Value { get => Get(); set => Set(value); }
        public string Description { get => Get(); set => Set(value); }
        public string ColumnAlias { get => Get(); set => Set(value); }
        public string ColumnDescription { get => Get(); set => Set(value); }
        public string TableName { get => Get(); set => Set(value); }
        public string LogTableName { get => Get(); set => Set(value); }

        public void Add()
        {
            Rows.Add(new Dictionary<string, string>());
            _current = Rows.Count - 1;
        }

        public void SetCurrentLine(int lineNum)
        {
            if (lineNum < 0 || lineNum >= Rows.Count) throw new COMException("Invalid row " + lineNum, -1);
            _current = lineNum;
        }
    }

    /// <summary>A user table: the table @NAME with the columns its type needs, and its OUTB row.</summary>
    public class UserTablesMDClass : UserTablesMD
    {
        private readonly CompanyClass _company;
        private bool _loaded;

        public UserTablesMDClass(CompanyClass company) { _company = company; }

        public string TableName { get; set; }
        public string TableDescription { get; set; }
        public BoUTBTableType TableType { get; set; }
        public BoYesNoEnum DisplayMenu { get; set; } = BoYesNoEnum.tYES;

        internal static string Columns(BoUTBTableType type)
        {
            const string common = "Object NVARCHAR(20), LogInst INTEGER, UserSign INTEGER, Transfered CHAR(1) DEFAULT 'N', CreateDate DATETIME, CreateTime INTEGER, "
                + "UpdateDate DATETIME, UpdateTime INTEGER, DataSource CHAR(1)";
            switch (type)
            {
                case BoUTBTableType.bott_MasterData:
                    return "Code NVARCHAR(50) PRIMARY KEY, Name NVARCHAR(100), DocEntry INTEGER, Canceled CHAR(1) DEFAULT 'N', " + common;
                case BoUTBTableType.bott_MasterDataLines:
                    return "Code NVARCHAR(50), LineId INTEGER, Object NVARCHAR(20), LogInst INTEGER, PRIMARY KEY (Code, LineId)";
                case BoUTBTableType.bott_Document:
                    return "DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, Period INTEGER, Instance INTEGER, Series INTEGER, Handwrtten CHAR(1) DEFAULT 'N', "
                        + "Canceled CHAR(1) DEFAULT 'N', Status CHAR(1) DEFAULT 'O', RequestStatus CHAR(1), Creator NVARCHAR(8), Remark NTEXT, " + common;
                case BoUTBTableType.bott_DocumentLines:
                    return "DocEntry INTEGER, LineId INTEGER, VisOrder INTEGER, Object NVARCHAR(20), LogInst INTEGER, PRIMARY KEY (DocEntry, LineId)";
                // bott_NoObjectAutoIncrement also lands here, so Code stays a plain text key that
                // the caller must fill, unlike the real SAPbobsCOM, where this table type fills
                // Code by itself.
                default:
                    return "Code NVARCHAR(50) PRIMARY KEY, Name NVARCHAR(100)";
            }
        }

        public bool GetByKey(string key)
        {
            var rows = _company.Rows("SELECT TableName, Descr, ObjectType FROM OUTB WHERE TableName = @p0", key.TrimStart('@'));
            _loaded = rows.Count > 0;
            if (!_loaded) return _company.SetError(-2028, "No user table " + key) == 0;
            TableName = (string)rows[0]["TableName"];
            TableDescription = Convert.ToString(rows[0]["Descr"]);
            TableType = (BoUTBTableType)Convert.ToInt32(rows[0]["ObjectType"]);
            _company.SetError(0, string.Empty);
            return true;
        }

        public int Add() => _company.Try(() =>
        {
            var name = (TableName ?? string.Empty).TrimStart('@');
            if (name.Length == 0 || name.Length > 19) throw new StandInException(-5002, "Invalid user table name '" + name + "'");
            if (_company.Scalar("SELECT TableName FROM OUTB WHERE TableName = @p0", name) != null || _company.Columns("@" + name).Count > 0)
                throw new StandInException(-1120, "The user table " + name + " already exists");
            _company.Execute("CREATE TABLE " + Sql.Quote("@" + name) + " (" + Columns(TableType) + ")");
            _company.Execute("INSERT INTO OUTB (TableName, Descr, TblNum, ObjectType, UsedInObj, LogTable) VALUES (@p0, @p1, "
                + "(SELECT IFNULL(MAX(TblNum), 0) + 1 FROM OUTB), @p2, 'N', NULL)", name, TableDescription ?? name, (int)TableType);
        });

        public int Remove() => _company.Try(() =>
        {
            if (!_loaded) throw new StandInException(-5006, "The user table was not read with GetByKey");
            if (_company.Scalar("SELECT Code FROM OUDO WHERE TableName = @p0 UNION SELECT Code FROM UDO1 WHERE TableName = @p0", TableName) != null)
                throw new StandInException(-5002, "The user table " + TableName + " belongs to a user-defined object");
            _company.Execute("DROP TABLE IF EXISTS " + Sql.Quote("@" + TableName));
            _company.Execute("DELETE FROM OUTB WHERE TableName = @p0", TableName);
            _company.Execute("DELETE FROM UFD1 WHERE TableID = @p0", "@" + TableName);
            _company.Execute("DELETE FROM CUFD WHERE TableID = @p0", "@" + TableName);
            _company.Execute("DELETE FROM UKD1 WHERE TableName = @p0", "@" + TableName);
            _company.Execute("DELETE FROM OUKD WHERE TableName = @p0", "@" + TableName);
            _loaded = false;
        });
    }

    /// <summary>A user field: the column U_NAME of its table, its CUFD row and its valid values in UFD1.</summary>
    public class UserFieldsMDClass : UserFieldsMD
    {
        private readonly CompanyClass _company;
        private int _fieldId = -1;

        public UserFieldsMDClass(CompanyClass company) { _company = company; }

        public string TableName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public BoFieldTypes Type { get; set; }
        public BoFldSubTypes SubType { get; set; }
        public int Size { get; set; } = 10;
        public int EditSize { get; set; } = 10;
        public string DefaultValue { get; set; }
        public string LinkedTable { get; set; }
        public BoYesNoEnum Mandatory { get; set; }
        public ValidValuesMD ValidValues { get; private set; } = new MetadataLines();

        private static readonly Dictionary<BoFieldTypes, string> TypeIds = new Dictionary<BoFieldTypes, string>
        {
            { BoFieldTypes.db_Alpha, "A" }, { BoFieldTypes.db_Memo, "M" }, { BoFieldTypes.db_Numeric, "N" }, { BoFieldTypes.db_Date, "D" }, { BoFieldTypes.db_Float, "B" },
        };

        private static readonly Dictionary<BoFldSubTypes, string> EditTypes = new Dictionary<BoFldSubTypes, string>
        {
            { BoFldSubTypes.st_None, "" }, { BoFldSubTypes.st_Address, "?" }, { BoFldSubTypes.st_Phone, "#" }, { BoFldSubTypes.st_Image, "I" },
            { BoFldSubTypes.st_Link, "B" }, { BoFldSubTypes.st_Time, "T" }, { BoFldSubTypes.st_Price, "P" }, { BoFldSubTypes.st_Quantity, "Q" },
            { BoFldSubTypes.st_Rate, "R" }, { BoFldSubTypes.st_Sum, "S" }, { BoFldSubTypes.st_Percentage, "%" }, { BoFldSubTypes.st_Measurement, "M" },
        };

        private string SqlType
        {
            get
            {
                switch (Type)
                {
                    case BoFieldTypes.db_Memo: return "NTEXT";
                    case BoFieldTypes.db_Numeric: return SubType == BoFldSubTypes.st_Time ? "INTEGER" : "INTEGER";
                    case BoFieldTypes.db_Float: return "NUMERIC(19,6)";
                    case BoFieldTypes.db_Date: return "DATETIME";
                    default: return "NVARCHAR(" + Size + ")";
                }
            }
        }

        public bool GetByKey(string key, int key2)
        {
            var rows = _company.Rows("SELECT * FROM CUFD WHERE TableID = @p0 AND FieldID = @p1", key, key2);
            if (rows.Count == 0)
            {
                _fieldId = -1;
                return _company.SetError(-2028, "No user field " + key2 + " in " + key) == 0;
            }
            var row = rows[0];
            TableName = key;
            _fieldId = key2;
            Name = (string)row["AliasID"];
            Description = Convert.ToString(row["Descr"]);
            Type = TypeIds.First(t => t.Value == Convert.ToString(row["TypeID"])).Key;
            SubType = EditTypes.FirstOrDefault(t => t.Value == Convert.ToString(row["EditType"] ?? string.Empty)).Key;
            Size = Convert.ToInt32(row["SizeID"] ?? 0);
            EditSize = Convert.ToInt32(row["EditSize"] ?? 0);
            DefaultValue = Convert.ToString(row["Dflt"]);
            LinkedTable = Convert.ToString(row["RTable"]);
            Mandatory = Convert.ToString(row["NotNull"]) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            ValidValues = new MetadataLines(_company.Rows("SELECT FldValue, Descr FROM UFD1 WHERE TableID = @p0 AND FieldID = @p1 ORDER BY IndexID", key, key2)
                .Select(r => new Dictionary<string, string> { { "Value", Convert.ToString(r["FldValue"]) }, { "Description", Convert.ToString(r["Descr"]) } }));
            _company.SetError(0, string.Empty);
            return true;
        }

        public int Add() => _company.Try(() =>
        {
            // A user table may be named without its "@".
            if (_company.Columns(TableName).Count == 0 && _company.Columns("@" + TableName).Count > 0) TableName = "@" + TableName;
            if (_company.Columns(TableName).Count == 0) throw new StandInException(-5002, "Invalid table " + TableName);
            if (string.IsNullOrEmpty(Name) || Name.Length > 18) throw new StandInException(-5002, "Invalid user field name '" + Name + "'");
            if (_company.Columns(TableName).ContainsKey("U_" + Name)) throw new StandInException(-1120, "The field U_" + Name + " already exists in " + TableName);
            var fieldId = Convert.ToInt32(_company.Scalar("SELECT IFNULL(MAX(FieldID), -1) + 1 FROM CUFD WHERE TableID = @p0", TableName));
            _company.Execute("ALTER TABLE " + Sql.Quote(TableName) + " ADD COLUMN " + Sql.Quote("U_" + Name) + " " + SqlType
                + (string.IsNullOrEmpty(DefaultValue) ? string.Empty : " DEFAULT '" + DefaultValue.Replace("'", "''") + "'"));
            _company.Execute("INSERT INTO CUFD (TableID, FieldID, AliasID, Descr, TypeID, EditType, SizeID, EditSize, Dflt, [NotNull], RTable) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)", TableName, fieldId, Name, Description ?? Name, TypeIds[Type],
                EditTypes[SubType], Size, EditSize, DefaultValue, Mandatory, string.IsNullOrEmpty(LinkedTable) ? null : LinkedTable);
            SaveValidValues(fieldId);
            _fieldId = fieldId;
        });

        public int Update() => _company.Try(() =>
        {
            if (_fieldId < 0) throw new StandInException(-5006, "The user field was not read with GetByKey");
            _company.Execute("UPDATE CUFD SET Descr = @p2, EditType = @p3, SizeID = @p4, EditSize = @p5, Dflt = @p6, [NotNull] = @p7, RTable = @p8 "
                + "WHERE TableID = @p0 AND FieldID = @p1", TableName, _fieldId, Description, EditTypes[SubType], Size, EditSize, DefaultValue, Mandatory,
                string.IsNullOrEmpty(LinkedTable) ? null : LinkedTable);
            SaveValidValues(_fieldId);
        });

        public int Remove() => _company.Try(() =>
        {
            if (_fieldId < 0) throw new StandInException(-5006, "The user field was not read with GetByKey");
            _company.Execute("ALTER TABLE " + Sql.Quote(TableName) + " DROP COLUMN " + Sql.Quote("U_" + Name));
            _company.Execute("DELETE FROM UFD1 WHERE TableID = @p0 AND FieldID = @p1", TableName, _fieldId);
            _company.Execute("DELETE FROM CUFD WHERE TableID = @p0 AND FieldID = @p1", TableName, _fieldId);
            _fieldId = -1;
        });

        private void SaveValidValues(int fieldId)
        {
            _company.Execute("DELETE FROM UFD1 WHERE TableID = @p0 AND FieldID = @p1", TableName, fieldId);
            var index = 0;
            foreach (var row in ((MetadataLines)ValidValues).Filled)
            {
                _company.Execute("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    TableName, fieldId, index++, row.TryGetValue("Value", out var v) ? v : string.Empty, row.TryGetValue("Description", out var d) ? d : string.Empty);
            }
        }
    }

    /// <summary>A user key: an index over U_ columns of a user table, with its rows in OUKD and UKD1.</summary>
    public class UserKeysMDClass : UserKeysMD
    {
        private readonly CompanyClass _company;
        private int _keyId = -1;

        public UserKeysMDClass(CompanyClass company) { _company = company; }

        public string TableName { get; set; }
        public string KeyName { get; set; }
        public BoYesNoEnum Unique { get; set; }
        public UserKeysMD_Elements Elements { get; private set; } = new MetadataLines();

        private string Table => "@" + (TableName ?? string.Empty).TrimStart('@');

        public bool GetByKey(string key, int key2)
        {
            TableName = key;
            var rows = _company.Rows("SELECT KeyName, UniqueKey FROM OUKD WHERE TableName = @p0 AND KeyId = @p1", Table, key2);
            if (rows.Count == 0)
            {
                _keyId = -1;
                return _company.SetError(-2028, "No user key " + key2 + " on " + key) == 0;
            }
            _keyId = key2;
            KeyName = (string)rows[0]["KeyName"];
            Unique = Convert.ToString(rows[0]["UniqueKey"]) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            Elements = new MetadataLines(_company.Rows("SELECT ColAlias FROM UKD1 WHERE TableName = @p0 AND KeyId = @p1 ORDER BY ElementID", Table, key2)
                .Select(r => new Dictionary<string, string> { { "ColumnAlias", Convert.ToString(r["ColAlias"]) } }));
            _company.SetError(0, string.Empty);
            return true;
        }

        public int Add() => _company.Try(() =>
        {
            var columns = ((MetadataLines)Elements).Filled.Select(r => r["ColumnAlias"]).ToList();
            if (columns.Count == 0) throw new StandInException(-5002, "The key " + KeyName + " has no columns");
            if (_company.Scalar("SELECT KeyId FROM OUKD WHERE TableName = @p0 AND KeyName = @p1", Table, KeyName) != null)
                throw new StandInException(-1120, "The key " + KeyName + " already exists on " + Table);
            var keyId = Convert.ToInt32(_company.Scalar("SELECT IFNULL(MAX(KeyId), 0) + 1 FROM OUKD WHERE TableName = @p0", Table));
            _company.Execute("CREATE " + (Unique == BoYesNoEnum.tYES ? "UNIQUE " : string.Empty) + "INDEX " + Sql.Quote(Table + "_" + KeyName) + " ON "
                + Sql.Quote(Table) + " (" + string.Join(", ", columns.Select(c => Sql.Quote("U_" + c))) + ")");
            _company.Execute("INSERT INTO OUKD (TableName, KeyId, KeyName, UniqueKey) VALUES (@p0, @p1, @p2, @p3)", Table, keyId, KeyName, Unique);
            var element = 0;
            foreach (var column in columns)
                _company.Execute("INSERT INTO UKD1 (TableName, KeyId, ColAlias, ElementID) VALUES (@p0, @p1, @p2, @p3)", Table, keyId, column, element++);
            _keyId = keyId;
        });

        public int Remove() => _company.Try(() =>
        {
            if (_keyId < 0) throw new StandInException(-5006, "The user key was not read with GetByKey");
            _company.Execute("DROP INDEX IF EXISTS " + Sql.Quote(Table + "_" + KeyName));
            _company.Execute("DELETE FROM UKD1 WHERE TableName = @p0 AND KeyId = @p1", Table, _keyId);
            _company.Execute("DELETE FROM OUKD WHERE TableName = @p0 AND KeyId = @p1", Table, _keyId);
            _keyId = -1;
        });
    }

    /// <summary>A user-defined object: its OUDO row, its child tables in UDO1 and, when it logs, its log tables.</summary>
    public class UserObjectsMDClass : UserObjectsMD
    {
        private readonly CompanyClass _company;
        private bool _loaded;

        public UserObjectsMDClass(CompanyClass company) { _company = company; }

        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public string LogTableName { get; set; }
        public BoUDOObjType ObjectType { get; set; }
        public BoYesNoEnum CanCancel { get; set; }
        public BoYesNoEnum CanClose { get; set; }
        public BoYesNoEnum CanDelete { get; set; } = BoYesNoEnum.tYES;
        public BoYesNoEnum CanFind { get; set; }
        public BoYesNoEnum CanLog { get; set; }
        public BoYesNoEnum CanYearTransfer { get; set; }
        public BoYesNoEnum ManageSeries { get; set; }
        public UserObjectMD_ChildTables ChildTables { get; private set; } = new MetadataLines();
        public UserObjectMD_FindColumns FindColumns { get; private set; } = new MetadataLines();

        private static string YesNo(object value) => Convert.ToString(value) == "Y" ? "Y" : "N";

        public bool GetByKey(string key)
        {
            var rows = _company.Rows("SELECT * FROM OUDO WHERE Code = @p0", key);
            _loaded = rows.Count > 0;
            if (!_loaded) return _company.SetError(-2028, "No user-defined object " + key) == 0;
            var row = rows[0];
            Code = key;
            Name = Convert.ToString(row["Name"]);
            TableName = Convert.ToString(row["TableName"]);
            LogTableName = Convert.ToString(row["LogTable"]);
            ObjectType = (BoUDOObjType)Convert.ToInt32(row["TYPE"]);
            CanCancel = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["CanCancel"]);
            CanClose = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["CanClose"]);
            CanDelete = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["CanDelete"]);
            CanFind = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["CanFind"]);
            CanLog = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["CanLog"]);
            CanYearTransfer = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["CanYrTrnsf"]);
            ManageSeries = (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), row["MngSeries"]);
            ChildTables = new MetadataLines(_company.Rows("SELECT TableName, LogName FROM UDO1 WHERE Code = @p0 ORDER BY SonNum", key)
                .Select(r => new Dictionary<string, string> { { "TableName", Convert.ToString(r["TableName"]) }, { "LogTableName", Convert.ToString(r["LogName"]) } }));
            FindColumns = new MetadataLines(_company.Rows("SELECT ColAlias, ColumnDesc FROM UDO2 WHERE Code = @p0 ORDER BY ColumnNum", key)
                .Select(r => new Dictionary<string, string> { { "ColumnAlias", Convert.ToString(r["ColAlias"]) }, { "ColumnDescription", Convert.ToString(r["ColumnDesc"]) } }));
            _company.SetError(0, string.Empty);
            return true;
        }

        public int Add() => _company.Try(() =>
        {
            if (_company.Scalar("SELECT Code FROM OUDO WHERE Code = @p0", Code) != null) throw new StandInException(-1120, "The object " + Code + " already exists");
            if (_company.Scalar("SELECT TableName FROM OUTB WHERE TableName = @p0", TableName) == null) throw new StandInException(-5002, "Invalid table " + TableName);
            _company.Execute("INSERT INTO OUDO (Code, Name, TableName, TYPE) VALUES (@p0, @p1, @p2, @p3)", Code, Name ?? Code, TableName, (int)ObjectType);
            Save();
        });

        public int Update() => _company.Try(() =>
        {
            if (!_loaded) throw new StandInException(-5006, "The object was not read with GetByKey");
            Save();
        });

        public int Remove() => _company.Try(() =>
        {
            if (!_loaded) throw new StandInException(-5006, "The object was not read with GetByKey");
            _company.Execute("DELETE FROM UDO2 WHERE Code = @p0", Code);
            _company.Execute("DELETE FROM UDO1 WHERE Code = @p0", Code);
            _company.Execute("DELETE FROM OUDO WHERE Code = @p0", Code);
            _company.Execute("UPDATE OUTB SET UsedInObj = 'N' WHERE TableName = @p0", TableName);
            _loaded = false;
        });

        private void Save()
        {
            var logs = CanLog == BoYesNoEnum.tYES;
            _company.Execute("UPDATE OUDO SET Name = @p1, LogTable = @p2, MngSeries = @p3, CanDelete = @p4, CanClose = @p5, CanCancel = @p6, CanFind = @p7, "
                + "CanYrTrnsf = @p8, CanLog = @p9 WHERE Code = @p0", Code, Name ?? Code, logs ? LogTableName : null, ManageSeries, CanDelete, CanClose, CanCancel,
                CanFind, CanYearTransfer, CanLog);
            _company.Execute("UPDATE OUTB SET UsedInObj = 'Y', LogTable = @p1 WHERE TableName = @p0", TableName, logs ? LogTableName : null);
            if (logs) CreateLogTable(TableName, LogTableName);
            _company.Execute("DELETE FROM UDO1 WHERE Code = @p0", Code);
            var son = 0;
            foreach (var child in ((MetadataLines)ChildTables).Filled)
            {
                var logName = logs && child.TryGetValue("LogTableName", out var l) && !string.IsNullOrEmpty(l) ? l : null;
                _company.Execute("INSERT INTO UDO1 (Code, SonNum, TableName, LogName) VALUES (@p0, @p1, @p2, @p3)", Code, son++, child["TableName"], logName);
                _company.Execute("UPDATE OUTB SET UsedInObj = 'Y', LogTable = @p1 WHERE TableName = @p0", child["TableName"], logName);
                if (logName != null) CreateLogTable(child["TableName"], logName);
            }
            _company.Execute("DELETE FROM UDO2 WHERE Code = @p0", Code);
            var column = 0;
            foreach (var find in ((MetadataLines)FindColumns).Filled)
            {
                _company.Execute("INSERT INTO UDO2 (Code, ColumnNum, ColAlias, ColumnDesc) VALUES (@p0, @p1, @p2, @p3)", Code, column++, find["ColumnAlias"],
                    find.TryGetValue("ColumnDescription", out var d) ? d : null);
            }
        }

        /// <summary>The log table keeps the columns of its table; it is registered in OUTB like a user table.</summary>
        private void CreateLogTable(string table, string logTable)
        {
            if (string.IsNullOrEmpty(logTable) || _company.Columns("@" + logTable).Count > 0) return;
            _company.Execute("CREATE TABLE " + Sql.Quote("@" + logTable) + " AS SELECT * FROM " + Sql.Quote("@" + table) + " WHERE 0");
            _company.Execute("INSERT INTO OUTB (TableName, Descr, TblNum, ObjectType, UsedInObj, LogTable) SELECT @p0, Descr, "
                + "(SELECT IFNULL(MAX(TblNum), 0) + 1 FROM OUTB), ObjectType, 'N', NULL FROM OUTB WHERE TableName = @p1", logTable, table);
        }
    }
}
