// Stand-in for the client's UI API: the client's user, typing actions on standard input, and what the client shows on standard output.
using System;
using System.Linq;
using System.Threading;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SBO.Tests")]

namespace SAPbouiCOM
{
    /// <summary>
    /// Reads one action a line from standard input and raises, on the add-on's UI thread (the thread that
    /// got the application and later runs the message loop), the events the client would raise:
    /// menu &lt;MenuUID&gt;, press &lt;FormUID&gt; &lt;ItemUID&gt;, set &lt;FormUID&gt; &lt;ItemUID&gt; &lt;value&gt;,
    /// select &lt;FormUID&gt; &lt;ItemUID&gt; &lt;value&gt;, cell &lt;FormUID&gt; &lt;ItemUID&gt; &lt;ColUID&gt; &lt;row&gt; &lt;value&gt;,
    /// click &lt;FormUID&gt; &lt;ItemUID&gt; &lt;ColUID&gt; &lt;row&gt;, link &lt;FormUID&gt; &lt;ItemUID&gt; &lt;ColUID&gt; &lt;row&gt;,
    /// close &lt;FormUID&gt;, form &lt;FormUID&gt;, forms, quit. A grid counts its rows from 0, a matrix from 1.
    /// While a message box waits, the next line is its answer: the number of a button.
    /// </summary>
    internal static class Driver
    {
        private static readonly object OutputLock = new object();
        // One release a line that may be read: the next action's, or a waiting message box's answer.
        private static readonly SemaphoreSlim MayRead = new SemaphoreSlim(0);
        private static System.Windows.Forms.Control _uiThread;
        private static Thread _reader;
        private static volatile bool _endOfInput;
        private static BoxAnswer _box;

        private class BoxAnswer
        {
            internal readonly ManualResetEvent Answered = new ManualResetEvent(false);
            internal string Line;
        }

        private static Application App => Application.Current;

        internal static void Show(string text)
        {
            lock (OutputLock) Console.Out.WriteLine(text);
            Console.Out.Flush();
        }

        internal static void Start()
        {
            if (_reader != null) return;
            try
            {
                _uiThread = new System.Windows.Forms.Control();
                _uiThread.CreateControl();
                IntPtr unused = _uiThread.Handle;
            }
            catch (Exception ex)
            {
                Show("(no message loop for user actions: " + ex.Message + ")");
                _uiThread = null;
            }
            _reader = new Thread(ReadLoop) { IsBackground = true, Name = "client user" };
            _reader.Start();
        }

        private static void Post(Action action)
        {
            if (_uiThread != null) _uiThread.BeginInvoke(action);
            else action();
        }

        private static void ReadLoop()
        {
            // The first line is read once the message loop runs (or a message box waits before that).
            Post(() => MayRead.Release());
            while (true)
            {
                MayRead.Wait();
                string line = Console.In.ReadLine();
                BoxAnswer box = Interlocked.Exchange(ref _box, null);
                if (line == null)
                {
                    _endOfInput = true;
                    box?.Answered.Set();
                    return;
                }
                if (box != null)
                {
                    box.Line = line;
                    box.Answered.Set();
                    continue;
                }
                Post(() =>
                {
                    try { Execute(line.Trim()); }
                    catch (Exception ex) { Show("error: " + ex.Message); }
                    finally { MayRead.Release(); }
                });
            }
        }

        internal static int AskMessageBox(string text, int defaultButton, string button1, string button2, string button3)
        {
            string[] buttons = { button1, button2, button3 };
            Show("message box: " + text + " " + string.Join(" ", buttons.Select((b, i) => string.IsNullOrEmpty(b) ? null : "[" + (i + 1) + ": " + b + "]").Where(b => b != null)));
            // The client waits until the user clicks a button. Here a missing, unparsable or
            // out-of-range answer, a blank button or the end of input gives the default button, or
            // the first when defaultButton is 0 or less.
            int answer = defaultButton > 0 ? defaultButton : 1;
            if (Thread.CurrentThread == _reader)
            {
                // Without a message loop the actions run on the reading thread, which reads the answer itself.
                string line = Console.In.ReadLine();
                if (int.TryParse(line?.Trim(), out int chosen) && chosen >= 1 && chosen <= 3 && !string.IsNullOrEmpty(buttons[chosen - 1]))
                    answer = chosen;
            }
            else if (_reader != null && !_endOfInput)
            {
                var box = new BoxAnswer();
                _box = box;
                MayRead.Release();
                box.Answered.WaitOne();
                if (int.TryParse(box.Line?.Trim(), out int chosen) && chosen >= 1 && chosen <= 3 && !string.IsNullOrEmpty(buttons[chosen - 1]))
                    answer = chosen;
            }
            Show("message box answered: " + answer);
            return answer;
        }

        private static void Execute(string line)
        {
            if (line.Length == 0) return;
            string command = line.Split(' ')[0].ToLowerInvariant();
            string[] words = line.Split(new[] { ' ' }, command == "cell" ? 6 : command == "set" || command == "select" ? 4 : 5, StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => i < words.Length ? words[i] : throw new ArgumentException("usage: " + Usage(command));
            Item GridItem() => FindForm(Arg(1)).Items.Item(Arg(2));
            int Row() => int.TryParse(Arg(4), out int row) ? row : throw new ArgumentException("usage: " + Usage(command));
            switch (command)
            {
                case "menu": ClickMenu(Arg(1)); break;
                case "press": Press(FindForm(Arg(1)), FindForm(Arg(1)).Items.Item(Arg(2))); break;
                case "set": SetValue(FindForm(Arg(1)), Arg(2), words.Length > 3 ? words[3] : ""); break;
                case "select": SelectValue(FindForm(Arg(1)), Arg(2), Arg(3)); break;
                case "cell": TypeIntoCell(GridItem(), Arg(3), Row(), words.Length > 5 ? words[5] : ""); break;
                case "click": ClickCell(GridItem(), Arg(3), Row()); break;
                case "link": PressLink(GridItem(), Arg(3), Row()); break;
                case "close": CloseForm(FindForm(Arg(1))); break;
                case "form": PrintForm(FindForm(Arg(1))); break;
                case "forms":
                    foreach (Form f in App.Forms.All) Show("form " + f.UniqueID + " (" + f.TypeEx + ") \"" + f.Title + "\"" + (f.Visible ? "" : " hidden"));
                    break;
                case "quit":
                    Show("client shutting down");
                    App.RaiseAppEvent(BoAppEventTypes.aet_ShutDown);
                    break;
                default:
                    Show("unknown action; use: menu, press, set, select, cell, click, link, close, form, forms, quit");
                    break;
            }
        }

        private static string Usage(string command)
        {
            switch (command)
            {
                case "menu": return "menu <MenuUID>";
                case "press": return "press <FormUID> <ItemUID>";
                case "set": return "set <FormUID> <ItemUID> <value>";
                case "select": return "select <FormUID> <ItemUID> <value>";
                case "cell": return "cell <FormUID> <ItemUID> <ColUID> <row> <value>";
                case "click":
                case "link": return command + " <FormUID> <ItemUID> <ColUID> <row>";
                default: return command + " <FormUID>";
            }
        }

        // A form is named by its unique id, or by its type for the last opened form of that type.
        private static Form FindForm(string uid) => App.Forms.Find(uid) ?? App.Forms.All.LastOrDefault(f => f.TypeEx == uid) ?? throw new ArgumentException("no form " + uid);

        /// <summary>
        /// After events always carry ActionSuccess true here, whereas the client reports false when
        /// its action fails.
        /// </summary>
        private static ItemEvent NewItemEvent(Form form, string itemUid, BoEventTypes type, bool before) => new ItemEvent
        {
            EventType = type, FormUID = form.UniqueID, FormTypeEx = form.TypeEx, FormTypeCount = form.TypeCount,
            FormMode = (int)form.Mode, ItemUID = itemUid ?? "", BeforeAction = before, ActionSuccess = !before
        };

        /// <summary>Before event; if nothing stops it, the client's action and the after event. False when stopped.</summary>
        private static bool Raise(Form form, string itemUid, BoEventTypes type, Action action, Action<ItemEvent> fill = null)
        {
            ItemEvent before = NewItemEvent(form, itemUid, type, true);
            fill?.Invoke(before);
            if (!App.RaiseItemEvent(before)) return false;
            action?.Invoke();
            ItemEvent after = NewItemEvent(form, itemUid, type, false);
            fill?.Invoke(after);
            App.RaiseItemEvent(after);
            return true;
        }

        internal static void ClickMenu(string menuUid)
        {
            if (!App.Menus.Exists(menuUid)) throw new ArgumentException("no menu " + menuUid);
            // Only the before and after menu events are raised; the client's own action for the
            // menu, such as opening a system form, is not performed here.
            if (App.RaiseMenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = true }))
                App.RaiseMenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = false });
        }

        /// <summary>A click on an item: click, then item pressed; a folder is selected, a check box toggled, an option chosen.</summary>
        internal static void Press(Form form, Item item)
        {
            if (!Raise(form, item.UniqueID, BoEventTypes.et_CLICK, null)) return;
            bool done = Raise(form, item.UniqueID, BoEventTypes.et_ITEM_PRESSED, () =>
            {
                switch (item.Specific)
                {
                    case Folder folder: folder.Select(); break;
                    case CheckBox check: check.Checked = !check.Checked; ChangeMode(form, item); break;
                    case OptionBtn option: option.Selected = true; ChangeMode(form, item); break;
                }
            });
            // The client closes a form through its cancel button "2", and through "1" when nothing is to be saved.
            if (done && item.Specific is Button && (item.UniqueID == "2" || (item.UniqueID == "1" && form.Mode == BoFormMode.fm_OK_MODE)))
                CloseForm(form);
        }

        /// <summary>
        /// A click on a cell of a grid or matrix: click, then item pressed; a check-box cell is ticked or unticked,
        /// and a click on the row header (column RowsHeader) selects the row where the selection mode lets it.
        /// </summary>
        internal static void ClickCell(Item item, string columnUid, int row)
        {
            Action<ItemEvent> fill = e => { e.ColUID = columnUid; e.Row = row; };
            var cell = new GridCell(item, columnUid, row);
            if (!Raise(item.Form, item.UniqueID, BoEventTypes.et_CLICK, null, fill)) return;
            Raise(item.Form, item.UniqueID, BoEventTypes.et_ITEM_PRESSED, () =>
            {
                if (columnUid == GridCell.RowHeader) cell.Select();
                else if (cell.IsCheckBox && cell.Editable)
                {
                    cell.Value = cell.Value == cell.On ? cell.Off : cell.On;
                    ChangeMode(item.Form, item);
                }
            }, fill);
        }

        /// <summary>Typing into a cell of a grid or matrix (validate).</summary>
        internal static void TypeIntoCell(Item item, string columnUid, int row, string value)
        {
            var cell = new GridCell(item, columnUid, row);
            if (columnUid == GridCell.RowHeader || cell.IsCheckBox || !cell.Editable) throw new ArgumentException("cell " + columnUid + " " + row + " takes no typed value");
            Raise(item.Form, item.UniqueID, BoEventTypes.et_VALIDATE, () =>
            {
                cell.Value = value;
                ChangeMode(item.Form, item);
            }, e => { e.ColUID = columnUid; e.Row = row; e.ItemChanged = true; });
        }

        /// <summary>A click on a cell's link arrow (matrix link pressed); the stand-in opens no linked object after it.</summary>
        internal static void PressLink(Item item, string columnUid, int row)
        {
            if (!new GridCell(item, columnUid, row).HasLink) throw new ArgumentException("column " + columnUid + " has no link arrow");
            Raise(item.Form, item.UniqueID, BoEventTypes.et_MATRIX_LINK_PRESSED, null, e => { e.ColUID = columnUid; e.Row = row; });
        }

        /// <summary>A cell as the user sees it: in a grid (rows from 0, the value its data table holds) or in a matrix (rows from 1).</summary>
        private sealed class GridCell
        {
            internal const string RowHeader = "RowsHeader";
            private readonly Grid _grid;
            private readonly GridColumn _gridColumn;
            private readonly Matrix _matrix;
            private readonly Column _column;
            private readonly string _columnUid;
            private readonly int _row;

            internal GridCell(Item item, string columnUid, int row)
            {
                _grid = item.Specific as Grid;
                _matrix = item.Specific as Matrix;
                _columnUid = columnUid;
                _row = row;
                if (_grid == null && _matrix == null) throw new ArgumentException("item " + item.UniqueID + " is no grid or matrix");
                if (_grid != null ? row < 0 || row >= _grid.Rows.Count : row < 1 || row > _matrix.RowCount) throw new ArgumentException("no row " + row + " in " + item.UniqueID);
                if (columnUid == RowHeader) return;
                if (_grid != null) _gridColumn = _grid.Columns.Item(columnUid);
                else _column = _matrix.Columns.Item(columnUid);
            }

            internal bool IsCheckBox => _grid != null ? _gridColumn.Type == BoGridColumnType.gct_CheckBox : _column.Type == BoFormItemTypes.it_CHECK_BOX;
            internal bool Editable => _gridColumn?.Editable ?? _column.Editable;
            internal bool HasLink => _grid != null ? _gridColumn.LinkedObjectType != "" : _column.Type == BoFormItemTypes.it_LINKED_BUTTON;
            internal string On => _column?.ValOn ?? "Y";
            internal string Off => _column?.ValOff ?? "N";

            internal string Value
            {
                get => _grid != null ? Db.Text(_grid.DataTable.GetValue(_columnUid, _row)) : _column.GetCell(_row);
                set
                {
                    if (_grid != null) _grid.DataTable.SetValue(_columnUid, _row, value);
                    else _column.SetCell(_row, value);
                }
            }

            internal void Select()
            {
                if (_grid != null && _grid.SelectionMode != BoMatrixSelect.ms_None)
                {
                    _grid.Rows.SelectedRows.Clear();
                    _grid.Rows.SelectedRows.Add(_row);
                }
                else if (_matrix != null && _matrix.SelectionMode != BoMatrixSelect.ms_None) _matrix.SelectRow(_row, true, false);
            }
        }

        private static void ChangeMode(Form form, Item item)
        {
            if (item.AffectsFormMode && form.Mode == BoFormMode.fm_OK_MODE) form.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        private static void SetValue(Form form, string itemUid, string value)
        {
            Item item = form.Items.Item(itemUid);
            if (!(item.Specific is ItemSpecific specific) || specific is Matrix || specific is Grid)
                throw new ArgumentException("item " + itemUid + " takes no value");
            // Only validate is raised here, while the client also raises key-down and focus events
            // as the user types and leaves the field.
            Raise(form, itemUid, BoEventTypes.et_VALIDATE, () =>
            {
                if (specific is CheckBox check) check.Checked = value == check.ValOn || value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                else specific.Raw = value;
                ChangeMode(form, item);
            }, e => e.ItemChanged = true);
        }

        private static void SelectValue(Form form, string itemUid, string value)
        {
            Item item = form.Items.Item(itemUid);
            if (!(item.Specific is ComboBase combo)) throw new ArgumentException("item " + itemUid + " is no combo box");
            ValidValue chosen = combo.ValidValues.Find(value)
                                ?? combo.ValidValues.Cast<ValidValue>().FirstOrDefault(v => v.Description == value)
                                ?? throw new ArgumentException("no value " + value + " in " + itemUid);
            SelectCombo(combo, chosen);
        }

        /// <summary>A combo box value chosen (combo select), in a matrix cell with the cell's column and row.</summary>
        internal static void SelectCombo(ComboBase combo, ValidValue chosen)
        {
            Raise(combo.Item.Form, combo.Item.UniqueID, BoEventTypes.et_COMBO_SELECT, () =>
            {
                combo.Raw = chosen.Value;
                ChangeMode(combo.Item.Form, combo.Item);
            }, e =>
            {
                e.ItemChanged = true;
                if (combo._column != null) { e.ColUID = combo._column.UniqueID; e.Row = combo._row; }
            });
        }

        internal static void CloseForm(Form form)
        {
            if (App.Forms.Find(form.UniqueID) == null) return;
            if (!Raise(form, "", BoEventTypes.et_FORM_CLOSE, null)) return;
            Raise(form, "", BoEventTypes.et_FORM_UNLOAD, () =>
            {
                App.Forms.Remove(form);
                Show("form closed: " + form.UniqueID + " \"" + form.Title + "\"");
            });
        }

        private static void PrintForm(Form form)
        {
            Show("form " + form.UniqueID + " (" + form.TypeEx + ") \"" + form.Title + "\" mode " + form.Mode.ToString().Substring(3) + ", pane " + form.PaneLevel);
            for (int i = 0; i < form.Items.Count; i++)
            {
                Item item = form.Items.Item(i);
                string shown;
                switch (item.Specific)
                {
                    case Matrix m:
                        shown = m.RowCount + " rows: " + string.Join(" | ", Enumerable.Range(1, m.RowCount).Select(r => (m.IsRowSelected(r) ? "[selected] " : "") +
                            string.Join(", ", m.Columns.All.Select(c => c.UniqueID + "=" + c.Values[r - 1]))));
                        break;
                    case Grid g:
                        shown = g.DataTable == null ? "no data" : g.DataTable.Rows.Count + " rows: " + string.Join(" | ", Enumerable.Range(0, g.DataTable.Rows.Count).Select(r => (g.Rows.IsSelected(r) ? "[selected] " : "") +
                            string.Join(", ", g.DataTable.Columns.List.Select(c => c.Name + "=" + Db.Text(g.DataTable.GetValue(c.Name, r))))));
                        break;
                    case CheckBox c: shown = (c.Checked ? "[x] " : "[ ] ") + c.Caption; break;
                    case OptionBtn o: shown = (o.Selected ? "(o) " : "( ) ") + o.Caption; break;
                    case Folder f: shown = (f.Selected ? "[selected] " : "") + f.Caption; break;
                    case ComboBase c: shown = "\"" + c.Raw + "\"" + (c.Selected != null ? " (" + c.Selected.Description + ")" : "") + " of " + c.ValidValues.Count + " values"; break;
                    case EditText e: shown = "\"" + e.Value + "\""; break;
                    case ItemSpecific s: shown = s.Caption; break;
                    default: shown = ""; break;
                }
                Show("  " + item.UniqueID + " " + item.Type.ToString().Substring(3).ToLowerInvariant() + (item.Visible ? "" : " hidden") + (item.Enabled ? "" : " disabled") + ": " + shown);
            }
        }
    }
}
