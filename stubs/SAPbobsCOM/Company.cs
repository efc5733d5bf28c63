// Stand-in for the ERP's data API (SAPbobsCOM): the company connection, over a SQLite company database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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

        /// <summary>
        /// In this stub Connect opens, or on first use creates, a SQLite file in Folder and checks
        /// the user only against its OUSR table. Server, DbServerType, DbUserName, DbPassword,
        /// LicenseServer and UseTrusted are never read, unlike the real SAPbobsCOM, which uses them
        /// to reach the named database server.
        /// </summary>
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

        /// <summary>
        /// This lists the .sqlite files in Folder and gives each file name as both dbName and
        /// cmpName, with an empty versStr and dbUser. The real library asks the database server for
        /// its companies instead.
        /// </summary>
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

        /// <summary>
        /// This returns a new random GUID on every call, tied to no session. In the real library
        /// the cookie is one that the client turns into a login context.
        /// </summary>
        public string GetContextCookie() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Any string is accepted here, and it only lets the next Connect skip the password check.
        /// The real library has the server check the context.
        /// </summary>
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

        /// <summary>
        /// serviceType is ignored, so every call returns a ReportLayoutsServiceClass. The real
        /// library returns the service that was asked for.
        /// </summary>
        public object GetBusinessService(ServiceTypes serviceType) => new ReportLayoutsServiceClass(_company);

        /// <summary>
        /// dataInterface is ignored, so an ItemPriceParamsClass always comes back. The real library
        /// builds the interface that was asked for.
        /// </summary>
        public object GetDataInterface(CompanyServiceDataInterfaces dataInterface) => new ItemPriceParamsClass();

        public GeneralService GetGeneralService(string code) => new GeneralServiceClass(_company, code);

        /// <summary>The partner's price of the item on the date for the quantity: Price is the amount for the whole quantity before the discount.</summary>
        public ItemPriceReturnParams GetItemPrice(ItemPriceParams priceParams)
        {
            var price = UnitPrice(priceParams.CardCode, priceParams.ItemCode, priceParams.InventoryQuantity, priceParams.Date);
            price.Price *= priceParams.InventoryQuantity;
            return price;
        }

        /// <summary>
        /// The unit price before the discount, the discount and the currency: from the partner's special price for the item (OSPP), its period
        /// on the date (SPP1) and in that its volume line for the quantity (SPP2), the most specific there is, each row holding its price after
        /// its discount; else the price on the partner's price list (the first list without one) with the partner's discount group discount.
        /// </summary>
        internal ItemPriceReturnParamsClass UnitPrice(string cardCode, string itemCode, double quantity, DateTime date)
        {
            var special = _company.Rows("SELECT Price, Discount, Currency FROM ("
                + "SELECT 0 AS Level, T1.Amount, T1.Price, T1.Discount, T0.Currency FROM SPP1 T0 JOIN SPP2 T1 ON T1.ItemCode = T0.ItemCode "
                + "AND T1.CardCode = T0.CardCode AND T1.SPP1LNum = T0.LINENUM WHERE T0.ItemCode = @p0 AND T0.CardCode = @p1 "
                + "AND IFNULL(T0.FromDate, @p2) <= @p2 AND IFNULL(T0.ToDate, @p2) >= @p2 AND T1.Amount <= @p3 "
                + "UNION ALL SELECT 1, 0, Price, Discount, Currency FROM SPP1 WHERE ItemCode = @p0 AND CardCode = @p1 "
                + "AND IFNULL(FromDate, @p2) <= @p2 AND IFNULL(ToDate, @p2) >= @p2 "
                + "UNION ALL SELECT 2, 0, Price, Discount, Currency FROM OSPP WHERE ItemCode = @p0 AND CardCode = @p1) ORDER BY Level, Amount DESC LIMIT 1",
                itemCode, cardCode, date.Date, quantity);
            if (special.Count > 0)
            {
                var discount = Convert.ToDouble(special[0]["Discount"] ?? 0.0, CultureInfo.InvariantCulture);
                return new ItemPriceReturnParamsClass
                {
                    Price = Convert.ToDouble(special[0]["Price"] ?? 0.0, CultureInfo.InvariantCulture) * 100 / (100 - discount),
                    Currency = Convert.ToString(special[0]["Currency"]),
                    Discount = discount
                };
            }
            var rows = _company.Rows("SELECT T0.Price, T0.Currency, T1.DscntObjct, T1.DscntRel FROM ITM1 T0 LEFT JOIN OCRD T1 ON T1.CardCode = @p1 "
                + "WHERE T0.ItemCode = @p0 AND T0.PriceList = IFNULL(T1.ListNum, 1)", itemCode, cardCode);
            if (rows.Count == 0) throw new StandInException(-2028, "No price found for item " + itemCode);
            return new ItemPriceReturnParamsClass
            {
                Price = Convert.ToDouble(rows[0]["Price"] ?? 0.0, CultureInfo.InvariantCulture),
                Currency = Convert.ToString(rows[0]["Currency"]),
                Discount = GroupDiscount(cardCode, itemCode, Convert.ToInt32(rows[0]["DscntObjct"] ?? -1), Convert.ToString(rows[0]["DscntRel"]))
            };
        }

        /// <summary>
        /// The partner's discount group discount for the item: its discount for the item's group (52) or manufacturer (43), or those for the
        /// item's properties (8), taken by the partner's relation: highest (H), lowest (L), average (A) or total (S).
        /// </summary>
        private double GroupDiscount(string cardCode, string itemCode, int objectType, string relation)
        {
            var item = _company.Rows("SELECT * FROM OITM WHERE ItemCode = @p0", itemCode);
            var discounts = new List<double>();
            foreach (var group in _company.Rows("SELECT ObjKey, Discount FROM OSPG WHERE CardCode = @p0 AND ObjType = @p1", cardCode, objectType))
            {
                var key = Convert.ToString(group["ObjKey"], CultureInfo.InvariantCulture);
                var matches = objectType == 8 ? Convert.ToString(item[0]["QryGroup" + key]) == "Y"
                    : Convert.ToString(item[0][objectType == 43 ? "FirmCode" : "ItmsGrpCod"], CultureInfo.InvariantCulture) == key;
                if (matches) discounts.Add(Convert.ToDouble(group["Discount"] ?? 0.0, CultureInfo.InvariantCulture));
            }
            if (discounts.Count == 0) return 0;
            return relation == "L" ? discounts.Min() : relation == "A" ? discounts.Average() : relation == "S" ? discounts.Sum() : discounts.Max();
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
