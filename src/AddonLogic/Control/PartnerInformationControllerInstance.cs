/*
 * Caches the partner information row whose Code is "SETUP". The cache field is static, so every
 * instance shares it. GetPartnerInformation loads on first use, UpdatePartnerInformation writes
 * then reloads, Refresh always reloads, and ClearCache makes the next read go to the database.
 */
using System.Linq;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.AddonLogic.Control
{
    class PartnerInformationControllerInstance
    {
        private readonly IConnectionContext _connectionContext;
        private static PartnerInformation _cachedPartnerInformation;
    
        private const string DefaultCode = "SETUP";

        public PartnerInformationControllerInstance(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public PartnerInformation GetPartnerInformation()
        {
            return _cachedPartnerInformation ?? (_cachedPartnerInformation = GetFromDatabase());
        }

        /// <summary>
        /// If no "SETUP" row exists, one with an empty third value is inserted and returned, so
        /// this method does not return null.
        /// </summary>
        private PartnerInformation GetFromDatabase()
        {
            var partnerInformation = _connectionContext.GetDataLayerInstance().ObjectGenerator<PartnerInformation>().FirstOrDefault(x => x.Code == DefaultCode);
            if (partnerInformation != null)
            {
                return partnerInformation;
            }
            else
            {
                var newPartnerInformation = new PartnerInformation(DefaultCode, DefaultCode, string.Empty);
                _connectionContext.GetDataLayerInstance().UserTable.AddRecordIfItDoesNotExist(newPartnerInformation);
                return newPartnerInformation;
            }
        }

        public void UpdatePartnerInformation(PartnerInformation partnerInformation)
        {
            _connectionContext.GetDataLayerInstance().UserTable.UpdateRecord(partnerInformation);
            // Reloads after the write, so the cache holds the stored row rather than the object
            // passed in.
            Refresh();
        }

        public void Refresh()
        {
            _cachedPartnerInformation = GetFromDatabase();
        }

        public void ClearCache()
        {
            _cachedPartnerInformation = null;
        }
    }
}
