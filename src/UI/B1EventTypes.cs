/*
 * Numbers the event kinds an add-on can handle. The values have gaps, with 13 to 15, 23 to 26 and
 * 29 to 31 unused among others, so they cannot be walked as a range. No member is zero, so the
 * default value names no event.
 */
using SAPbouiCOM;

namespace SBO.UI
{
    public enum B1EventTypes
    {
        ItemPressed = 1,
        KeyDown = 2,
        GotFocus = 3,
        LostFocus = 4,
        ComboSelect = 5,
        Click = 6,
        DoubleClick = 7,
        ColumnLinkPressed = 8,
        ColumnCollapsePressed = 9,
        Validate = 10,
        MatrixLoad = 11,
        DataSourceLoad = 12,
        FormLoad = 16,
        FormClosed = 17,
        FormActivate = 18,
        FormDeactivate = 19,
        FormClosing = 20,
        FormResize = 21,
        FormKeyDown = 22,
        ChooseFromList = 27,
        RightClick = 28,
        FormDataAdd = 33,
        FormDataUpdate = 34,
        FormDataDelete = 35,
        FormDataLoad = 36,
        PickerClicked = 37,
        GridSort = 38,
        Drag = 39,
        UdoFormBuild = 49,
        UdoFormOpen = 50,
        FormatSearchCompleted = 59,
        PrintLayoutKey = 80,
        FormVisible = 97,
        /// <summary>
        /// MenuClick is 32, which falls between RightClick at 28 and FormDataAdd at 33, even though
        /// it is declared last.
        /// </summary>
        MenuClick = 32
    }
}
