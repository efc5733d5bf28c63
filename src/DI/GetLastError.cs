using System;
using JetBrains.Annotations;

namespace SBO.DI
{
    /// <summary>
    /// Wrapper object to get assess to last DI API error encountered.
    /// </summary>
    [PublicAPI]
    [PublicCodeCoverage]
    public class GetLastError
    {
        /// <summary>
        /// Returns last error on this instance of DI api Company object
        /// </summary>
        public int Code
        {
            get
            {
                // Uses the raw object, so reading an error never starts a connection that could
                // overwrite that error.
                return Connection.SboCompanyRaw.GetLastErrorCode();
            }
        }

        /// <summary>
        /// Returns last error on this instance of DI api Company object
        /// </summary>
        public string Description
        {
            get
            {
                return Connection.SboCompanyRaw.GetLastErrorDescription();
            }
        }

        /// <summary>
        /// "%d" is replaced by the description and "%c" by the code, e.g. "%c: %d" gives "-10:
        /// message". The description is replaced first, so a "%c" inside the message text also gets
        /// replaced. A null format throws.
        /// </summary>
        public string ToString(string format)
        {
            Connection.SboCompanyRaw.GetLastError(out var errCode, out var errDescr);
            format = format.Replace("%d", errDescr);
            format = format.Replace("%c", errCode.ToString());
            return format;
        }

        /// <summary>
        /// Get Last Error Number on the generic DI api Company object we defined in Connection class
        /// </summary>
        public static int ErrorNumber
        {
            get
            {
                return Connection.SboCompanyRaw.GetLastErrorCode();
            }
        }

        /// <summary>
        /// Get Last Error Description on the generic DI api Company object we defined in Connection class
        /// </summary>
        public static string ErrorDescription
        {
            get
            {
                return Connection.SboCompanyRaw.GetLastErrorDescription();
            }
        }

        /// <summary>
        /// Get Last Error Number and Description, concatenated, on the generic DI api Company object we defined in Connection class
        /// </summary>
        public static string ErrorNumberAndDescription
        {
            get
            {
                Connection.SboCompanyRaw.GetLastError(out var errCode, out var errDescription);
                return errCode + " - " + errDescription;
            }
        }


    }
}
