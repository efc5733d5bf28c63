using System.Linq;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Keeps the feedback setting in @BOY_SBO_FEEDBACK, one row whose Code and Name are the
    /// installation number.
    /// </summary>
    public static class FeedbackController
    {
        /// <summary>
        /// Until the user has answered there is no row, and the feedback system counts as off.
        /// </summary>
        public static FeedbackControl GetConfiguration()
        {
            var installationId = Addon.CurrentInstallationId;
            return GetStoredConfiguration(installationId) ?? new FeedbackControl(installationId, installationId, false);
        }

        public static void UpdateConfiguration(FeedbackControl feedbackControl)
        {
            if (feedbackControl == null)
            {
                return;
            }

            var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // The Code is always set, so the table itself tells whether the row is there yet.
            if (GetStoredConfiguration(feedbackControl.Code) != null)
            {
                dataLayerInstance.UserTable.UpdateRecord(feedbackControl);
                return;
            }
            dataLayerInstance.UserTable.AddRecord(feedbackControl);
        }

        private static FeedbackControl GetStoredConfiguration(string code)
        {
            return ((SqlRepository<FeedbackControl>)DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<FeedbackControl>()).FirstOrDefault(x => x.Code == code);
        }
    }
}
