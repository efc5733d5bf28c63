// Stand-in for the client's UI API: the enumerations the add-on names.
namespace SAPbouiCOM
{
    /// <summary>
    /// Declares the client's UI API enumerations that the add-on uses, each with only the members
    /// it names. Some members carry explicit numbers so that casts to and from the client's event,
    /// language, menu and text style codes, and to and from the add-on's XML, line up.
    /// </summary>
    public enum BoAppEventTypes { aet_ShutDown, aet_CompanyChanged, aet_LanguageChanged, aet_ServerTerminition, aet_FontChanged }
    public enum BoAutoFormMode { afm_All = -1, afm_Ok = 1, afm_Add = 2, afm_Find = 4, afm_View = 8 }
    // The ids are those of the AutoManagedAttribute XML the add-on writes: 1 visible, 2 editable.
    public enum BoAutoManagedAttr { ama_Visible = 1, ama_Editable = 2 }
    public enum BoButtonTypes { bt_Caption, bt_Image }
    public enum BoCellClickType { ct_Regular, ct_Double }
    public enum BoColumnDisplayType { cdt_Default }
    public enum BoColumnSumType { bst_None, bst_Auto, bst_Manual }
    public enum BoComboDisplayType { cdt_Value, cdt_Description, cdt_both }
    public enum BoConditionOperation { co_NONE, co_EQUAL, co_NOT_EQUAL }
    // 0 ends a chain of conditions in the conditions XML.
    public enum BoConditionRelationship { cr_NONE, cr_AND, cr_OR }
    public enum BoCreatableObjectType { cot_MenuCreationParams, cot_FormCreationParams }
    public enum BoDataTableXmlSelect { dxs_All, dxs_MetaData, dxs_DataOnly }
    public enum BoDataType { dt_LONG_NUMBER, dt_SHORT_NUMBER, dt_QUANTITY, dt_PRICE, dt_RATE, dt_MEASURE, dt_SUM, dt_PERCENT, dt_LONG_TEXT, dt_SHORT_TEXT, dt_DATE }

    // The numbers are those of SBO.UI.B1EventTypes, which the add-on casts these to.
    public enum BoEventTypes
    {
        et_ALL_EVENTS = 0, et_ITEM_PRESSED = 1, et_KEY_DOWN = 2, et_COMBO_SELECT = 5, et_CLICK = 6, et_DOUBLE_CLICK = 7, et_MATRIX_LINK_PRESSED = 8, et_VALIDATE = 10,
        et_FORM_LOAD = 16, et_FORM_UNLOAD = 17, et_FORM_ACTIVATE = 18, et_FORM_CLOSE = 20, et_FORM_RESIZE = 21,
        et_RIGHT_CLICK = 28, et_MENU_CLICK = 32, et_FORM_DATA_ADD = 33, et_FORM_DATA_UPDATE = 34, et_FORM_DATA_DELETE = 35, et_FORM_DATA_LOAD = 36
    }

    public enum BoExpandType { et_ValueOnly, et_DescriptionOnly, et_ValueDescription }
    public enum BoFieldsType { ft_NotDefined, ft_AlphaNumeric, ft_Integer, ft_Text, ft_Date, ft_Float, ft_ShortNumber, ft_Quantity, ft_Price, ft_Rate, ft_Measure, ft_Sum, ft_Percent }
    public enum BoFontStyle { fs_Normal, fs_Plain }
    public enum BoFormBorderStyle { fbs_Sizable, fbs_Fixed, fbs_FixedNoTitle, fbs_Floating, bofbs_Floating }
    /// <summary>
    /// This stub numbers these members from 0 in the order listed. The client's enumeration instead
    /// gives them the numbers its form XML uses, for example 4 for a button, 16 for an edit box and
    /// 127 for a matrix.
    /// </summary>
    public enum BoFormItemTypes
    {
        it_BUTTON, it_STATIC, it_EDIT, it_EXTEDIT, it_FOLDER, it_RECTANGLE, it_COMBO_BOX, it_LINKED_BUTTON, it_PICTURE,
        it_CHECK_BOX, it_OPTION_BUTTON, it_MATRIX, it_GRID, it_PANE_COMBO_BOX, it_ACTIVE_X, it_BUTTON_COMBO, it_WEB_BROWSER
    }
    public enum BoFormMode { fm_FIND_MODE, fm_OK_MODE, fm_UPDATE_MODE, fm_ADD_MODE, fm_VIEW_MODE }
    public enum BoFormObjectEnum { fo_None, fo_Users }
    public enum BoFormStateEnum { fs_Minimized, fs_Maximized, fs_Restore, fs_Visible }
    public enum BoGridColumnType { gct_EditText, gct_ComboBox, gct_CheckBox, gct_Picture }
    // The languages (here and in BoSuppLangs) carry the data API's numbers, the codes OLNG.SysLang holds.
    public enum BoLanguages
    {
        ln_Hebrew = 1, ln_Spanish_Ar = 2, ln_English = 3, ln_Polish = 5, ln_English_Sg = 6, ln_Spanish_Pa = 7, ln_English_Gb = 8, ln_German = 9,
        ln_Serbian = 10, ln_Danish = 11, ln_Norwegian = 12, ln_Italian = 13, ln_Hungarian = 14, ln_Chinese = 15, ln_Dutch = 16, ln_Finnish = 17,
        ln_Greek = 18, ln_Portuguese = 19, ln_Swedish = 20, ln_English_Cy = 21, ln_French = 22, ln_Spanish = 23, ln_Russian = 24,
        ln_Spanish_La = 25, ln_Czech_Cz = 26, ln_Slovak_Sk = 27, ln_Korean_Kr = 28, ln_Portuguese_Br = 29, ln_Japanese_Jp = 30,
        ln_Turkish_Tr = 31, ln_TrdtnlChinese_Hk = 35
    }
    public enum BoLinkedObject { lf_None }
    public enum BoMatrixLayoutType { lt_Normal }
    public enum BoMatrixSelect { ms_None, ms_Auto, ms_Single }
    public enum BoMatrixXmlSelect { mxs_All }
    // The add-on's menu XML writes 1 for a plain entry and 2 for a popup.
    public enum BoMenuType { mt_STRING = 1, mt_POPUP = 2, mt_SEPERATOR = 3 }
    public enum BoMessageTime { bmt_Short, bmt_Medium, bmt_Long }
    public enum BoModeVisualBehavior { mvb_False, mvb_True }
    public enum BoModifiersEnum { mt_None }
    public enum BoOrderType { ot_SelectionOrder, ot_RowOrder }
    public enum BoPickerType { pt_None }
    public enum BoPrintEventTypes { pet_Print }
    public enum BoProgressBarEventTypes { pbet_ProgressBarCreated, pbet_ProgressBarStopped, pbet_ProgressBarReleased }
    public enum BoScrollBars { sb_None, sb_Vertical }
    public enum BoSearchKey { psk_ByValue, psk_ByDescription, psk_Index }
    public enum BoSeparateLineType { slt_Solid }
    public enum BoSeriesMode { sf_Add }
    public enum BoSkinStyle { ss_Default }
    public enum BoStatusBarMessageType { smt_None, smt_Warning, smt_Error, smt_Success }
    // Numbered as BoLanguages.
    public enum BoSuppLangs
    {
        ln_Hebrew = 1, ln_English = 3, ln_Polish = 5, ln_English_Gb = 8, ln_German = 9, ln_Danish = 11, ln_Norwegian = 12, ln_Italian = 13,
        ln_Hungarian = 14, ln_Chinese = 15, ln_Dutch = 16, ln_Finnish = 17, ln_Greek = 18, ln_Portuguese = 19, ln_Swedish = 20, ln_French = 22,
        ln_Spanish = 23, ln_Russian = 24, ln_Spanish_La = 25, ln_Czech_Cz = 26, ln_Slovak_Sk = 27, ln_Korean_Kr = 28, ln_Portuguese_Br = 29,
        ln_Japanese_Jp = 30, ln_Turkish_Tr = 31, ln_Arabic = 32, ln_Ukrainian = 33, ln_TrdtnlChinese_Hk = 35
    }
    // The flag values are those UI/FormItems/B1Item.cs maps to and from ints.
    public enum BoTextStyle
    {
        tsPlainText = 0, tsBold = 1, tsItalic = 2, tsUnderline = 4, tsPlainText_Bold = 8, tsPlainText_Italic = 16, tsPlainText_Underline = 32, tsBold_Italic = 64,
        ts_NORMAL = tsPlainText, ts_BOLD = tsBold, ts_UNDERLINE = tsUnderline
    }
    public enum BoWidgetEventTypes { wet_WidgetCreated, wet_WidgetContentSaved }
}
