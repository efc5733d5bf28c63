/*
 * Adds a search box to one form type and filters its matrix rows on demand. SetupEventFilter
 * registers form load and search button presses for every form type the class handles, and
 * HandleItemEvent dispatches by form type. On load the form is rearranged and the search controls
 * are built; pressing search runs the filter over two columns. Both paths set BubbleEvent to
 * false.
 */
using System.Collections.Generic;
using SBO.UI.Events;
using SBO.UI;
using SBO.AddonLogic.Model;
using SBO.AddonLogic.Control;

namespace SBO.AddonLogic.Function
{
    /// <summary>
    /// Search in matrixes
    /// </summary>
    class LineSearch
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm)
        {
            switch (pVal.FormTypeEx)
            {
                case "8003":
                    HandleUserDefinedTables(pVal, eventForm);
                    break;
            }
        }
        public void SetupEventFilter(AddonEventFilter eventFilter)
        {
            foreach (var formtype in GetLineSearchFormtypes())
            {
                // Both the load event and the button press must be registered, or
                // HandleUserDefinedTables would never see one of its two cases.
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, formtype);
                eventFilter.Add(UI.B1EventTypes.ItemPressed, new B1EventFilterForm(formtype, new B1EventFilterItem(Button.Search)));
            }
        }
        #region Specific
        private struct StaticText
        {
            public const string Search = "BOY_LS_S1";
        }
        private struct EditText
        {
            public const string Search = "BOY_LS_E1";
        }
        private struct Button
        {
            public const string Search = "BOY_LS_B1";
        }
        private struct Userdatasource
        {
            public const string Search = "BOY_LS_U1";
            public const string ProductIdentifier = "BOY_PD_U1";
        }

        private static IEnumerable<string> GetLineSearchFormtypes()
        {
            yield return "8003";
        }
        #region Formtype specific events
        void HandleUserDefinedTables(B1ItemEvent pVal, SBO.UI.B1Form eventForm)
        {
            if (pVal.IsFormLoading(EventState.BeforeAction))
            {
                // The search row already exists, so the form is left as it is and the load event
                // still bubbles.
                if (eventForm.Items.ExistItem(StaticText.Search)) { return; }

                // The product identifier is stored on the form so that a later press can tell
                // whether this add-on built the search row.
                eventForm.UserDatasources.Add(Userdatasource.ProductIdentifier, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254).ValueAsString = Addon.AddonData.ProductIdentifier;
                var matrixUid = "3";
                var lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, matrixUid, 60, 88);

                using (eventForm.Freeze())
                {
                    var matrix = eventForm.Matrixes[matrixUid];
                    // The matrix moves down 15 and shrinks by 15, keeping its bottom edge in place
                    // to make room for the search row; Freeze defers redrawing until it is
                    // disposed.
                    matrix.Top += 15;
                    matrix.Height -= 15;
                }

                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields);
                pVal.BubbleEvent = false;
            }
            if (pVal.IsItemPressed(Button.Search, EventState.BeforeAction))
            {
                // A form whose stored identifier belongs to another product is left to that
                // product, but the press still stops bubbling here.
                if (eventForm.UserDatasources[Userdatasource.ProductIdentifier].ValueAsString != Addon.AddonData.ProductIdentifier)
                {
                    pVal.BubbleEvent = false;
                    return;
                }
                var searchColuns = new List<string> { "TableName", "Descr" };
                // Filters matrix 3 by the typed text over TableName and Descr, with Descr also
                // passed as its own argument.
                var parameters = new LineSearchParameters("3", EditText.Search, "Descr", searchColuns);

                new LineSearchController().DoLineSearch(eventForm, parameters);
                pVal.BubbleEvent = false;
            }
        }
        #endregion
        #endregion
    }
}
