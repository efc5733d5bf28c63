/*
 * Reads a form type's title and type from the application's resource data. Item info is then
 * looked up through that same form type.
 */
namespace SBO.UI
{
    using SAPbouiCOM;

    public class B1FormInfo
    {
        public B1FormInfo(string formType)
        {
            var info = Connection.SboApplication.ResourceData.GetFormInfo(formType);
            Title = info.Title;
            Type = info.Type;
        }

        public string Title { get; private set; }

        public string Type { get; private set; }

        public ItemInfo GetItemInfo(string itemUid, string columnUid)
        {
            // Each call fetches the form info again by Type, and nothing is cached between calls.
            return Connection.SboApplication.ResourceData.GetFormInfo(Type).GetItemInfo(itemUid, columnUid);
        }

        public ItemInfo GetItemInfo(string itemUid)
        {
            // Uses a fixed column uid of "-1" for item-level lookups.
            return GetItemInfo(itemUid, "-1");
        }
    }
}
