/*
 * Looks up an item's alias in the form resource data. It accepts either a B1FormInfo or a form
 * type string, and an optional column uid.
 */
namespace SBO.UI
{
    using SAPbouiCOM;

    public class B1ItemInfo
    {
        public B1ItemInfo(B1FormInfo forminfo, string itemUid, string columnUid)
        {
            ItemInfo info = forminfo.GetItemInfo(itemUid, columnUid);
            Alias = info.Alias;
        }

        /// <summary>
        /// Constructing B1FormInfo fetches the form info once, and GetItemInfo fetches it again.
        /// </summary>
        public B1ItemInfo(string formType, string itemUid, string columnUid)
        {
            ItemInfo info = new B1FormInfo(formType).GetItemInfo(itemUid, columnUid);
            Alias = info.Alias;
        }

        public B1ItemInfo(B1FormInfo formInfo, string itemUid)
        {
            // Without a column uid, "-1" is used, as in B1FormInfo.GetItemInfo(string).
            var info = formInfo.GetItemInfo(itemUid, "-1");
            Alias = info.Alias;
        }

        public B1ItemInfo(string formType, string itemUid)
        {
            var info = new B1FormInfo(formType).GetItemInfo(itemUid, "-1");
            Alias = info.Alias;
        }

        public string Alias { get; private set; }
    }
}
