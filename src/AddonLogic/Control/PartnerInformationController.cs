/*
 * Static entry point that forwards every call to one PartnerInformationControllerInstance built
 * over a BestPossibleConnectionContext. Partner information is therefore read, updated, reloaded
 * and cached through a single shared object.
 */
using SBO.AddonLogic.Model;
using SBO.DataAccess;

namespace SBO.AddonLogic.Control
{
    public static class PartnerInformationController
    {
        public static PartnerInformation GetPartnerInformation()
        {
            return PartnerInformationControllerInstance.GetPartnerInformation();
        }
        public static void UpdatePartnerInformation(PartnerInformation partnerInformation)
        {
            PartnerInformationControllerInstance.UpdatePartnerInformation(partnerInformation);
        }

        /// <summary>
        /// Created during type initialization, before the first forwarded call.
        /// </summary>
        private static readonly PartnerInformationControllerInstance PartnerInformationControllerInstance = new PartnerInformationControllerInstance(new BestPossibleConnectionContext());

        public static void Refresh()
        {
            PartnerInformationControllerInstance.Refresh();
        }

        public static void ClearCache()
        {
            PartnerInformationControllerInstance.ClearCache();
        }
    }
}
