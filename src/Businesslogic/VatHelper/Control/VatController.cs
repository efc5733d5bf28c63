/*
 * Serves VAT code definitions from a lazily filled static cache that maps each Code to a VatLine
 * built from the columns of the OVTG table. GetAllVat and GetVat load the cache on first use
 * through CheckCachedVat. Refresh reloads it unconditionally by replacing the dictionary, so later
 * calls see the new rows. The cache is shared process-wide and is only filled by GetFromDatabase.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic.VatHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.VatHelper.Control {
    public static class VatController {
        /// <summary>
        /// Null until the first load; afterwards a dictionary keyed by the OVTG Code column.
        /// </summary>
        private static Dictionary<string, VatLine> _cachedVat;

        /// <summary>
        /// Reloads even when a cache exists, so OVTG changes made after the first load become
        /// visible; anyone still holding the dictionary from GetAllVat keeps the old instance.
        /// </summary>
        public static void Refresh() {
            GetFromDatabase();
        }

        /// <summary>
        /// Returns the cached dictionary itself rather than a copy, so changes made through it
        /// alter what GetVat returns.
        /// </summary>
        public static Dictionary<string, VatLine> GetAllVat() {
            CheckCachedVat();
            return _cachedVat;
        }

        /// <summary>
        /// An unknown code makes the indexer throw KeyNotFoundException instead of returning null.
        /// </summary>
        public static VatLine GetVat(string vatCode) {
            CheckCachedVat();
            return _cachedVat[vatCode];
        }

        private static void CheckCachedVat() {
            if(_cachedVat == null) {
                GetFromDatabase();
            }
        }

        private static void GetFromDatabase() {
            // A new dictionary is assigned before reading, so the previous cache is replaced
            // wholesale rather than merged.
            _cachedVat = new Dictionary<string, VatLine>();

            var bestDl = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // The records object is disposed when the loop ends or throws.
            using(var records = bestDl.GetRecords("SELECT * FROM OVTG")) {
                foreach(var row in records.Rows) {
                    var code = row.GetValueAsString("Code");
                    var name = row.GetValueAsString("Name");
                    var rate = row.GetValueAsDouble("Rate");
                    var effectDate = row.GetValueAsDateTime("EffecDate");
                    var category = row.GetValueAsString("Category");
                    var account = row.GetValueAsString("Account");
                    var locked = row.GetValueAsString("Locked");
                    var dataSource = row.GetValueAsString("DataSource");
                    var userSign = row.GetValueAsInteger("UserSign");
                    var isEc = row.GetValueAsString("IsEC");
                    var indicator = row.GetValueAsString("Indicator");
                    var acqstnRvrs = row.GetValueAsString("AcqstnRvrs");
                    var nonDedct = row.GetValueAsDouble("NonDedct");
                    var acqsTax = row.GetValueAsString("AcqsTax");
                    var goddsShip = row.GetValueAsString("GoddsShip");
                    var nonDedAcc = row.GetValueAsString("NonDedAcc");
                    var deferrAcc = row.GetValueAsString("DeferrAcc");
                    var equVatPr = row.GetValueAsDouble("EquVatPr");
                    var reportCode = row.GetValueAsString("ReportCode");
                    var fixdAssts = row.GetValueAsString("FixdAssts");
                    var calcMethod = row.GetValueAsString("CalcMethod");
                    var taxType = row.GetValueAsString("TaxType");
                    var fixedAmnt = row.GetValueAsDouble("FixedAmnt");
                    var extCode = row.GetValueAsString("ExtCode");
                    var correction = row.GetValueAsString("Correction");
                    var vatCrctn = row.GetValueAsString("VatCrctn");
                    var retVatCode = row.GetValueAsString("RetVatCode");
                    var repType = row.GetValueAsInteger("RepType");
                    var logInstanc = row.GetValueAsInteger("LogInstanc");
                    var updateDate = row.GetValueAsDateTime("UpdateDate");
                    var taxCtgr = row.GetValueAsString("TaxCtgr");
                    var servSupply = row.GetValueAsString("ServSupply");
                    var equAccount = row.GetValueAsString("EquAccount");
                    var isIgic = row.GetValueAsString("IsIGIC");
                    var userSign2 = row.GetValueAsInteger("UserSign2");
                    var inactive = row.GetValueAsString("Inactive");
                    var taxCtgrBl = row.GetValueAsString("TaxCtgrBL");

                    // Add throws ArgumentException if two rows share a Code, which aborts the
                    // load. Arguments are positional and many neighbours share a type, so a
                    // swapped pair would still compile.
                    _cachedVat.Add(code,
                        new VatLine(code, name, rate, effectDate, category, account,
                            locked, dataSource, userSign, isEc, indicator, acqstnRvrs, nonDedct,
                            acqsTax, goddsShip, nonDedAcc, deferrAcc, equVatPr, reportCode, fixdAssts,
                            calcMethod, taxType, fixedAmnt, extCode, correction, vatCrctn, retVatCode,
                            repType, logInstanc, updateDate, taxCtgr, servSupply, equAccount, isIgic,
                            userSign2, inactive, taxCtgrBl));
                }
            }

            // Forces a full garbage collection once the load has finished.
            GC.Collect();
        }
    }
}
