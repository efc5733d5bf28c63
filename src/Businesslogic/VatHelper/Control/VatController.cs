using System;
using System.Collections.Generic;
using SBO.Businesslogic.VatHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.VatHelper.Control {
    /// <summary>
    /// Caches every VAT group row from OVTG, keyed by its Code column. The cache is loaded on first
    /// access and reloaded only through Refresh.
    /// </summary>
    public static class VatController {
        private static Dictionary<string, VatLine> _cachedVat;

        /// <summary>
        /// Discards the cache and reloads it from the database. A reference returned earlier by
        /// GetAllVat still points to the old dictionary.
        /// </summary>
        public static void Refresh() {
            GetFromDatabase();
        }

        /// <summary>
        /// Returns the live cache dictionary itself, so any change a caller makes to it affects
        /// every other caller.
        /// </summary>
        public static Dictionary<string, VatLine> GetAllVat() {
            CheckCachedVat();
            return _cachedVat;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown code. Check GetAllVat first if the code might
        /// be missing.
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

        /// <summary>
        /// The new dictionary is assigned before it is filled. If the query throws partway through,
        /// the cache is left partly filled and non-null, and CheckCachedVat will not reload it.
        /// </summary>
        private static void GetFromDatabase() {
            _cachedVat = new Dictionary<string, VatLine>();

            var bestDl = DataLayerHelper.GetBestPossibleDataLayerInstance();
            using(var records = bestDl.GetRecords("SELECT * FROM OVTG")) {
                foreach(var row in records.Rows) {
                    var attribute01 = row.GetValueAsString("Code");
                    var attribute02 = row.GetValueAsString("Name");
                    var attribute03 = row.GetValueAsDouble("Rate");
                    var attribute04 = row.GetValueAsDateTime("EffecDate");
                    var attribute05 = row.GetValueAsString("Category");
                    var attribute06 = row.GetValueAsString("Account");
                    var attribute07 = row.GetValueAsString("Locked");
                    var attribute08 = row.GetValueAsString("DataSource");
                    var attribute09 = row.GetValueAsInteger("UserSign");
                    var attribute10 = row.GetValueAsString("IsEC");
                    var attribute11 = row.GetValueAsString("Indicator");
                    var attribute12 = row.GetValueAsString("AcqstnRvrs");
                    var attribute13 = row.GetValueAsDouble("NonDedct");
                    var attribute14 = row.GetValueAsString("AcqsTax");
                    var attribute15 = row.GetValueAsString("GoddsShip");
                    var attribute16 = row.GetValueAsString("NonDedAcc");
                    var attribute17 = row.GetValueAsString("DeferrAcc");
                    var attribute18 = row.GetValueAsDouble("EquVatPr");
                    var attribute19 = row.GetValueAsString("ReportCode");
                    var attribute20 = row.GetValueAsString("FixdAssts");
                    var attribute21 = row.GetValueAsString("CalcMethod");
                    var attribute22 = row.GetValueAsString("TaxType");
                    var attribute23 = row.GetValueAsDouble("FixedAmnt");
                    var attribute24 = row.GetValueAsString("ExtCode");
                    var attribute25 = row.GetValueAsString("Correction");
                    var attribute26 = row.GetValueAsString("VatCrctn");
                    var attribute27 = row.GetValueAsString("RetVatCode");
                    var attribute28 = row.GetValueAsInteger("RepType");
                    var attribute29 = row.GetValueAsInteger("LogInstanc");
                    var attribute30 = row.GetValueAsDateTime("UpdateDate");
                    var attribute31 = row.GetValueAsString("TaxCtgr");
                    var attribute32 = row.GetValueAsString("ServSupply");
                    var attribute33 = row.GetValueAsString("EquAccount");
                    var attribute34 = row.GetValueAsString("IsIGIC");
                    var attribute35 = row.GetValueAsInteger("UserSign2");
                    var attribute36 = row.GetValueAsString("Inactive");
                    var attribute37 = row.GetValueAsString("TaxCtgrBL");

                    // Add throws if two rows share a Code value. The constructor arguments must
                    // stay in this column order to match the VatLine parameters.
                    _cachedVat.Add(attribute01,
                        new VatLine(attribute01, attribute02, attribute03, attribute04, attribute05, attribute06,
                            attribute07, attribute08, attribute09, attribute10, attribute11, attribute12, attribute13,
                            attribute14, attribute15, attribute16, attribute17, attribute18, attribute19, attribute20,
                            attribute21, attribute22, attribute23, attribute24, attribute25, attribute26, attribute27,
                            attribute28, attribute29, attribute30, attribute31, attribute32, attribute33, attribute34,
                            attribute35, attribute36, attribute37));
                }
            }

            // Forces a full garbage collection after every load, which blocks the calling thread
            // while it runs.
            GC.Collect();
        }
    }
}
