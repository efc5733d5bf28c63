using System;
using System.Linq;
using SBO.UI;
using SBO.DI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Helper methods for the "Print Documents" marketing document
    /// </summary>
    public static class DocumentPrinting
    {
        /// <summary>
        /// YOU MUST ENSURE THAT THE TYPE PARAMETER IS DEFINED.
        /// Opens the "Print Documents" (Marketing Documents) form and
        /// sets some fields defined in passed values by type and/ or series
        /// </summary>
        /// <param name="type">The type of the document</param>
        /// <param name="series">The series ID of the document</param>
        /// <param name="onlyReleased">True to only give status “Released”</param>
        /// <param name="onlyNotPrinted">True to give no user has printed status</param>
        /// <param name="fromDate">The document date from</param>
        /// <param name="toDate">The document date To </param>
        /// <param name="fromNumber">The docEntry from</param>
        /// <param name="toNumber">The docEntry from</param>
        /// <param name="numberOfCopies">The number of copies of this documentprint</param>
        /// <param name="productionsSeries">The series ID of the productions order</param>
        private static void OpenTemplateEx(int type, int series, int productionsSeries, bool onlyReleased, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies, bool obtainPrinterSettingsFromDefaultPrintingLayout)
        {
            // Menu 2058 opens the print dialog, and the code that follows relies on that form then
            // being the active form.
            B1MenuItem.ActivateMenuItem("2058");
            B1Form myForm;
            myForm = B1Form.ActiveForm; // Current active form object

            try
            {
                // Every Freeze is paired with the UnFreeze in finally, so an error while filling
                // the form cannot leave it frozen.
                myForm.Freeze(); //Need to freeze to avoid flickering
                // The type is a combo index, not a value, so it must match the order of entries in
                // the dialog.
                myForm.ComboBoxes["3"].SelectByIndex(type);
                // Type 18 and the pick list and production types skip the normal series combo, and
                // production orders set the same combo from productionsSeries instead.
                if (type != 18 && type != DocumentTypePickList881AndNewer && type != DocumentTypeProductionsOrder88AndOlder && type != DocumentTypeProductionsOrder881AndNewer)
                {
                    myForm.ComboBoxes["25"].SelectByValue(series);
                }
                if (type == DocumentTypeProductionsOrder88AndOlder || type == DocumentTypeProductionsOrder881AndNewer)
                {
                    myForm.ComboBoxes["25"].SelectByValue(productionsSeries);
                }
                //Only skip the "Released" checkbox if the type is one of these
                if (type != 15 && type != 16 && type != 17 && type != 18)
                {
                    myForm.CheckBoxes["6"].Checked = onlyReleased;
                }
                //Skip the "Printed" checkbox for production orders
                if (type != DocumentTypeProductionsOrder88AndOlder && type != DocumentTypeProductionsOrder881AndNewer)
                {
                    myForm.CheckBoxes["5"].Checked = onlyNotPrinted;
                }
                //Sets the fromDate value if set, else it will be empty
                myForm.EditTexts["7"].String = fromDate != DateTime.MinValue ? new B1BOB().FormatDateToString(fromDate) : string.Empty;
                //Sets the toDate value if set, else it will be empty
                myForm.EditTexts["9"].String = toDate != DateTime.MinValue ? new B1BOB().FormatDateToString(toDate) : string.Empty;
                myForm.Items["11"].ItemValue = fromNumber;
                myForm.Items["13"].ItemValue = toNumber;
                // This catch is also entered if setting the copies fails, and then the copies are
                // written again.
                try
                {
                    myForm.CheckBoxes["1320002007"].Checked = obtainPrinterSettingsFromDefaultPrintingLayout;
                    if (obtainPrinterSettingsFromDefaultPrintingLayout == false)
                    {
                        // More than two characters, so 100 or higher, is rejected with a status
                        // bar message and the field is left as the form has it.
                        if (numberOfCopies.Length > 2)
                        {
                            Notification.StatusbarError("Too large number of copies entered: Addon have reduced the number to 1");
                        }
                        else
                        {
                            myForm.Items["22"].ItemValue = numberOfCopies;
                        }
                    }
                }
                catch //The field was introduced in 8.81 HF 02
                {
                    if (numberOfCopies.Length > 2)
                    {
                        Notification.StatusbarError("Too large number of copies entered: Addon have reduced the number to 1");
                    }
                    else
                    {
                        myForm.Items["22"].ItemValue = numberOfCopies;
                    }
                }
            }
            finally
            {
                myForm.UnFreeze();
                // Refresh the form
                myForm.Update();
            }
        }
        /// <summary>
        /// These type values are combo indexes, and they changed between versions, so 26 is a pick
        /// list on older versions and a production order on 8.81 and later.
        /// </summary>
        private const int DocumentTypePickList88AndOlder = 26;
        private const int DocumentTypePickList881AndNewer = 27;
        private const int DocumentTypeProductionsOrder88AndOlder = 25;
        private const int DocumentTypeProductionsOrder881AndNewer = 26;

        /// <summary>
        /// YOU MUST ENSURE THAT THE TYPE PARAMETER IS DEFINED.
        /// Opens the "Print Documents" (Marketing Documents) form and
        /// sets some fields defined in passed values by type and/ or series.
        /// <br/><br/>
        /// NOTE: Uses the fields from the "Default Printing Layout" form on a user basis instead of the fields above
        /// </summary>
        /// <param name="type">The type of the document</param>
        /// <param name="series">The series ID of the document</param>
        /// <param name="onlyOpen">Only print documents with status 'Open'</param>
        /// <param name="fromDate">The document date from</param>
        /// <param name="toDate">The document date to</param>
        /// <param name="fromNumber">The document number from</param>
        /// <param name="toNumber">The document number to</param>
        /// <param name="numberOfCopies">Obatin the printer setting from the "Default Printing Layout" form (OPDL) and there for skip this parameter</param>
        public static void OpenSalesAndPurchasingEx(B1DocumentType type, int series, bool onlyOpen, bool onlyNotPrinted, DateTime fromDate,
                                    DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // -999 fills the unused production series, and printer settings are always taken from
            // the default printing layout, so numberOfCopies is not written unless the checkbox is
            // missing.
            OpenTemplateEx((int)type, series, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, true);
        }

        /// <summary>
        /// YOU MUST ENSURE THAT THE TYPE PARAMETER IS DEFINED.
        /// Opens the "Print Documents" (Marketing Documents) form and
        /// sets some fields defined in passed values by type and/ or series
        /// </summary>
        /// <param name="type">The type of the document</param>
        /// <param name="series">The series ID of the document</param>
        /// <param name="onlyNotPrinted">True to only include non printed documents</param>
        /// <param name="fromDate">The document date from</param>
        /// <param name="toDate">The document date to</param>
        /// <param name="fromNumber">The fromNumber</param>
        /// <param name="toNumber">The toNumber</param>
        /// <param name="numberOfCopies">The number of copies for printint</param>
        public static void OpenSalesAndPurchasingEx1(B1DocumentType type, int series, bool onlyOpen, bool onlyNotPrinted, DateTime fromDate,
                DateTime toDate, string fromNumber, string toNumber, string numberOfCopies, bool obtainPrinterSettingsFromDefaultPrintingLayout)
        {
            OpenTemplateEx((int)type, series, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, obtainPrinterSettingsFromDefaultPrintingLayout);
        }

        /// <summary>
        /// YOU MUST ENSURE THAT THE TYPE PARAMETER IS DEFINED.
        /// Opens the "Print Documents" (Marketing Documents) form and
        /// sets some fields defined in passed values by type and/ or series.
        /// </summary>
        /// <param name="type">The type of the document</param>
        /// <param name="series">The series ID of the document</param>
        /// <param name="onlyNotPrinted">Only print documents with status 'Not printed'</param>
        /// <param name="fromDate">The document date from</param>
        /// <param name="toDate">The document date to</param>
        /// <param name="fromNumber">The document number from</param>
        /// <param name="toNumber">The document number to</param>
        /// <param name="numberOfCopies">The number of copies of this documentprint</param>
        public static void OpenBankingEx(DocumentTypeBanking type, int series, bool onlyNotPrinted, DateTime fromDate,
            DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // The "Released" filter is always false for banking documents.
            OpenTemplateEx((int)type, series, -999, false, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
        }

        /// <summary>
        /// Opens the "Print Documents" (Marketing Documents) form for pick lists and
        /// sets some fields defined in passed values
        /// </summary>
        /// <param name="onlyOpen">True to only give status “Released”</param>
        /// <param name="onlyNotPrinted">True to give no user has printed status</param>
        /// <param name="fromDate">The document date from</param>
        /// <param name="toDate">The document date To </param>
        /// <param name="fromNumber">The docEntry from</param>
        /// <param name="toNumber">The docEntry from</param>
        /// <param name="numberOfCopies">The number of copies of this documentprint</param>
        public static void OpenPickListEx(bool onlyOpen, bool onlyNotPrinted, DateTime fromDate,
            DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // The pick list always uses the 8.81 and newer index, and -999 fills both series,
            // which are not applied to this type.
            OpenTemplateEx(DocumentTypePickList881AndNewer, -999, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
        }

        /// <summary>
        /// Opens the "Print Documents" (Marketing Documents) form for production orders and
        /// sets some fields defined in passed values by series
        /// </summary>
        /// <param name="series">The series ID of the document</param>
        /// <param name="onlyReleased">True to only give status “Released”</param> 
        /// <param name="fromDate">The document date from</param>
        /// <param name="toDate">The document date To </param>
        /// <param name="fromNumber">The docEntry from</param>
        /// <param name="toNumber">The docEntry from</param>
        /// <param name="numberOfCopies">The number of copies of this documentprint</param>
        public static void OpenProductionEx(int series, bool onlyReleased, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // The series goes into the production series argument, and the "Printed" filter is not
            // used.
            OpenTemplateEx(DocumentTypeProductionsOrder881AndNewer, -999, series, onlyReleased, false, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
        }
    }
}
