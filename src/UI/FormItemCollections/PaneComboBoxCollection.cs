/*
 * Creates pane combo boxes, fills their valid values from a ValidValues collection, and wraps them
 * as B1PaneComboBox; the Obsolete attribute makes the compiler warn wherever this class is used.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
  [System.Obsolete("Candidate for deletion - Use Combobox instead")]
  public class PaneComboBoxCollection : ItemCollection
  {
        public PaneComboBoxCollection(B1Form innerB1Form) :
            base(innerB1Form)
        {
        }

        public B1PaneComboBox Add(string itemUid, Collections.ValidValues validValues, bool displayDescription)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_PANE_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            PaneComboBox paneComboBox = (PaneComboBox)item.Specific;

            // Values are added one by one in the order the collection enumerates them; an empty
            // collection leaves the combo box with no values.
            foreach (var valueKp in validValues)
            {
                paneComboBox.ValidValues.Add(valueKp.Key, valueKp.Value);
            }

            return new B1PaneComboBox(item, InnerB1Form);
        }

        public B1PaneComboBox AddToPane(int fromPane, int toPane, string itemUid, Collections.ValidValues validValues, bool displayDescription)
        {
            // Created without a pane level, and FromPane and ToPane are then set separately, so
            // the item can span a range of panes rather than a single one.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_PANE_COMBO_BOX);
            item.FromPane = fromPane;
            item.ToPane = toPane;
            item.DisplayDesc = displayDescription;
            PaneComboBox paneComboBox = (PaneComboBox)item.Specific;

            foreach (var valueKp in validValues)
            {
                paneComboBox.ValidValues.Add(valueKp.Key, valueKp.Value);
            }

            return new B1PaneComboBox(item, InnerB1Form);
        }

        public new B1PaneComboBox this[string itemUid]
        {
            get { return new B1PaneComboBox(GetItem(itemUid), InnerB1Form); }
        }
    }
}
