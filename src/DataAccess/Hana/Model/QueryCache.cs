/*
 * Maps one query-cache table record to properties through field attributes, so the generic record
 * readers can load and store it.
 */
using System;

namespace SBO.DataAccess.Hana.Model
{
    /// <summary>
    /// One stored translation of a T-SQL text to HANA SQL, a record of @BOY_SBO_QUERYCACHE.
    /// </summary>
    [B1Table("@BOY_SBO_QUERYCACHE")]
    public class QueryCache : IB1Object
    {
        /// <summary>
        /// Needed by readers that create a record through a parameterless constructor before
        /// filling it.
        /// </summary>
        public QueryCache()
        {
        }

        /// <summary>
        /// Code is a new GUID and Name repeats it, so each translation gets a distinct key; the
        /// caller supplies both texts and the version.
        /// </summary>
        public QueryCache(string tsql, string hana, int version)
        {
            Code = Guid.NewGuid().ToString();
            Name = Code;
            Tsql = tsql;
            Hana = hana;
            Version = version;
        }

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_TSQL")]
        public string Tsql { get; set; }

        [B1Field("U_BOY_HANA")]
        public string Hana { get; set; }

        [B1Field("U_BOY_VERSION")]
        public int Version { get; set; }
    }
}
