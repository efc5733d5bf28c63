/*
 * Mutable record for one VAT line with its rate, effective date, accounts, flags and audit fields.
 * The constructor takes thirty-seven positional arguments and copies each into the property of the
 * same name, and every property keeps a public setter afterwards.
 */
namespace SBO.Businesslogic.VatHelper.Model
{
    using System;

    public class VatLine
    {
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stored as double, as are NonDedct, EquVatPr and FixedAmnt, so comparisons of these
        /// values should allow for floating-point rounding.
        /// </summary>
        public double Rate { get; set; }
        /// <summary>
        /// EffectDate and UpdateDate are non-nullable DateTime, so a missing date must be turned
        /// into some DateTime value by the code that builds the object.
        /// </summary>
        public DateTime EffectDate { get; set; }
        public string Category { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Locked, IsEc, IsIgic and Inactive are strings, not bool, so their values are kept
        /// exactly as passed in and compared as text.
        /// </summary>
        public string Locked { get; set; }
        public string DataSource { get; set; }
        public int UserSign { get; set; }
        public string IsEc { get; set; }
        public string Indicator { get; set; }
        public string AcqstnRvrs { get; set; }
        public double NonDedct { get; set; }
        public string AcqsTax { get; set; }
        public string GoddsShip { get; set; }
        public string NonDedAcc { get; set; }
        public string DeferrAcc { get; set; }
        public double EquVatPr { get; set; }
        public string ReportCode { get; set; }
        public string FixdAssts { get; set; }
        public string CalcMethod { get; set; }
        public string TaxType { get; set; }
        public double FixedAmnt { get; set; }
        public string ExtCode { get; set; }
        public string Correction { get; set; }
        public string VatCrctn { get; set; }
        public string RetVatCode { get; set; }
        public int RepType { get; set; }
        public int LogInstanc { get; set; }
        public DateTime UpdateDate { get; set; }
        public string TaxCtgr { get; set; }
        public string ServSupply { get; set; }
        public string EquAccount { get; set; }
        public string IsIgic { get; set; }
        public int UserSign2 { get; set; }
        public string Inactive { get; set; }
        public string TaxCtgrBl { get; set; }

        /// <summary>
        /// Argument order follows property order exactly; with this many string parameters in a row
        /// a shifted argument still compiles, so adding or removing a field means changing the
        /// property list, the parameter list and every caller together.
        /// </summary>
        public VatLine(string code, string name, double rate, DateTime effectDate, string category, string account, string locked, string dataSource, int userSign, string isEc, string indicator,
            string acqstnRvrs, double nonDedct, string acqsTax, string goddsShip, string nonDedAcc, string deferrAcc, double equVatPr, string reportCode, string fixdAssts, string calcMethod,
            string taxType, double fixedAmnt, string extCode, string correction, string vatCrctn, string retVatCode, int repType, int logInstanc, DateTime updateDate, string taxCtgr, string servSupply,
            string equAccount, string isIgic, int userSign2, string inactive, string taxCtgrBl)
        {
            this.Code = code;
            this.Name = name;
            this.Rate = rate;
            this.EffectDate = effectDate;
            this.Category = category;
            this.Account = account;
            this.Locked = locked;
            this.DataSource = dataSource;
            this.UserSign = userSign;
            this.IsEc = isEc;
            this.Indicator = indicator;
            this.AcqstnRvrs = acqstnRvrs;
            this.NonDedct = nonDedct;
            this.AcqsTax = acqsTax;
            this.GoddsShip = goddsShip;
            this.NonDedAcc = nonDedAcc;
            this.DeferrAcc = deferrAcc;
            this.EquVatPr = equVatPr;
            this.ReportCode = reportCode;
            this.FixdAssts = fixdAssts;
            this.CalcMethod = calcMethod;
            this.TaxType = taxType;
            this.FixedAmnt = fixedAmnt;
            this.ExtCode = extCode;
            this.Correction = correction;
            this.VatCrctn = vatCrctn;
            this.RetVatCode = retVatCode;
            this.RepType = repType;
            this.LogInstanc = logInstanc;
            this.UpdateDate = updateDate;
            this.TaxCtgr = taxCtgr;
            this.ServSupply = servSupply;
            this.EquAccount = equAccount;
            this.IsIgic = isIgic;
            this.UserSign2 = userSign2;
            this.Inactive = inactive;
            this.TaxCtgrBl = taxCtgrBl;
        }
    }
}
