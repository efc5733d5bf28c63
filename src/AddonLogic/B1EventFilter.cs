/*
 * Describes which forms and items an event filter targets. A form entry holds a form type and a
 * list of item entries, and each item is identified only by its UID. B1FormAttribute pairs an
 * optional form type with a set of wrapper event types as attribute data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic;
using IForm = SAPbouiCOM.IForm;

namespace SBO.AddonLogic
{
    public class B1EventFilterForm
    {
        public string FormType { get; }
        public List<B1EventFilterItem> Items { get; }

        public B1EventFilterForm(string formType, params B1EventFilterItem[] items)
        {
            if (string.IsNullOrEmpty(formType)) throw new ArgumentNullException("formType");
            FormType = formType;
            // Distinct uses the Equals and GetHashCode overrides below, so duplicate UIDs collapse
            // to one; passing an explicit null array leaves Items null.
            Items = items != null ? items.Distinct().ToList() : null;
        }

        public override string ToString()
        {
            return $"{FormType} ({Items.Count} Items)";
        }
    }

    public class B1EventFilterItem
    {
        public string ItemUid { get; }

        public B1EventFilterItem(string itemUid)
        {
            if (string.IsNullOrEmpty(itemUid)) throw new ArgumentNullException("itemUid");
            ItemUid = itemUid;
        }

        public override string ToString()
        {
            return ItemUid;
        }

        /// <summary>
        /// Equality is by UID alone, using ordinal, case-sensitive string comparison, which matches
        /// the UID checks in the AddonFilterEntry merge.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as B1EventFilterItem;
            return item != null && ItemUid.Equals(item.ItemUid);
        }

        public override int GetHashCode()
        {
            return ItemUid.GetHashCode();
        }
    }

    public class B1FormAttribute : Attribute
    {
        internal string FormType { get; set; }
        internal UI.B1EventTypes[] B1EventTypes { get; set; }

        public B1FormAttribute(string formType, params UI.B1EventTypes[] b1EventTypes)
        {
            FormType = formType;
            B1EventTypes = b1EventTypes;
        }

        /// <summary>
        /// Leaves FormType null, so no form type is named.
        /// </summary>
        public B1FormAttribute(params UI.B1EventTypes[] b1EventTypes)
        {
            FormType = null;
            B1EventTypes = b1EventTypes;
        }
    }
}
