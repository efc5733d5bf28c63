/*
 * Builds the list LastValueController reads and restores, in order; each Add method appends one
 * LastValueItem with a fixed set type, and duplicate Uids are kept.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic
{
    public class LastValueItemCollection
    {
        public LastValueItemCollection() { InnerList = new List<LastValueItem>(); }

        internal List<LastValueItem> InnerList { get; private set; }

        public void AddUserdatasource(string uid) { InnerList.Add(new LastValueItem(uid, LastValueSetType.UserdataSource)); }

        public void AddGuiElementWithTrigger(string itemUid) { InnerList.Add(new LastValueItem(itemUid, LastValueSetType.Gui)); }

        public void AddGuiElementWithoutTrigger(string itemUid) { InnerList.Add(new LastValueItem(itemUid, LastValueSetType.GuiDatasource)); }
    }
}
