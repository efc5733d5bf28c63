// Stand-in for the client's UI API: the items of a form and what each kind of item holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    public class Items
    {
        private readonly List<Item> _items = new List<Item>();
        private readonly Form _form;

        internal Items(Form form) { _form = form; }

        public int Count => _items.Count;

        public Item Item(object index)
        {
            if (index is string uid)
                return _items.FirstOrDefault(i => i.UniqueID == uid) ?? throw new COMException("Item " + uid + " not found on form " + _form.UniqueID);
            int n = Convert.ToInt32(index);
            if (n < 0 || n >= _items.Count) throw new COMException("Item index " + n + " out of range");
            return _items[n];
        }

        public Item Add(string uid, BoFormItemTypes type)
        {
            if (Exists(uid)) throw new COMException("Item " + uid + " already exists on form " + _form.UniqueID);
            var item = new Item(_form, uid, type);
            _items.Add(item);
            return item;
        }

        internal bool Exists(string uid) => _items.Any(i => i.UniqueID == uid);
    }

    public class Item
    {
        private readonly Dictionary<string, BoModeVisualBehavior> _autoManaged = new Dictionary<string, BoModeVisualBehavior>();

        internal Item(Form form, string uid, BoFormItemTypes type)
        {
            Form = form;
            UniqueID = uid;
            Type = type;
            Specific = ItemSpecific.Create(this, null, 0);
        }

        internal Form Form { get; }
        public string UniqueID { get; }
        public BoFormItemTypes Type { get; }
        public object Specific { get; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 80;
        public int Height { get; set; } = 14;
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public int TabOrder { get => ((ItemSpecific)Specific).TabOrder; set => ((ItemSpecific)Specific).TabOrder = value; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Description { get; set; } = "";
        public bool DisplayDesc { get; set; }
        public string LinkTo { get; set; } = "";
        public bool RightJustified { get; set; }
        public int TextStyle { get; set; }
        public int FontSize { get; set; }
        public int ForeColor { get; set; }
        public int BackColor { get; set; } = -1;
        public bool AffectsFormMode { get; set; } = true;

        /// <summary>
        /// Only records the behaviour, keyed by attribute and modes, and nothing in this stub reads
        /// it back. In the client, auto-managed attributes make the item's enabled or visible state
        /// follow the form's mode.
        /// </summary>
        public void SetAutoManagedAttribute(BoAutoManagedAttr attribute, int modes, BoModeVisualBehavior behaviour) =>
            _autoManaged[attribute + ":" + modes] = behaviour;

        /// <summary>A click by the program is a click by the user: the client raises the same events.</summary>
        public void Click(BoCellClickType clickType = BoCellClickType.ct_Regular) => Driver.Press(Form, this);

        public void Update() { }

        public void Refresh() { }
    }

    /// <summary>
    /// What an item (or a matrix cell) holds. Its value is the bound data source's, else the item's own;
    /// for a cell it is the matrix row's.
    /// </summary>
    public class ItemSpecific
    {
        private string _value = "";
        internal readonly Column _column;
        internal readonly int _row;
        internal readonly ValidValues ValidValuesStore;

        internal ItemSpecific(Item item, Column column, int row)
        {
            Item = item;
            _column = column;
            _row = row;
            DataBind = new DataBind(item?.Form);
            ValidValuesStore = column != null ? column.ValidValues : new ValidValues();
        }

        internal static object Create(Item item, Column column, int row)
        {
            BoFormItemTypes type = column?.Type ?? item.Type;
            switch (type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT: return new EditText(item, column, row);
                case BoFormItemTypes.it_STATIC: return new StaticText(item, column, row);
                case BoFormItemTypes.it_BUTTON: return new Button(item, column, row);
                case BoFormItemTypes.it_BUTTON_COMBO: return new ButtonCombo(item, column, row);
                case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(item, column, row);
                case BoFormItemTypes.it_PANE_COMBO_BOX: return new PaneComboBox(item, column, row);
                case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(item, column, row);
                case BoFormItemTypes.it_OPTION_BUTTON: return new OptionBtn(item, column, row);
                case BoFormItemTypes.it_FOLDER: return new Folder(item, column, row);
                case BoFormItemTypes.it_LINKED_BUTTON: return new LinkedButton(item, column, row);
                case BoFormItemTypes.it_PICTURE: return new PictureBox(item, column, row);
                case BoFormItemTypes.it_ACTIVE_X: return new ActiveX(item, column, row);
                case BoFormItemTypes.it_WEB_BROWSER: return new WebBrowser(item, column, row);
                case BoFormItemTypes.it_MATRIX: return new Matrix(item);
                case BoFormItemTypes.it_GRID: return new Grid(item);
            }
            return new ItemSpecific(item, column, row);
        }

        public Item Item { get; }
        public DataBind DataBind { get; }
        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public int TabOrder { get; set; }
        public bool Active { get; set; }
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";

        internal string Raw
        {
            get
            {
                if (_column != null) return _column.GetCell(_row);
                return DataBind.DataBound ? DataBind.Read() : _value;
            }
            set
            {
                value = value ?? "";
                if (_column != null) _column.SetCell(_row, value);
                else if (DataBind.DataBound) DataBind.Write(value);
                else _value = value;
            }
        }
    }

    public class EditText : ItemSpecific
    {
        internal EditText(Item item, Column column, int row) : base(item, column, row) { }
        public string Value { get => Raw; set => Raw = value; }
        public string String { get => Raw; set => Raw = value; }
        public bool IsPassword { get; set; }
        public bool SuppressZeros { get; set; }
        public BoScrollBars ScrollBars { get; set; }
        public BoPickerType PickerType { get; set; }
        /// <summary>
        /// Does nothing in this stub. In the client it opens the item's picker as if its button had
        /// been pressed.
        /// </summary>
        public void ClickPicker() { }
    }

    public class StaticText : ItemSpecific
    {
        internal StaticText(Item item, Column column, int row) : base(item, column, row) { }
    }

    public class Button : ItemSpecific
    {
        internal Button(Item item, Column column, int row) : base(item, column, row) { }
        public string Image { get; set; } = "";
        public BoButtonTypes Type { get; set; }
    }

    public class ComboBase : ItemSpecific
    {
        internal ComboBase(Item item, Column column, int row) : base(item, column, row) { }
        public ValidValues ValidValues => ValidValuesStore;
        public BoExpandType ExpandType { get; set; }
        public string Value { get => Raw; set => Raw = value; }
        public ValidValue Selected => ValidValues.Find(Raw);
        /// <summary>A value chosen by the program is chosen as by the user: the client raises the same events.</summary>
        public void Select(object index, BoSearchKey searchKey = BoSearchKey.psk_Index) => Driver.SelectCombo(this, ValidValues.Lookup(index, searchKey));
        public void SelectExclusive(object index, BoSearchKey searchKey = BoSearchKey.psk_Index) => Select(index, searchKey);
    }

    public class ComboBox : ComboBase
    {
        internal ComboBox(Item item, Column column, int row) : base(item, column, row) { }
    }

    public class PaneComboBox : ComboBase
    {
        internal PaneComboBox(Item item, Column column, int row) : base(item, column, row) { }
    }

    public class ButtonCombo : ComboBase
    {
        internal ButtonCombo(Item item, Column column, int row) : base(item, column, row) { }
    }

    public class CheckBox : ItemSpecific
    {
        internal CheckBox(Item item, Column column, int row) : base(item, column, row) { }
        public bool Checked { get => Raw == ValOn; set => Raw = value ? ValOn : ValOff; }
    }

    public class OptionBtn : ItemSpecific
    {
        internal readonly List<string> Group = new List<string>();
        internal OptionBtn(Item item, Column column, int row) : base(item, column, row) { }

        public bool Selected
        {
            get => DataBind.DataBound ? Raw == ValOn : _selected;
            set
            {
                if (value)
                    foreach (OptionBtn other in Folder.Members(Item, Group).OfType<OptionBtn>().Where(o => o != this))
                        other.Selected = false;
                _selected = value;
                if (DataBind.DataBound && value) Raw = ValOn;
            }
        }

        private bool _selected;
        public void GroupWith(string itemUid) => Folder.Join(Item, Group, itemUid);
    }

    public class Folder : ItemSpecific
    {
        internal readonly List<string> Group = new List<string>();
        internal Folder(Item item, Column column, int row) : base(item, column, row) { }
        public bool Selected { get; internal set; }
        public void GroupWith(string itemUid) => Folder.Join(Item, Group, itemUid);

        public void Select()
        {
            foreach (Folder other in Members(Item, Group).OfType<Folder>()) other.Selected = false;
            Selected = true;
        }

        /// <summary>Items grouped with each other share one list of member UIDs.</summary>
        internal static void Join(Item item, List<string> group, string otherUid)
        {
            object other = item.Form.Items.Item(otherUid).Specific;
            List<string> otherGroup = (other as Folder)?.Group ?? (other as OptionBtn)?.Group;
            foreach (string uid in new[] { item.UniqueID, otherUid }.Concat(group).Concat(otherGroup ?? new List<string>()).Distinct().ToList())
            {
                if (!group.Contains(uid)) group.Add(uid);
                if (otherGroup != null && !otherGroup.Contains(uid)) otherGroup.Add(uid);
            }
        }

        internal static IEnumerable<object> Members(Item item, List<string> group) =>
            group.Where(item.Form.Items.Exists).Select(uid => item.Form.Items.Item(uid).Specific);

        internal static void GroupAll(Form form, List<string> uids)
        {
            for (int i = 1; i < uids.Count; i++)
            {
                object specific = form.Items.Item(uids[i]).Specific;
                if (specific is Folder folder) folder.GroupWith(uids[i - 1]);
                else if (specific is OptionBtn option) option.GroupWith(uids[i - 1]);
            }
        }
    }

    public class LinkedButton : ItemSpecific
    {
        internal LinkedButton(Item item, Column column, int row) : base(item, column, row) { }
        public BoLinkedObject LinkedObject { get; set; }
        public string LinkedObjectType { get; set; } = "";
        public string LinkedFormXmlPath { get; set; } = "";
    }

    public class PictureBox : ItemSpecific
    {
        internal PictureBox(Item item, Column column, int row) : base(item, column, row) { }
        public string Picture { get => Raw; set => Raw = value; }
    }

    public class ActiveX : ItemSpecific
    {
        internal ActiveX(Item item, Column column, int row) : base(item, column, row) { }
        public string ClassID { get; set; } = "";
        public object Object { get; internal set; }
    }

    public class WebBrowser : ItemSpecific
    {
        internal WebBrowser(Item item, Column column, int row) : base(item, column, row) { }
        public string Url { get; set; } = "";
    }

    public class ValidValue
    {
        internal ValidValue(string value, string description) { Value = value; Description = description; }
        public string Value { get; }
        public string Description { get; }
    }

    public class ValidValues : IEnumerable
    {
        private readonly List<ValidValue> _values = new List<ValidValue>();

        public int Count => _values.Count;

        public ValidValue Add(string value, string description)
        {
            if (Find(value) != null) throw new COMException("Valid value " + value + " already exists");
            var validValue = new ValidValue(value ?? "", description ?? "");
            _values.Add(validValue);
            return validValue;
        }

        public ValidValue Item(object index) => index is string value ? Lookup(value, BoSearchKey.psk_ByValue) : Lookup(index, BoSearchKey.psk_Index);

        public void Remove(object index, BoSearchKey searchKey = BoSearchKey.psk_Index) => _values.Remove(Lookup(index, searchKey));

        /// <summary>Loads the document series of an object type from the company database.</summary>
        public void LoadSeries(string objectType, BoSeriesMode mode)
        {
            // The mode argument is ignored, so every series of the object type is loaded. The
            // client uses the mode to choose which series to offer.
            foreach (object[] row in Db.Query("SELECT Series, SeriesName FROM NNM1 WHERE ObjectCode = @p0", objectType))
                if (Find(Convert.ToString(row[0])) == null) Add(Convert.ToString(row[0]), Convert.ToString(row[1]));
        }

        public IEnumerator GetEnumerator() => _values.GetEnumerator();

        internal ValidValue Find(string value) => _values.FirstOrDefault(v => v.Value == value);

        internal ValidValue Lookup(object index, BoSearchKey searchKey)
        {
            ValidValue found;
            switch (searchKey)
            {
                case BoSearchKey.psk_ByValue: found = Find(Convert.ToString(index)); break;
                case BoSearchKey.psk_ByDescription: found = _values.FirstOrDefault(v => v.Description == Convert.ToString(index)); break;
                default:
                    int i = Convert.ToInt32(index);
                    found = i >= 0 && i < _values.Count ? _values[i] : null;
                    break;
            }
            return found ?? throw new COMException("Valid value " + index + " not found");
        }
    }

    /// <summary>Ties an item or column to a user data source (by UID) or a DB data source (table and field).</summary>
    public class DataBind
    {
        private readonly Form _form;

        internal DataBind(Form form) { _form = form; }

        public bool DataBound { get; private set; }
        public string TableName { get; private set; } = "";
        public string Alias { get; private set; } = "";

        public void SetBound(bool bound, string tableName = "", string alias = "")
        {
            if (bound && string.IsNullOrEmpty(tableName) && !_form.DataSources.UserDataSources.Exists(alias))
                throw new COMException("User data source " + alias + " not found");
            if (bound && !string.IsNullOrEmpty(tableName)) _form.DataSources.DBDataSources.Item(tableName);
            DataBound = bound;
            TableName = tableName ?? "";
            Alias = alias ?? "";
        }

        internal string Read(int? row = null)
        {
            if (string.IsNullOrEmpty(TableName)) return _form.DataSources.UserDataSources.Item(Alias).ValueEx;
            DBDataSource ds = _form.DataSources.DBDataSources.Item(TableName);
            return ds.GetValue(Alias, row ?? ds.Offset);
        }

        internal void Write(string value, int? row = null)
        {
            if (string.IsNullOrEmpty(TableName)) _form.DataSources.UserDataSources.Item(Alias).ValueEx = value;
            else
            {
                DBDataSource ds = _form.DataSources.DBDataSources.Item(TableName);
                ds.SetValue(Alias, row ?? ds.Offset, value);
            }
        }
    }

    public class ColumnTitle
    {
        public string Caption { get; set; } = "";
        public bool Sortable { get; set; }
    }

    public class ColumnSetting
    {
        public BoColumnDisplayType DisplayType { get; set; }
        public BoColumnSumType SumType { get; set; }
        public string SumValue { get; set; } = "";
    }

    public class CellPosition
    {
        public int rowIndex { get; internal set; } = -1;
        public int ColumnIndex { get; internal set; } = -1;
    }

    /// <summary>Colours, fonts and editability of single cells and rows of a matrix or grid.</summary>
    public class CommonSetting
    {
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        private T Get<T>(string what, int row, int column, T fallback) =>
            _settings.TryGetValue(what + ":" + row + ":" + column, out object v) || _settings.TryGetValue(what + ":" + row + ":*", out v) ? (T)v : fallback;

        public bool EnableArrowKey { get; set; }
        public int FixedColumnsCount { get; set; }
        public int GetCellBackColor(int row, int column) => Get(nameof(GetCellBackColor), row, column, -1);
        public bool GetCellEditable(int row, int column) => Get(nameof(GetCellEditable), row, column, true);
        public int GetCellFontColor(int row, int column) => Get(nameof(GetCellFontColor), row, column, 0);
        public int GetCellFontSize(int row, int column) => Get(nameof(GetCellFontSize), row, column, 0);
        public BoFontStyle GetCellFontStyle(int row, int column) => Get(nameof(GetCellFontStyle), row, column, BoFontStyle.fs_Plain);
        public void SetCellBackColor(int row, int column, int color) => _settings[nameof(GetCellBackColor) + ":" + row + ":" + column] = color;
        public void SetCellEditable(int row, int column, bool editable) => _settings[nameof(GetCellEditable) + ":" + row + ":" + column] = editable;
        public void SetCellFontColor(int row, int column, int color) => _settings[nameof(GetCellFontColor) + ":" + row + ":" + column] = color;
        public void SetCellFontSize(int row, int column, int size) => _settings[nameof(GetCellFontSize) + ":" + row + ":" + column] = size;
        public void SetCellFontStyle(int row, int column, BoFontStyle style) => _settings[nameof(GetCellFontStyle) + ":" + row + ":" + column] = style;
        public void SetRowBackColor(int row, int color) => _settings[nameof(GetCellBackColor) + ":" + row + ":*"] = color;
        public void SetRowEditable(int row, bool editable) => _settings[nameof(GetCellEditable) + ":" + row + ":*"] = editable;
        public void SetRowFontColor(int row, int color) => _settings[nameof(GetCellFontColor) + ":" + row + ":*"] = color;
        public void SetRowFontSize(int row, int size) => _settings[nameof(GetCellFontSize) + ":" + row + ":*"] = size;
        public void SetRowFontStyle(int row, BoFontStyle style) => _settings[nameof(GetCellFontStyle) + ":" + row + ":*"] = style;
        public void MergeCell(int row, int column, bool merge) => _settings["merge:" + row + ":" + column] = merge;
        /// <summary>
        /// The line type argument is ignored and only the on or off flag is stored. The client
        /// draws the separator line of the requested type.
        /// </summary>
        public void SeparateLine(int row, int column, BoSeparateLineType type, bool separate) => _settings["line:" + row + ":" + column] = separate;
    }

    /// <summary>Selected rows (1-based for a matrix, 0-based for a grid), in the order they were selected.</summary>
    public class SelectedRows
    {
        internal readonly List<int> Rows = new List<int>();

        public int Count => Rows.Count;
        public void Add(int row) { if (!Rows.Contains(row)) Rows.Add(row); }
        public void AddRange(int first, int count) { for (int i = first; i < first + count; i++) Add(i); }
        public void Clear() => Rows.Clear();
        public void Remove(int row) => Rows.Remove(row);
        public int Item(int index, BoOrderType order) => (order == BoOrderType.ot_RowOrder ? Rows.OrderBy(r => r).ToList() : Rows)[index];
    }

    #region Matrix
    public interface IMatrix
    {
        Columns Columns { get; }
        int RowCount { get; }
    }

    public class Matrix : ItemSpecific, IMatrix
    {
        internal readonly SelectedRows Selection = new SelectedRows();
        private CellPosition _focus = new CellPosition();

        internal Matrix(Item item) : base(item, null, 0) { Columns = new Columns(this); }

        public Columns Columns { get; }
        public CommonSetting CommonSetting { get; } = new CommonSetting();
        public int RowCount { get; private set; }
        public int VisualRowCount => RowCount;
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_Auto;
        public BoMatrixLayoutType Layout { get; set; }

        public void AddRow(int count = 1, int position = -1)
        {
            int at = position < 0 || position > RowCount ? RowCount : position;
            foreach (Column c in Columns.All) c.Values.InsertRange(at, Enumerable.Repeat("", count));
            RowCount += count;
        }

        public void DeleteRow(int row)
        {
            foreach (Column c in Columns.All) c.Values.RemoveAt(row - 1);
            RowCount--;
            Selection.Remove(row);
        }

        public void Clear()
        {
            foreach (Column c in Columns.All) c.Values.Clear();
            RowCount = 0;
            Selection.Clear();
        }

        public void ClearRowData(int row)
        {
            foreach (Column c in Columns.All) c.Values[row - 1] = "";
        }

        /// <summary>Fills the rows from the data sources the columns are bound to.</summary>
        public void LoadFromDataSource() => LoadFromDataSourceEx(true);

        /// <summary>
        /// keepSelection is ignored. Clear below always empties the selection, so a true argument
        /// does not keep selected rows as the client does.
        /// </summary>
        public void LoadFromDataSourceEx(bool keepSelection)
        {
            List<Column> bound = Columns.All.Where(c => c.DataBind.DataBound).ToList();
            DBDataSource ds = bound.Where(c => c.DataBind.TableName != "").Select(c => Item.Form.DataSources.DBDataSources.Item(c.DataBind.TableName)).FirstOrDefault();
            Clear();
            AddRow(ds?.Size ?? 0);
            for (int r = 0; r < RowCount; r++)
                foreach (Column c in bound) c.Values[r] = c.DataBind.Read(r);
        }

        /// <summary>Writes the rows back to the DB data sources the columns are bound to.</summary>
        public void FlushToDataSource()
        {
            foreach (IGrouping<string, Column> table in Columns.All.Where(c => c.DataBind.DataBound && c.DataBind.TableName != "").GroupBy(c => c.DataBind.TableName))
            {
                DBDataSource ds = Item.Form.DataSources.DBDataSources.Item(table.Key);
                while (ds.Size < RowCount) ds.InsertRecord(ds.Size);
                while (ds.Size > RowCount) ds.RemoveRecord(ds.Size - 1);
                for (int r = 0; r < RowCount; r++)
                    foreach (Column c in table) ds.SetValue(c.DataBind.Alias, r, c.Values[r]);
            }
        }

        public void GetLineData(int row)
        {
            foreach (Column c in Columns.All.Where(c => c.DataBind.DataBound)) c.DataBind.Write(c.Values[row - 1]);
        }

        public void SetLineData(int row)
        {
            foreach (Column c in Columns.All.Where(c => c.DataBind.DataBound)) c.Values[row - 1] = c.DataBind.Read();
        }

        public void SelectRow(int row, bool select, bool multiSelect)
        {
            if (!select) { Selection.Remove(row); return; }
            if (!multiSelect || SelectionMode == BoMatrixSelect.ms_Single) Selection.Clear();
            Selection.Add(row);
        }

        public bool IsRowSelected(int row) => Selection.Rows.Contains(row);
        public void ClearSelections() => Selection.Clear();

        public int GetNextSelectedRow(int after = 0, BoOrderType order = BoOrderType.ot_SelectionOrder)
        {
            List<int> rows = order == BoOrderType.ot_RowOrder ? Selection.Rows.OrderBy(r => r).ToList() : Selection.Rows;
            if (after <= 0) return rows.Count > 0 ? rows[0] : -1;
            int i = rows.IndexOf(after);
            return i >= 0 && i + 1 < rows.Count ? rows[i + 1] : -1;
        }

        public CellPosition GetCellFocus() => _focus;
        public void SetCellFocus(int row, int column) => _focus = new CellPosition { rowIndex = row, ColumnIndex = column };
        public object GetCellSpecific(object column, int row) => Columns.Item(column).Cells.Item(row).Specific;
        public void SetCellWithoutValidation(int row, string columnUid, string value) => Columns.Item(columnUid).SetCell(row, value);
        /// <summary>
        /// Empty in this stub, so column widths stay as set. The client widens or narrows the
        /// columns to fit their contents.
        /// </summary>
        public void AutoResizeColumns() { }

        /// <summary>
        /// The select argument is ignored, so every row and column is always written. The client
        /// limits the output to what the argument asks for, such as only the visible rows.
        /// </summary>
        public string SerializeAsXML(BoMatrixXmlSelect select)
        {
            var x = new System.Xml.Linq.XElement("Matrix", new System.Xml.Linq.XElement("UniqueID", Item.UniqueID),
                new System.Xml.Linq.XElement("ColumnsInfo", Columns.All.Select(c => new System.Xml.Linq.XElement("ColumnInfo",
                    new System.Xml.Linq.XElement("UniqueID", c.UniqueID), new System.Xml.Linq.XElement("Title", c.TitleObject.Caption)))),
                new System.Xml.Linq.XElement("Rows", Enumerable.Range(0, RowCount).Select(r => new System.Xml.Linq.XElement("Row",
                    new System.Xml.Linq.XElement("Columns", Columns.All.Select(c => new System.Xml.Linq.XElement("Column",
                        new System.Xml.Linq.XElement("ID", c.UniqueID), new System.Xml.Linq.XElement("Value", c.Values[r]))))))));
            return x.ToString();
        }

        public string GetSchema() => SerializeAsXML(BoMatrixXmlSelect.mxs_All);
    }

    public class Columns
    {
        private readonly List<Column> _columns = new List<Column>();
        private readonly Matrix _matrix;

        internal Columns(Matrix matrix) { _matrix = matrix; }

        internal IEnumerable<Column> All => _columns;
        public int Count => _columns.Count;

        public Column Add(string uid, BoFormItemTypes type)
        {
            if (_columns.Any(c => c.UniqueID == uid)) throw new COMException("Column " + uid + " already exists");
            var column = new Column(_matrix, uid, type);
            column.Values.AddRange(Enumerable.Repeat("", _matrix.RowCount));
            _columns.Add(column);
            return column;
        }

        public Column Item(object index)
        {
            if (index is string uid) return _columns.FirstOrDefault(c => c.UniqueID == uid) ?? throw new COMException("Column " + uid + " not found");
            int i = Convert.ToInt32(index);
            if (i < 0 || i >= _columns.Count) throw new COMException("Column index " + i + " out of range");
            return _columns[i];
        }

        public void Remove(object index) => _columns.Remove(Item(index));
    }

    public class Column
    {
        internal readonly List<string> Values = new List<string>();
        private readonly Matrix _matrix;

        internal Column(Matrix matrix, string uid, BoFormItemTypes type)
        {
            _matrix = matrix;
            UniqueID = uid;
            Type = type;
            DataBind = new DataBind(matrix.Item.Form);
            Cells = new Cells(this);
            ExtendedObject = new LinkedButton(matrix.Item, this, 0);
        }

        internal Item Item => _matrix.Item;
        internal string GetCell(int row) => row >= 1 && row <= Values.Count ? Values[row - 1] : throw new COMException("Row " + row + " out of range");
        internal void SetCell(int row, string value)
        {
            if (row < 1 || row > Values.Count) throw new COMException("Row " + row + " out of range");
            Values[row - 1] = value;
        }

        public string UniqueID { get; }
        public BoFormItemTypes Type { get; }
        public DataBind DataBind { get; }
        public Cells Cells { get; }
        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public ColumnSetting ColumnSetting { get; } = new ColumnSetting();
        public ValidValues ValidValues { get; } = new ValidValues();
        public object ExtendedObject { get; }
        public string Description { get; set; } = "";
        public bool DisplayDesc { get; set; }
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 60;
        public bool RightJustified { get; set; }
        public bool AffectsFormMode { get; set; } = true;
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public BoExpandType ExpandType { get; set; }
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; }
        public int FontSize { get; set; }
        public int TextStyle { get; set; }
        public bool Selected { get; internal set; }
    }

    public class Cells
    {
        private readonly Column _column;
        internal Cells(Column column) { _column = column; }
        public Cell Item(object row) => new Cell(_column, Convert.ToInt32(row));
    }

    public class Cell
    {
        private readonly Column _column;
        private readonly int _row;

        internal Cell(Column column, int row)
        {
            _column = column;
            _row = row;
            _column.GetCell(row);
        }

        public object Specific => ItemSpecific.Create(_column.Item, _column, _row);

        /// <summary>
        /// The click type is ignored, so a double click is passed on as a plain click. The client
        /// raises double-click events for it.
        /// </summary>
        public void Click(BoCellClickType clickType = BoCellClickType.ct_Regular) => Driver.ClickCell(_column.Item, _column.UniqueID, _row);
    }
    #endregion

    #region Grid
    public class Grid : ItemSpecific
    {
        private readonly Dictionary<string, GridColumn> _columns = new Dictionary<string, GridColumn>();
        private CellPosition _focus = new CellPosition();
        private DataTable _dataTable;

        internal Grid(Item item) : base(item, null, 0)
        {
            Columns = new GridColumns(this);
            Rows = new GridRows(this);
        }

        public DataTable DataTable
        {
            get => _dataTable;
            set { _dataTable = value; Rows.SelectedRows.Clear(); }
        }

        public GridColumns Columns { get; }
        public GridRows Rows { get; }
        public RowHeaders RowHeaders { get; } = new RowHeaders();
        public CommonSetting CommonSetting { get; } = new CommonSetting();
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_None;
        public int CollapseLevel { get; set; }

        internal GridColumn Column(string uid)
        {
            if (!_columns.TryGetValue(uid, out GridColumn column)) _columns[uid] = column = new GridColumn(this, uid);
            return column;
        }

        /// <summary>
        /// Empty in this stub, so column widths stay as set. The client fits the grid's columns to
        /// their contents.
        /// </summary>
        public void AutoResizeColumns() { }
        public CellPosition GetCellFocus() => _focus;
        public void SetCellFocus(int row, int column) => _focus = new CellPosition { rowIndex = row, ColumnIndex = column };
        /// <summary>
        /// Always returns the row unchanged. In the client, a grid row can differ from its data
        /// table row, for example when the grid is grouped or sorted, and this call maps between
        /// the two.
        /// </summary>
        public int GetDataTableRowIndex(int row) => row;
    }

    public class GridColumns
    {
        private readonly Grid _grid;
        internal GridColumns(Grid grid) { _grid = grid; }

        public int Count => _grid.DataTable?.Columns.Count ?? 0;

        public GridColumn Item(object index)
        {
            // Every grid has its row header column besides the data table's columns.
            if ("RowsHeader".Equals(index)) return _grid.Column("RowsHeader");
            if (_grid.DataTable == null) throw new COMException("The grid has no data table");
            return _grid.Column(_grid.DataTable.Columns.Item(index).Name);
        }
    }

    public class GridRows
    {
        private readonly Grid _grid;
        internal GridRows(Grid grid) { _grid = grid; }

        public int Count => _grid.DataTable?.Rows.Count ?? 0;
        public SelectedRows SelectedRows { get; } = new SelectedRows();
        public bool IsSelected(int row) => SelectedRows.Rows.Contains(row);
        // The stand-in's grids are never grouped: every row is a leaf and there is nothing to collapse.
        public bool IsLeaf(int row) => true;
        public void CollapseAll() { }
    }

    public class RowHeaders
    {
        private readonly Dictionary<int, string> _texts = new Dictionary<int, string>();
        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public int Width { get; set; } = 20;
        public void SetText(int row, string text) => _texts[row] = text;
    }

    public interface GridColumnKind
    {
        string UniqueID { get; }
        BoGridColumnType Type { get; set; }
        ColumnTitle TitleObject { get; }
        ColumnSetting ColumnSetting { get; }
        bool Editable { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
        string Description { get; set; }
        bool RightJustified { get; set; }
        bool AffectsFormMode { get; set; }
        int BackColor { get; set; }
        int ForeColor { get; set; }
        int FontSize { get; set; }
        int TextStyle { get; set; }
        void Click(int row, bool doubleClick = false, int modifiers = 0);
    }

    public interface IEditTextColumn : GridColumnKind
    {
        string ChooseFromListUID { get; set; }
        string ChooseFromListAlias { get; set; }
        string LinkedObjectType { get; set; }
        BoPickerType PickerType { get; set; }
        void ClickPicker(int row);
        void PressLink(int row);
        string GetText(int row);
        void SetText(int row, string text);
    }

    public interface EditTextColumn : IEditTextColumn { }

    public interface ComboBoxColumn : GridColumnKind
    {
        ValidValues ValidValues { get; }
        BoComboDisplayType DisplayType { get; set; }
        BoExpandType ExpandType { get; set; }
        ValidValue GetSelectedValue(int row);
        void SetSelectedValue(int row, ValidValue validValue);
    }

    public interface CheckBoxColumn : GridColumnKind
    {
        void Check(int row, bool check);
        bool IsChecked(int row);
    }

    public interface PictureColumn : GridColumnKind { }

    /// <summary>A column of a grid's data table; it is whichever kind its Type says.</summary>
    public class GridColumn : EditTextColumn, ComboBoxColumn, CheckBoxColumn, PictureColumn
    {
        private readonly Grid _grid;

        internal GridColumn(Grid grid, string uid)
        {
            _grid = grid;
            UniqueID = uid;
            TitleObject.Caption = uid;
        }

        private string Cell(int row) => Convert.ToString(_grid.DataTable.GetValue(UniqueID, row), System.Globalization.CultureInfo.InvariantCulture);

        public string UniqueID { get; }
        public BoGridColumnType Type { get; set; }
        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public ColumnSetting ColumnSetting { get; } = new ColumnSetting();
        public ValidValues ValidValues { get; } = new ValidValues();
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 60;
        public string Description { get; set; } = "";
        public bool RightJustified { get; set; }
        public bool AffectsFormMode { get; set; } = true;
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; }
        public int FontSize { get; set; }
        public int TextStyle { get; set; }
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public string LinkedObjectType { get; set; } = "";
        public BoPickerType PickerType { get; set; }
        public BoComboDisplayType DisplayType { get; set; }
        public BoExpandType ExpandType { get; set; }

        /// <summary>
        /// doubleClick and modifiers are ignored, so every call is passed on as the same single
        /// click. The client raises distinct double-click events.
        /// </summary>
        public void Click(int row, bool doubleClick = false, int modifiers = 0) => Driver.ClickCell(_grid.Item, UniqueID, row);
        /// <summary>
        /// Does nothing in this stub. In the client it opens the cell's picker.
        /// </summary>
        public void ClickPicker(int row) { }
        public void PressLink(int row) => Driver.ClickCell(_grid.Item, UniqueID, row);
        public string GetText(int row) => Cell(row);
        public void SetText(int row, string text) => _grid.DataTable.SetValue(UniqueID, row, text);
        public ValidValue GetSelectedValue(int row) => ValidValues.Find(Cell(row)) ?? new ValidValue(Cell(row), "");
        public void SetSelectedValue(int row, ValidValue validValue) => _grid.DataTable.SetValue(UniqueID, row, validValue.Value);
        public void Check(int row, bool check) => _grid.DataTable.SetValue(UniqueID, row, check ? "Y" : "N");
        public bool IsChecked(int row) => Cell(row) == "Y";
    }
    #endregion
}
