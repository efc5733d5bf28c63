using System;
using SAPbouiCOM;
using SBO.Logging;
using SBO.UI.FormItems;

namespace SBO.Businesslogic
{
    /// <summary>
    /// What style to replace with ?
    /// </summary>
    /// <remarks>
    /// Hardcoded for linked tables used in:
    /// -Elektronisk rykker add on
    /// </remarks>
    public enum ReplaceStyle
    {
        /// <summary>
        /// Raw text / for linked tables
        /// </summary>
        Raw,

        /// <summary>
        /// Sql standard syntax / for queries
        /// </summary>
        Sql,
    }

    /// <summary>
    /// Tells how a replaced value is formatted, for example with quotes for strings in SQL style.
    /// </summary>
    public enum ReplaceType
    {
        Unknown = 0,
        String = 1,
        Date = 2,
        Number = 3,
        Currency = 4
    }
}
