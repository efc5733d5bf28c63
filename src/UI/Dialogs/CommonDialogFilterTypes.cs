/*
 * File type filters for a common dialog, numbered 0 to 8, so Xml is the default value.
 */
namespace SBO.UI.Dialogs
{
    public enum CommonDialogFilterTypes
    {
        Xml = 0,
        Txt = 1,
        Csv = 2,
        Word = 3,
        Pdf = 4,
        CrystalReport = 5,
        CrystalReportExportTypes = 6,
        SapSupportedImageTypes = 7,
        ZipFile = 8
    }
}
