/*
 * Sends an internal message and checks, by joining OALR to OAIB on Code, that it is stored once
 * with its subject, text, recipient user code and SendInternal 'Y'.
 */
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.Businesslogic
{
    [Collection(AddonCollection.Name)]
    public class InternalMessageTests
    {
        public InternalMessageTests(AddonFixture addon)
        {
        }

        [Fact]
        public void InternalMessageIsStoredForItsRecipient()
        {
            InternalMessages.SendInternalMessage("manager", "Stock low", "Reorder item A", BoMsgPriorities.pr_High);
            // The count must be exactly 1; a second identical send to this user would make it 2.
            Assert.Equal(1, DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM OALR T0 JOIN OAIB T1 ON T1.Code = T0.Code "
                + "WHERE T0.Subject = 'Stock low' AND T0.UserText = 'Reorder item A' AND T1.UserCode = 'manager' AND T1.SendInternal = 'Y'"));
        }
    }
}
