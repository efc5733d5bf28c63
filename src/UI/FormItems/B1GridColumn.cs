/*
 * Thin wrapper over a COM GridColumn that forwards each property and call. It adds Color-typed
 * forms of the back and fore colors, plus shortcuts that set the title, width and editable flag
 * together. Only UniqueID is cached; every other read goes to the COM object.
 */
using SAPbouiCOM;
using System.Drawing;

namespace SBO.UI.FormItems
{
    public class B1GridColumn
    {
        private readonly GridColumn _innerColumn;
        /// <summary>
        /// Filled on the first read of UniqueID and never refreshed, so the id is taken as fixed
        /// for the wrapper's life.
        /// </summary>
        private string _cachedUniqueId;

        public B1GridColumn(GridColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }

        public GridColumn InnerGridColumn => _innerColumn;

        /// <summary>
        /// 0 - default
        /// </summary>
        public int FontSize
        {
            get => _innerColumn.FontSize; set => _innerColumn.FontSize = value;
        }

        public string UniqueID => _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID);

        public int Width
        {
            get => _innerColumn.Width; set => _innerColumn.Width = value;
        }
        /// <summary>
        /// System.Drawing.Color color value in OLE format
        /// </summary>
        public int BackColor
        {
            get => _innerColumn.BackColor; set => _innerColumn.BackColor = value;
        }
        /// <summary>
        /// System.Drawing.Color color value in OLE format
        /// </summary>
        public int ForeColor
        {
            get => _innerColumn.ForeColor; set => _innerColumn.ForeColor = value;
        }

        /// <summary>
        /// Converts through the OLE integer, so setting Color.Red stores 255 (red in the low byte).
        /// </summary>
        public Color BackColorEx
        {
            get => ColorTranslator.FromOle(_innerColumn.BackColor);
            set => _innerColumn.BackColor = ColorTranslator.ToOle(value);
        }

        public Color ForeColorEx
        {
            get => ColorTranslator.FromOle(_innerColumn.ForeColor);
            set => _innerColumn.ForeColor = ColorTranslator.ToOle(value);
        }

        public string Description
        {
            get => _innerColumn.Description; set => _innerColumn.Description = value;
        }

        public bool Visible
        {
            get => _innerColumn.Visible; set => _innerColumn.Visible = value;
        }

        public bool Editable
        {
            get => _innerColumn.Editable; set => _innerColumn.Editable = value;
        }

        public bool RightJustified
        {
            get => _innerColumn.RightJustified; set => _innerColumn.RightJustified = value;
        }

        public int TextStyle
        {
            get => _innerColumn.TextStyle; set => _innerColumn.TextStyle = value;
        }
        /// <summary>
        /// Passes the modifier mask on as a raw int.
        /// </summary>
        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        /// <summary>
        /// Casts the enum to int; with the defaults it sends a single click with no modifier keys.
        /// </summary>
        public void Click(int rowIndex, bool doubleClick = false, BoModifiersEnum modifiersMask = BoModifiersEnum.mt_None)
        {
            _innerColumn.Click(rowIndex, doubleClick, (int)modifiersMask);
        }

        /// <summary>
        /// Reads and writes go through TitleObject.Caption, the same object that TitleObject
        /// exposes.
        /// </summary>
        public string Title
        {
            get => _innerColumn.TitleObject.Caption; set => _innerColumn.TitleObject.Caption = value;
        }

        public ColumnTitle TitleObject => _innerColumn.TitleObject;

        public BoGridColumnType Type
        {
            get => _innerColumn.Type; set => _innerColumn.Type = value;
        }

        public bool AffectsFormMode
        {
            get => _innerColumn.AffectsFormMode; set => _innerColumn.AffectsFormMode = value;
        }

        /// <summary>
        /// Sets the width before the title; the three-argument overload sets editable first.
        /// </summary>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }
    }
}
