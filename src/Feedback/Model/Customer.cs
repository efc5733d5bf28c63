/*
 * Read-only customer details: a major and a raw version, both nullable, plus a database type
 * string.
 */
using SBO.Enviroment;

namespace SBO.Feedback.Model
{
    internal class Customer
    {
        internal int? SboVersionRaw { get; }
        internal SboVersionMajor? SboVersionMajor { get; }
        internal string DatabaseType { get; }

        /// <summary>
        /// Takes the major version before the raw number, the reverse of the property order.
        /// </summary>
        public Customer(SboVersionMajor? sboVersionMajor, int? sboVersionRaw, string databaseType)
        {
            SboVersionMajor = sboVersionMajor;
            SboVersionRaw = sboVersionRaw;
            DatabaseType = databaseType;
        }
    }
}
