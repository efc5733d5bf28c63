using SAPbobsCOM;
using SBO.AddonLogic.Model;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// The SQL Server login of a direct connection; the connection string is built the same way as
    /// the add-on's own database information builds it.
    /// </summary>
    public class AdoNetDataLayerProviderConnectionInformation
    {
        public AdoNetDataLayerProviderConnectionInformation(string server, string database, string username, string password, bool useIntegratedSecurity)
        {
            ConnectionString = new DatabaseInformation(username, password, useIntegratedSecurity, server, database, BoDataServerTypes.dst_MSSQL).GetConnectionString();
        }

        public string ConnectionString { get; private set; }
    }
}
