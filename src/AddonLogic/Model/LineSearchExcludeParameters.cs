using System.Collections.Generic;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Hold parameteres to exclude selecting in line search fields
    /// </summary>
    public class LineSearchExcludeParameters
    {
        /// <summary>
        ///     Creates instantce of LineSearchExcludeParameters class
        /// </summary>
        /// <param name="columnUid">Column uid which needed to be filtered out</param>
        /// <param name="excludevalues">List which contains values which needed to be filtered out</param>
        public LineSearchExcludeParameters(string columnUid, List<string> excludevalues)
        {
            // The list is kept by reference, so later changes made by the caller show up here too.
            ColumnUid = columnUid;
            // Values in this list are the ones filtered out for ColumnUid.
            Excludevalues = excludevalues;
        }
        /// <summary>
        /// Column uid which needed to be filtered out
        /// </summary>
        public string ColumnUid { get; set; }
        /// <summary>
        /// List which contains values which needed to be filtered out
        /// </summary>
        public List<string> Excludevalues { get; set; }

    }
}
