/*
 * Holds the content for one help item: the item uid, a header, a message, a more-information link
 * and an optional extra source.
 */
namespace SBO.AddonLogic.Model
{
    public class HelpButtonItem
    {

        public string ItemUid { get; }

        public string Header { get; }

        public string Message { get; }

        public string MoreInformationLink { get; }

        public string AdditionalSource { get; }

        public HelpButtonItem(string itemUid, string header, string message, string moreInformationLink, string imagePath = null)
        {
            ItemUid = itemUid;
            Header = header;
            Message = message;
            MoreInformationLink = moreInformationLink;
            // The imagePath argument is stored as AdditionalSource and stays null when the caller
            // leaves it out.
            AdditionalSource = imagePath;
        }
    }
}
