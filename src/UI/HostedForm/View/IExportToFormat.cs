/*
 * Declares a single export action to Excel that takes no arguments and returns nothing.
 */
using SAPbouiCOM;
using System.Windows.Forms;

namespace SBO.UI.HostedForm.View
{
    public interface IExportToFormat
    {
        void ExportToExcel();
    }
}
