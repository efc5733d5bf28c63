/*
 * Creates and looks up static text items on a B1Form through the ItemCollection base. Each Add
 * creates an it_STATIC item, sets its caption through the item's Specific object and returns a new
 * B1StaticText wrapper. The overloads taking a width build on the plain ones and then set Width.
 */
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class StaticTextCollection : ItemCollection
    {
        public StaticTextCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        public B1StaticText Add(string itemUid, string caption)
        {
            SAPbouiCOM.Item b1StaticTextItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_STATIC);
            ((SAPbouiCOM.StaticText) b1StaticTextItem.Specific).Caption = caption;
            return new B1StaticText(b1StaticTextItem, InnerB1Form);
        }

        public B1StaticText Add(string itemUid, string caption, int width)
        {
            var b1StaticText = Add(itemUid, caption);
            b1StaticText.Width = width;
            return b1StaticText;

        }

        public B1StaticText AddToPane(int panelevel, string itemUid, string caption)
        {
            // Same as Add, except that panelevel is passed on to CreateItem.
            SAPbouiCOM.Item b1StaticTextItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_STATIC, panelevel);
            ((SAPbouiCOM.StaticText) b1StaticTextItem.Specific).Caption = caption;
            return new B1StaticText(b1StaticTextItem, InnerB1Form);
        }

        public B1StaticText AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            var b1StaticText = AddToPane(panelevel,itemUid, caption);
            b1StaticText.Width = width;
            return b1StaticText;

        }

        public B1StaticText this[string uid]
        {
            get
            {
                // Returns a new wrapper on every access; there is no cache, unlike the uid indexer
                // of the user data source collection.
                return new B1StaticText(GetItem(uid), InnerB1Form);
            }

        }

    }
}
