/*
 * Reads and writes license records in a user table through the connection context's data layer,
 * looked up by product identifier.
 */
using System.Linq;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.AddonLogic.Control
{
    internal class LicenseDataController
    {
        private readonly IConnectionContext _connectionContext;

        public LicenseDataController(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public LicenseData GetLicenseData(string productIdentifier)
        {
            // The generator is cast to SqlRepository, so a different repository type throws here.
            // SingleOrDefault returns null when no record matches and throws when several do.
            var sqlRepository = (SqlRepository<LicenseData>)_connectionContext.GetDataLayerInstance().ObjectGenerator<LicenseData>();
            return sqlRepository.SingleOrDefault(x => x.Identifier == productIdentifier);
        }

        public void UpdateLicenseData(LicenseData licenseData)
        {
            if (licenseData == null) return;

            var dataLayerInstance = _connectionContext.GetDataLayerInstance();
            // An empty Code marks a record not yet stored, so it is added, and a duplicate key is
            // ignored instead of failing. A record with a Code is updated.
            if (!string.IsNullOrEmpty(licenseData.Code))
                dataLayerInstance.UserTable.UpdateRecord(licenseData);
            else
                dataLayerInstance.UserTable.AddRecord(licenseData, UserTableAddOption.IgnoreOnDuplicateKey);
        }
    }
}
