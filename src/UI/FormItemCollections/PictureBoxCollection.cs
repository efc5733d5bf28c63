/*
 * Creates picture items with the given width and height, loads the image from picturePath, and
 * wraps them as B1PictureBox, optionally restricted to one pane level.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
  public class PictureBoxCollection : ItemCollection
  {
        public PictureBoxCollection(B1Form innerB1Form) :
            base(innerB1Form)
        {
        }

        public B1PictureBox Add(string itemUid, string picturePath, int width, int height)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_PICTURE);

            item.Width = width;
            item.Height = height;
            ((PictureBox)item.Specific).Picture = picturePath;

            return new B1PictureBox(item, InnerB1Form);
        }

        public B1PictureBox AddToPane(int panelevel, string itemUid, string picturePath, int width, int height)
        {
            // The pane level is applied inside CreateItem, so passing -1 behaves exactly like Add.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_PICTURE, panelevel);

            item.Width = width;
            item.Height = height;
            ((PictureBox)item.Specific).Picture = picturePath;

            return new B1PictureBox(item, InnerB1Form);
        }

        /// <summary>
        /// Hides the base indexer so the uid lookup returns a B1PictureBox.
        /// </summary>
        public new B1PictureBox this[string uid]
        {
            get { return new B1PictureBox(GetItem(uid), InnerB1Form); }
        }
    }
}
