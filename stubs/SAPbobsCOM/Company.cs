// Stand-in for the ERP's data API (SAPbobsCOM): the company connection, over a SQLite company database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface ICompany
    {
        object Application { get; set; }
        string CompanyDB { get; set; }
        int Connect();
        bool Connected { get; }
        string DbPassword { get; set; }
        BoDataServerTypes DbServerType { get; set; }
        string DbUserName { get; set; }
        void Disconnect();
        void EndTransaction(BoWfTransOpt endType);
        object GetBusinessObject(BoObjectTypes objectType);
        Recordset GetCompanyList();
        CompanyService GetCompanyService();
        string GetContextCookie();
        void GetLastError(out int errCode, out string errMsg);
        int GetLastErrorCode();
        string GetLastErrorDescription();
        string GetNewObjectKey();
        bool InTransaction { get; }
        BoSuppLangs language { get; set; }
        string LicenseServer { get; set; }
        string Password { get; set; }
        string Server { get; set; }
        void SetSboLoginContext(string context);
        void StartTransaction();
        string UserName { get; set; }
        UserTables UserTables { get; }
        bool UseTrusted { get; set; }
    }

    [ComImport, Guid("3E2C7F51-6A0B-4C1D-9E8F-2B7A5D4C1E90"), CoClass(typeof(CompanyClass))]
    public interface Company : ICompany { }

    public interface CompanyService
    {
        object GetBusinessService(ServiceTypes serviceType);
        object GetDataInterface(CompanyServiceDataInterfaces dataInterface);
        GeneralService GetGeneralService(string code);
        ItemPriceReturnParams GetItemPrice(ItemPriceParams priceParams);
    }

    public interface SBObob
    {
        string ConvertEnumValueToValidValue(string enumName, int enumValue);
        int ConvertValidValueToEnumValue(string enumName, string validValue);
        Recordset Format_DateToString(DateTime date);
        Recordset Format_MoneyToString(double money, BoMoneyPrecisionTypes precision);
        Recordset Format_StringToDate(string date);
        Recordset GetAccountSegmentsByCode(string accountCode, bool isFormatCode);
        Recordset GetBPList(BoCardTypes cardType);
        Recordset GetContactEmployees(string cardCode);
        Recordset GetCurrencyRate(string currency, DateTime date);
        Recordset GetDueDate(string cardCode, DateTime date);
        void GetEwaParameters(string name, out string value, out string description);
        Recordset GetFieldValidValues(string tableName, string fieldName);
        Recordset GetIndexRate(string index, DateTime date);
        Recordset GetItemList();
        Recordset GetItemPrice(string cardCode, string itemCode, double quantity, DateTime date);
        Recordset GetLocalCurrency();
        Recordset GetObjectKeyBySingleValue(BoObjectTypes objectType, string field, string value, BoQueryConditions condition);
        Recordset GetObjectPermission(BoObjectTypes objectType);
        Recordset GetSystemCurrency();
        Recordset GetSystemPermission(string userCode, string permissionId);
        Recordset GetTableFieldList(string tableName);
        Recordset GetTableList();
        Recordset GetUserList();
        string GetValidValueDescription(BoObjectTypes objectType, string table, string field, int value);
        Recordset GetWareHouseList();
        void PutEwaParameters(string name, string value, string description);
        void SetCurrencyRate(string currency, DateTime date, double rate, bool ignoreErrors);
        void SetSystemPermission(string userCode, string permissionId, int permission);
    }


    /// <summary>
    /// The company: Connect opens (and on first use creates) the SQLite file named after CompanyDB
    /// in the folder that SBO_COMPANY_DIR names (default: the working folder).
    /// </summary>
    public class CompanyClass : Company
    {
        public const string FolderVariable = "SBO_COMPANY_DIR";
        internal SqliteConnection Db;
        private int _errorCode;
        private string _errorText = string.Empty;
        internal string NewObjectKey = string.Empty;
        private string _loginContext;

        public object Application { get; set; }
        public string CompanyDB { get; set; } = "SBODEMO";
        public bool Connected => Db != null;
        public string DbPassword { get; set; }
        public BoDataServerTypes DbServerType { get; set; } = BoDataServerTypes.dst_MSSQL2019;
        public string DbUserName { get; set; }
        public bool InTransaction { get; private set; }
        public BoSuppLangs language { get; set; } = BoSuppLangs.ln_English;
        public string LicenseServer { get; set; }
        public string Password { get; set; }
        public string Server { get; set; } = "localhost";
        public string UserName { get; set; } = "manager";
        public bool UseTrusted { get; set; }
        public string CompanyName => Connected ? Convert.ToString(Scalar("SELECT CompnyName FROM OADM")) : string.Empty;
        public UserTables UserTables => new UserTablesClass(this);

        internal static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                return string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : folder;
            }
        }

        public int Connect()
        {
            if (Connected) return 0;
            var path = Path.Combine(Folder, CompanyDB + ".sqlite");
            var isNew = !File.Exists(path);
            try
            {
                Sql.RegisterFunctions();
                var db = new SqliteConnection("Data Source=" + path);
                db.Open();
                if (isNew)
                {
                    using var schema = new StreamReader(typeof(CompanyClass).Assembly.GetManifestResourceStream("SAPbobsCOM.Schema.sql"));
                    using var cmd = new SqliteCommand(schema.ReadToEnd().Replace("$COMPANYDB$", CompanyDB), db);
                    cmd.ExecuteNonQuery();
                    BusinessObject.CreateDocumentTables(db);
                }
                // A login context from the client's session stands for the password; it serves one Connect.
                var byContext = _loginContext != null;
                _loginContext = null;
                using (var check = new SqliteCommand("SELECT Password FROM OUSR WHERE USER_CODE = @u", db))
                {
                    check.Parameters.AddWithValue("@u", UserName);
                    var password = check.ExecuteScalar();
                    if (password == null)
                    {
                        db.Dispose();
                        return SetError(-4008, "Wrong user name: " + UserName);
                    }
                    if (!byContext && Convert.ToString(password) != (Password ?? string.Empty))
                    {
                        db.Dispose();
                        return SetError(-4008, "Wrong password for user: " + UserName);
                    }
                }
                Db = db;
                return SetError(0, string.Empty);
            }
            catch (Exception e)
            {
                if (isNew) File.Delete(path);
                return SetError(-10, e.Message);
            }
        }

        public void Disconnect()
        {
            Db?.Dispose();
            Db = null;
            InTransaction = false;
        }

        public void StartTransaction()
        {
            Execute("BEGIN");
            InTransaction = true;
        }

        public void EndTransaction(BoWfTransOpt endType)
        {
            if (!InTransaction) throw new COMException("No transaction is open", -1);
            Execute(endType == BoWfTransOpt.wf_Commit ? "COMMIT" : "ROLLBACK");
            InTransaction = false;
        }

        public object GetBusinessObject(BoObjectTypes objectType)
        {
            switch (objectType)
            {
                case BoObjectTypes.BoRecordset: return new RecordsetClass(this);
                case BoObjectTypes.BoBridge: return new SBObobClass(this);
                case BoObjectTypes.oUserTables: return new UserTablesMDClass(this);
                case BoObjectTypes.oUserFields: return new UserFieldsMDClass(this);
                case BoObjectTypes.oUserKeys: return new UserKeysMDClass(this);
                case BoObjectTypes.oUserObjectsMD: return new UserObjectsMDClass(this);
                default: return BusinessObject.Create(this, objectType);
            }
        }

        public Recordset GetCompanyList()
        {
            var rs = new RecordsetClass(this);
            var names = new List<object[]>();
            foreach (var file in Directory.GetFiles(Folder, "*.sqlite"))
            {
                var db = Path.GetFileNameWithoutExtension(file);
                names.Add(new object[] { db, db, "", "" });
            }
            rs.Load(new[] { "dbName", "cmpName", "versStr", "dbUser" }, names);
            return rs;
        }

        public CompanyService GetCompanyService() => new CompanyServiceClass(this);

        public string GetContextCookie() => Guid.NewGuid().ToString("N");

        public void SetSboLoginContext(string context) => _loginContext = context;

        public void GetLastError(out int errCode, out string errMsg)
        {
            errCode = _errorCode;
            errMsg = _errorText;
        }

        public int GetLastErrorCode() => _errorCode;

        public string GetLastErrorDescription() => _errorText;

        public string GetNewObjectKey() => NewObjectKey;

        internal int SetError(int code, string text)
        {
            _errorCode = code;
            _errorText = text;
            return code;
        }

        internal SqliteConnection Open()
        {
            if (Db == null) throw new COMException("The company is not connected", -1101);
            return Db;
        }

        internal SqliteCommand Command(string sql, params object[] args)
        {
            var cmd = new SqliteCommand(sql, Open());
            for (var i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, Sql.ToDb(args[i]));
            return cmd;
        }

        internal int Execute(string sql, params object[] args)
        {
            using var cmd = Command(sql, args);
            return cmd.ExecuteNonQuery();
        }

        internal object Scalar(string sql, params object[] args)
        {
            using var cmd = Command(sql, args);
            var value = cmd.ExecuteScalar();
            return value is DBNull ? null : value;
        }

        internal List<Dictionary<string, object>> Rows(string sql, params object[] args)
        {
            var rows = new List<Dictionary<string, object>>();
            using var cmd = Command(sql, args);
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (var i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>Columns of a table with their declared types, empty when the table does not exist.</summary>
        internal Dictionary<string, string> Columns(string table)
        {
            var columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (table == null) return columns;
            foreach (var row in Rows("PRAGMA table_info(" + Sql.Quote(table) + ")")) columns[(string)row["name"]] = (string)row["type"];
            return columns;
        }

        /// <summary>Runs a change and turns a database error into the company's last error.</summary>
        internal int Try(Action action)
        {
            try
            {
                action();
                return SetError(0, string.Empty);
            }
            catch (StandInException e)
            {
                return SetError(e.ErrorCode, e.Message);
            }
            catch (SqliteException e)
            {
                return SetError(e.Message.Contains("UNIQUE") ? -2035 : -10, e.Message);
            }
        }
    }

    /// <summary>A refused call of the stand-in, with the error code that GetLastError reports.</summary>
    internal class StandInException : COMException
    {
        public StandInException(int code, string message) : base(message, code) { }
    }

    public class CompanyServiceClass : CompanyService
    {
        private readonly CompanyClass _company;

        public CompanyServiceClass(CompanyClass company) { _company = company; }

        public object GetBusinessService(ServiceTypes serviceType) => new ReportLayoutsServiceClass(_company);

        public object GetDataInterface(CompanyServiceDataInterfaces dataInterface) => new ItemPriceParamsClass();

        public GeneralService GetGeneralService(string code) => new GeneralServiceClass(_company, code);

        /// <summary>The price of the item in the price list of the business partner (the first list without one).</summary>
        public ItemPriceReturnParams GetItemPrice(ItemPriceParams priceParams)
        {
            var rows = _company.Rows("SELECT T0.Price, T0.Currency FROM ITM1 T0 WHERE T0.ItemCode = @p0 AND T0.PriceList = "
                + "IFNULL((SELECT ListNum FROM OCRD WHERE CardCode = @p1), 1)", priceParams.ItemCode, priceParams.CardCode);
            if (rows.Count == 0) throw new StandInException(-2028, "No price found for item " + priceParams.ItemCode);
            return new ItemPriceReturnParamsClass
            {
                Price = Convert.ToDouble(rows[0]["Price"] ?? 0.0, CultureInfo.InvariantCulture),
                Currency = Convert.ToString(rows[0]["Currency"]),
                Discount = 0
            };
        }
    }

    public class ItemPriceParamsClass : ItemPriceParams
    {
        public string CardCode { get; set; }
        public DateTime Date { get; set; }
        public double InventoryQuantity { get; set; }
        public string ItemCode { get; set; }
    }

    public class ItemPriceReturnParamsClass : ItemPriceReturnParams
    {
        public string Currency { get; set; }
        public double Discount { get; set; }
        public double Price { get; set; }
    }
}
