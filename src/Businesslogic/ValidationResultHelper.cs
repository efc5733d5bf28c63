/*
 * Shows the messages of a validation result to the user in two ways: as one line in the status bar
 * or a message box, or as a read-only grid on a dedicated form. DisplaySimpleResult builds the
 * text from an optional prefix, each message passed through a format pattern, and an optional
 * suffix, then routes it by DisplayType. DisplaySimpleForm gets its form from DesignSimpleForm,
 * which loads a saved layout or builds and saves a new one. It then fills one grid row per
 * message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SBO.Businesslogic
{
    public static class ValidationResultHelper
    {
        public enum DisplayType
        {
            StatusbarError = 1,
            StatusbarWarning = 2,
            StatusbarSuccess = 3,
            Messagebox = 4
        }

        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result)
        {
            DisplaySimpleResult(displayType, result, null, null, null);
        }

        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result, string resultPrefix, string resultSuffix)
        {
            DisplaySimpleResult(displayType, result, resultPrefix, resultSuffix, null);
        }

        /// <summary>
        /// Null prefix, suffix and format become "", "" and "[M] ". Example: prefix "Errors",
        /// messages a and b and no suffix give "Errors: [a] [b]".
        /// </summary>
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result, string resultPrefix, string resultSuffix, string format)
        {
            if (resultPrefix == null) resultPrefix = string.Empty;
            if (resultSuffix == null) resultSuffix = string.Empty;
            if (format == null) format = "[M] ";

            // A prefix or suffix that ends in a line break keeps its whitespace; any other is
            // trimmed at both ends.
            if (!resultPrefix.EndsWith(Environment.NewLine)) resultPrefix = resultPrefix.Trim();
            if (!resultSuffix.EndsWith(Environment.NewLine)) resultSuffix = resultSuffix.Trim();

            string resultString = string.Empty;
            if (!string.IsNullOrEmpty(resultPrefix))
            {
                resultString += string.Format("{0}", resultPrefix);
                // A prefix ending in a colon gets only a space, any other gets ": ", and a prefix
                // ending in a line break gets nothing added.
                if (!resultPrefix.EndsWith(Environment.NewLine))
                    resultString += string.Format(resultPrefix.EndsWith(":") ? " " : ": ");
            }



            foreach (IValidationResultEntry validationResultEntry in result.GetResultEntries())
            {
                // Each capital M in the format is replaced by the message text; the rest of the
                // format is copied unchanged.
                string m = format.Replace("M", validationResultEntry.Message);
                resultString += m;
            }

            // With no entries and no prefix the text stays empty, and the empty string is still
            // displayed.
            resultString = resultString.TrimEnd();
            // Strips one trailing separator left by the format. Example: format "M, " yields "a,
            // b, ", which becomes "a, b," after TrimEnd and then "a, b". A one-character string is
            // kept unchanged.
            if (resultString.EndsWith(",") || resultString.EndsWith("-") || resultString.EndsWith("=") ||
                resultString.EndsWith("_") || resultString.EndsWith(";") || resultString.EndsWith("#") ||
                resultString.EndsWith("+") || resultString.EndsWith("|"))
            {
                if (resultString.Length > 1) resultString = resultString.Remove(resultString.Length - 1, 1);
            }

            // The suffix follows after ". ", e.g. "Errors: [a]. Check input".
            if (!string.IsNullOrEmpty(resultSuffix))
                resultString = resultString + ". " + resultSuffix;

            switch (displayType)
            {
                case DisplayType.StatusbarError:
                    UI.Notification.StatusbarError(resultString);
                    break;
                case DisplayType.StatusbarWarning:
                    UI.Notification.StatusbarWarning(resultString);
                    break;
                case DisplayType.StatusbarSuccess:
                    UI.Notification.StatusbarSuccess(resultString);
                    break;
                case DisplayType.Messagebox:
                    UI.Notification.MessageBox(resultString);
                    break;
                // Any value outside the four named members, such as a cast 0, throws.
                default:
                    throw new ArgumentOutOfRangeException("displayType");
            }
        }

        /// <summary>
        /// UIDs of the simple form and its items; DesignSimpleForm creates items under these names
        /// and DisplaySimpleForm looks them up by the same names.
        /// </summary>
        private struct SimpleForm
        {
            public const string FormType = "SBO_VALIDATIONRESULT";

            public struct Datatables
            {
                public const string Data = "03";
            }

            public struct Grids
            {
                public const string Data = "04";

                public struct Columns
                {
                    public const string Message = "04a";
                }
            }

            public struct StaticTexts
            {
                public const string Prefix = "01";
                public const string Suffix = "02";
            }
        }

        public static void DisplaySimpleForm(IValidationResult validationResult, string title, string prefix = "", string suffix = "")
        {
            UI.B1Form f = DesignSimpleForm();
            f.Title = title;
            // Captions, rows and column settings are all applied while the disposable returned by
            // Freeze is held, and it is released at the end of the block.
            using (f.Freeze())
            {
                f.StaticTexts[SimpleForm.StaticTexts.Prefix].Caption = prefix;
                f.StaticTexts[SimpleForm.StaticTexts.Suffix].Caption = suffix;
                UI.FormItems.B1Grid dataGrid = f.Grids[SimpleForm.Grids.Data];
                UI.FormItems.B1DataTable dataTable = dataGrid.DataTable;

                int row = 0;
                var allDrillupGroups = validationResult.GetResultEntries();
            
                // All rows are added in one call and then filled by index from 0, so row i holds
                // the i-th message.
                dataTable.Rows.Add(allDrillupGroups.Count);

                foreach (var q in allDrillupGroups)
                {
                    // Progress shows on rows 0, 25, 50 and so on, counted from one, e.g. "26/60"
                    // for row 25; the status bar is cleared once filling ends.
                    if (row % 25 == 0) UI.Notification.StatusbarWarning("{0}/{1}", row + 1, allDrillupGroups.Count);
                    dataTable.SetValue(SimpleForm.Grids.Columns.Message, row, q.Message);
                    row++;
                }
            
                dataGrid.EditTextColumns["RowsHeader"].Width = 20;
                UI.FormItems.B1GridColumnEditText msg = dataGrid.EditTextColumns[SimpleForm.Grids.Columns.Message];
                msg.TitleObject.Sortable = true;
                msg.SetInfo(false, 542, AddonLogic.LRF.SboTranslation.Message);
                UI.Notification.StatusbarClear();
                f.Centrer();
            }
        }

        private static UI.B1Form DesignSimpleForm()
        {
            // A null result means no saved layout exists for this form type, so one is built
            // below.
            UI.B1Form f = UI.B1Form.GetFromXml(SimpleForm.FormType);

            if (f == null)
            {
                f = new UI.B1Form(string.Empty, SimpleForm.FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 600, 400, true);
                UI.FormItems.B1StaticText prefix = f.StaticTexts.Add(SimpleForm.StaticTexts.Prefix, string.Empty, 550);
                UI.FormItems.B1StaticText suffix = f.StaticTexts.Add(SimpleForm.StaticTexts.Suffix, string.Empty, 550);
                UI.FormItems.B1DataTable dtData = f.DataTables.Add(SimpleForm.Datatables.Data);
                dtData.Columns.Add(SimpleForm.Grids.Columns.Message, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                // The grid is bound to a data table with a single text column of up to 254
                // characters, and it is disabled so users can only read it.
                UI.FormItems.B1Grid gData = f.Grids.Add(SimpleForm.Grids.Data, dtData, 580, 290, SAPbouiCOM.BoMatrixSelect.ms_None);
                gData.Enabled = false;
                // Layout: the prefix sits at 5,5, the grid 10 below it, and the suffix directly
                // under the grid.
                prefix.Move(5, 5);
                gData.PlaceBelow(prefix, 10);
                suffix.PlaceBelow(gData, 0);
                f.AddSupportForHebrewLanguage();
                // Saves the layout under the same form type that GetFromXml is asked for above.
                f.SaveToXML();
            }

            return f;
        }
    }
}
