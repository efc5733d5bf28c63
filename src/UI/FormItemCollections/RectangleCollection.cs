/*
 * Creates rectangle items of a given width and height and wraps them as B1Rectangle; AddToPane
 * also passes a pane level, which CreateItem applies unless it is null or -1.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
  public class RectangleCollection : ItemCollection
  {
        public RectangleCollection(B1Form innerB1Form) :
            base(innerB1Form)
        {
        }

        public B1Rectangle Add(string itemUid, int width, int height)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_RECTANGLE);

            item.Width = width;
            item.Height = height;

            return new B1Rectangle(item, InnerB1Form);
        }

        public B1Rectangle AddToPane(int panelevel, string itemUid, int width, int height)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_RECTANGLE, panelevel);

            item.Width = width;
            item.Height = height;

            return new B1Rectangle(item, InnerB1Form);
        }

        /// <summary>
        /// Hides the base indexer; lookups still go through the shared per-form item cache in
        /// ItemCollection.
        /// </summary>
        public new B1Rectangle this[string itemUid]
        {
            get { return new B1Rectangle(GetItem(itemUid), InnerB1Form); }
        }
    }
}
