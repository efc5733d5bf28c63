using System;
using System.Globalization;
using JetBrains.Annotations;

namespace SBO.DI
{
    /// <summary>
    /// Wrapper object to get the NewObjectKey generated from the last actions commit by DI.API
    /// </summary>
    [PublicAPI]
    [PublicCodeCoverage]
    public class GetNewObjectKey
    {
        /// <summary>
        /// Returns the NewObjectKey generated from the last actions commit by DI.API as string
        /// </summary>
        public string AsString
        {
            // Goes through SboCompany, so a lazy setup connects here, and a new connection has no
            // key from earlier work.
            get { return Connection.SboCompany.GetNewObjectKey(); }
        }

        /// <summary>
        /// Returns the NewObjectKey generated from the last actions commit by DI.API as integer
        /// </summary>
        public int? AsInteger
        {
            get
            {
                var key = Connection.SboCompany.GetNewObjectKey();
                // A key that is not numeric, or is empty, gives null rather than an exception.
                if (!int.TryParse(key, out var intKey))
                {
                    return null;
                }
                return intKey;
            }
        }

        /// <summary>
        /// Returns the NewObjectKey generated from the last actions commit by DI.API as string
        /// </summary>
        public static string KeyAsString
        {
            get { return Connection.SboCompany.GetNewObjectKey(); }
        }

        /// <summary>
        /// Returns the NewObjectKey generated from the last actions commit by DI.API as integer
        /// </summary>
        public static int KeyAsInteger
        {
            // Unlike AsInteger, this throws on a key that is not numeric.
            get { return Convert.ToInt32(Connection.SboCompany.GetNewObjectKey(), CultureInfo.InvariantCulture); }
        }

    }
}
