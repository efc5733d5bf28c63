/*
 * Groups help items under one form type; the constructor starts an empty list, which callers fill
 * through HelpButtonItems.
 */
using System.Collections.Generic;

namespace SBO.AddonLogic.Model
{
    public class HelpButtonEntry
    {

        public string FormType { get; private set; }
        public List<HelpButtonItem> HelpButtonItems { get; private set; }


        public HelpButtonEntry(string formType)
        {
            FormType = formType;
            HelpButtonItems = new List<HelpButtonItem>();
        }
    }
}
