using SAPbobsCOM;
using SBO.AddonLogic.Model;

namespace SBO.DataAccess.Hana
{
    /// <summary>
    /// The HANA login of a direct connection; the connection string is built the same way as the
    /// add-on's own database information builds it, with the company database as the schema.
    /// </summary>
    public class HanaDataLayerProviderConnectionInformation
    {
        public HanaDataLayerProviderConnectionInformation(string server, string database, string username, string password)
        {
            ConnectionString = new DatabaseInformation(username, password, false, server, database, BoDataServerTypes.dst_HANADB).GetConnectionString();
            Database = database;
        }

        public string ConnectionString { get; private set; }

        public string Database { get; private set; }
    }
}
