using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
  /// <summary>
  /// Creates linked buttons; item.LinkTo ties each one to the item whose value it opens.
  /// </summary>
  public class LinkedButtonCollection : ItemCollection
  {
    public LinkedButtonCollection(B1Form innerB1Form)
      : base(innerB1Form)
    {
    }

    /// <summary>
    /// Adds a new LinkedButton, by default the linked item uid is set to the uid of the parent item
    /// </summary>
    /// <param name="itemUid">Uid of the new LinkedButton</param>
    /// <param name="itemUidForLinkedItem">Uid of the Item which the LinkedButton should be an approach to, default is uid of the parent item</param>
    /// <param name="linkedObject">Form which should be the target of Menu Events</param>
    /// <returns></returns>
    public B1LinkedButton Add(string itemUid, string itemUidForLinkedItem, BoLinkedObject linkedObject)
    {
      try
      {
        // Any failure here, including a too-long uid, is rethrown as a plain Exception carrying
        // only the message, so the original exception type and stack are lost.
        var item = CreateItem(itemUid, BoFormItemTypes.it_LINKED_BUTTON);
        item.LinkTo = itemUidForLinkedItem;
        // Linked buttons are forced to height 9 regardless of the default set during creation.
        item.Height = 9; //Default height of MS Linked buttons, 
        ((LinkedButton)item.Specific).LinkedObject = linkedObject;

        return new B1LinkedButton(item, InnerB1Form);
      }
      catch (Exception ex)
      {
        throw new Exception("Error adding LinkedButton " + itemUid + " (tied to " + itemUidForLinkedItem + "): " +
                            ex.Message);
      }
    }

    /// <summary>
    /// Same as Add but restricts the button to the single pane given by panelevel; -1 leaves it
    /// unrestricted.
    /// </summary>
    public B1LinkedButton AddToPane(int panelevel, string itemUid, string itemUidForLinkedItem, BoLinkedObject linkedObject)
    {
      try
      {
        var item = CreateItem(itemUid, BoFormItemTypes.it_LINKED_BUTTON, panelevel);
        item.LinkTo = itemUidForLinkedItem;
        item.Height = 9; //Default height of MS Linked buttons, 
        ((LinkedButton)item.Specific).LinkedObject = linkedObject;

        return new B1LinkedButton(item, InnerB1Form);
      }
      catch (Exception ex)
      {
        throw new Exception("Error adding LinkedButton " + itemUid + " (tied to " + itemUidForLinkedItem + "): " +
                            ex.Message);
      }
    }

        public B1LinkedButton this[string uid]
        {
            get { return new B1LinkedButton(GetItem(uid), InnerB1Form); }
        }
    }
}
