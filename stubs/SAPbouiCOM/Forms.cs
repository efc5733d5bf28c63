// Stand-in for the client's UI API: the open forms, and forms and menus loaded from batch XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace SAPbouiCOM
{
    /// <summary>
    /// Forms keeps the open forms in one list whose order stands for their stacking: the last
    /// visible form is the active one, and Select moves a form to the end. New forms come from
    /// Create, which assigns F_n uids to forms given none and counts forms per type, from AddEx, or
    /// from BatchLoader reading batch XML. The loader applies attributes, data sources and items to
    /// new or existing forms, and it writes the failures it catches into a result document as error
    /// elements instead of throwing them. GetAsXML goes the other way through BatchLoader.FormXml,
    /// writing the same element layout the loader reads.
    /// </summary>
    public class FormCreationParams
    {
        public string UniqueID { get; set; }
        public string FormType { get; set; }
        public string ObjectType { get; set; }
        public string XmlData { get; set; }
        public BoFormBorderStyle BorderStyle { get; set; } = BoFormBorderStyle.fbs_Sizable;
    }

    public class Forms
    {
        private readonly List<Form> _forms = new List<Form>();
        private int _counter;

        // The client's main menu window is a form too, open for as long as the client runs.
        internal Forms() => Create("169", "169", "Main Menu", BoFormBorderStyle.fbs_Sizable).Visible = true;

        public int Count => _forms.Count;

        public Form ActiveForm
        {
            get
            {
                Form form = _forms.LastOrDefault(f => f.Visible) ?? throw new COMException("No active form");
                return form;
            }
        }

        public Form Item(object index)
        {
            if (index is string uid)
                return Find(uid) ?? throw new COMException("Form " + uid + " not found");
            int i = Convert.ToInt32(index);
            if (i < 0 || i >= _forms.Count) throw new COMException("Form index " + i + " out of range");
            return _forms[i];
        }

        public Form GetForm(string formType, int typeCount)
        {
            return _forms.Where(f => f.TypeEx == formType).ElementAtOrDefault(typeCount - 1)
                   ?? throw new COMException("Form of type " + formType + " (" + typeCount + ") not found");
        }

        public Form AddEx(FormCreationParams creationParams)
        {
            Form form = Create(creationParams.UniqueID, creationParams.FormType, "", creationParams.BorderStyle);
            form.BusinessObject.Type = creationParams.ObjectType ?? "";
            if (!string.IsNullOrEmpty(creationParams.XmlData))
            {
                var doc = new XmlDocument();
                doc.LoadXml(creationParams.XmlData);
                XmlElement element = doc.GetElementsByTagName("form").OfType<XmlElement>().FirstOrDefault();
                if (element != null) BatchLoader.ApplyForm(form, element, BatchLoader.NewResult());
            }
            return form;
        }

        internal Form Create(string uid, string formType, string title, BoFormBorderStyle borderStyle)
        {
            if (string.IsNullOrEmpty(uid)) uid = "F_" + ++_counter;
            if (Find(uid) != null) throw new COMException("Form " + uid + " already exists");
            var form = new Form(uid, string.IsNullOrEmpty(formType) ? "-1" : formType, _forms.Count(f => f.TypeEx == formType) + 1)
            {
                Title = title, BorderStyle = borderStyle
            };
            _forms.Add(form);
            return form;
        }

        internal Form Find(string uid) => _forms.FirstOrDefault(f => f.UniqueID == uid);

        internal Form FirstOfType(string formType) => _forms.FirstOrDefault(f => f.TypeEx == formType);

        internal IEnumerable<Form> All => _forms.ToList();

        internal void Remove(Form form) => _forms.Remove(form);

        internal void BringToFront(Form form)
        {
            if (_forms.Remove(form)) _forms.Add(form);
        }
    }

    public class BusinessObject
    {
        public string Type { get; internal set; } = "";
        public string Key { get; internal set; } = "";
    }

    public class DataBrowser
    {
        public string BrowseBy { get; set; } = "";
    }

    public interface IForm
    {
        string UniqueID { get; }
        string TypeEx { get; }
        string Title { get; set; }
    }

    public class Form : IForm
    {
        private bool _visible;
        private int _frozen;

        internal Form(string uid, string formType, int typeCount)
        {
            UniqueID = uid;
            TypeEx = formType;
            TypeCount = typeCount;
            Items = new Items(this);
            DataSources = new DataSource();
            ChooseFromLists = new ChooseFromListCollection();
        }

        public string UniqueID { get; }
        public bool IsWidgetForm => false;
        public string UDFFormUID => "";
        public string TypeEx { get; }
        public int Type => int.TryParse(TypeEx, out int type) ? type : 0;
        public int TypeCount { get; }
        public string Title { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 400;
        public int Height { get; set; } = 300;
        /// <summary>
        /// This stub derives the client area from fixed margins of 16 and 38, where the client
        /// measures the area inside the window's actual frame.
        /// </summary>
        public int ClientWidth { get => Width - 16; set => Width = value + 16; }
        public int ClientHeight { get => Height - 38; set => Height = value + 38; }
        public BoFormMode Mode { get; set; } = BoFormMode.fm_OK_MODE;
        public BoFormStateEnum State { get; set; } = BoFormStateEnum.fs_Restore;
        public BoFormBorderStyle BorderStyle { get; internal set; }
        public int PaneLevel { get; set; }
        public string DefButton { get; set; } = "";
        public string ActiveItem { get; set; } = "";
        public int SupportedModes { get; set; } = (int)BoAutoFormMode.afm_All;
        public bool AutoManaged { get; set; }
        public bool Modal { get; set; }
        public bool IsSystem { get; internal set; }
        public BusinessObject BusinessObject { get; } = new BusinessObject();
        public DataBrowser DataBrowser { get; } = new DataBrowser();
        public Items Items { get; }
        public DataSource DataSources { get; }
        public ChooseFromListCollection ChooseFromLists { get; }
        internal bool Frozen => _frozen > 0;
        internal readonly Dictionary<string, bool> MenuEnabled = new Dictionary<string, bool>();

        public bool Visible
        {
            get => _visible;
            set
            {
                if (value && !_visible) Driver.Show("form opened: " + UniqueID + " (" + TypeEx + ") \"" + Title + "\"");
                _visible = value;
            }
        }

        public bool Selected => Application.Current.Forms.All.LastOrDefault(f => f.Visible) == this;

        public void Select()
        {
            Visible = true;
            Application.Current.Forms.BringToFront(this);
        }

        public void Freeze(bool freeze) => _frozen = Math.Max(0, _frozen + (freeze ? 1 : -1));

        /// <summary>
        /// Update and Refresh do nothing in this stub, where the client redraws the form.
        /// </summary>
        public void Update() { }

        public void Refresh() { }

        public void Resize(int deltaWidth, int deltaHeight)
        {
            Width += deltaWidth;
            Height += deltaHeight;
        }

        public void EnableMenu(string menuUid, bool enable) => MenuEnabled[menuUid] = enable;

        /// <summary>Closing from the add-on takes the client's way: the close events first, which may stop it.</summary>
        public void Close() => Driver.CloseForm(this);

        /// <summary>
        /// This stub writes only the attributes FormXml lists, so fonts, colours, text style and
        /// other item settings are not included. The client's form XML carries the full state of
        /// the form.
        /// </summary>
        public string GetAsXML() => BatchLoader.FormXml(this);
    }

    /// <summary>Reads the batch XML of Application.LoadBatchActions and writes forms as XML.</summary>
    internal static class BatchLoader
    {
        internal static XmlElement NewResult()
        {
            var doc = new XmlDocument();
            return (XmlElement)doc.AppendChild(doc.CreateElement("result"));
        }

        internal static string Load(string xml)
        {
            XmlElement result = NewResult();
            XmlDocument resultDoc = result.OwnerDocument;
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                Error(result, ex.Message);
                return resultDoc.OuterXml;
            }
            foreach (XmlElement menus in Children(doc.DocumentElement, "Menus"))
                Menus.LoadXml(menus, result);
            foreach (XmlElement forms in Children(doc.DocumentElement, "forms"))
            {
                foreach (XmlElement action in Children(forms, "action"))
                {
                    foreach (XmlElement element in Children(action, "form"))
                    {
                        try
                        {
                            Form form;
                            if (action.GetAttribute("type") == "add")
                            {
                                form = Application.Current.Forms.Create(element.GetAttribute("uid"), Attr(element, "FormType", "form_id", "type"),
                                    element.GetAttribute("title"), (BoFormBorderStyle)Int(element, "BorderStyle", 0));
                            }
                            else
                            {
                                form = Application.Current.Forms.Item(element.GetAttribute("uid"));
                            }
                            ApplyForm(form, element, result);
                        }
                        catch (Exception ex) when (ex is COMException || ex is FormatException || ex is InvalidCastException)
                        {
                            Error(result, ex.Message);
                        }
                    }
                }
            }
            return resultDoc.OuterXml;
        }

        internal static void Error(XmlElement result, string message)
        {
            XmlElement error = result.OwnerDocument.CreateElement("error");
            error.SetAttribute("descr", message);
            result.AppendChild(error);
        }

        private static IEnumerable<XmlElement> Children(XmlNode node, string name) =>
            node.ChildNodes.OfType<XmlElement>().Where(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();

        private static string Attr(XmlElement e, params string[] names) =>
            names.Select(n => e.GetAttribute(n)).FirstOrDefault(v => v != "") ?? "";

        private static int Int(XmlElement e, string name, int fallback) => int.TryParse(e.GetAttribute(name), out int v) ? v : fallback;

        private static bool Bool(XmlElement e, string name, bool fallback) => e.HasAttribute(name) ? e.GetAttribute(name) == "1" : fallback;

        internal static void ApplyForm(Form form, XmlElement element, XmlElement result)
        {
            if (element.HasAttribute("title")) form.Title = element.GetAttribute("title");
            if (element.HasAttribute("width")) form.Width = Int(element, "width", form.Width);
            if (element.HasAttribute("height")) form.Height = Int(element, "height", form.Height);
            if (element.HasAttribute("left")) form.Left = Int(element, "left", form.Left);
            if (element.HasAttribute("top")) form.Top = Int(element, "top", form.Top);
            if (element.HasAttribute("client_width")) form.ClientWidth = Int(element, "client_width", 0);
            if (element.HasAttribute("client_height")) form.ClientHeight = Int(element, "client_height", 0);
            if (element.HasAttribute("default_button")) form.DefButton = element.GetAttribute("default_button");
            if (element.HasAttribute("pane")) form.PaneLevel = Int(element, "pane", 0);
            foreach (XmlElement sources in Children(element, "datasources"))
            {
                foreach (XmlElement ds in Children(sources, "dbdatasources").SelectMany(d => Children(d, "action")).SelectMany(a => Children(a, "datasource")))
                    Try(result, () => form.DataSources.DBDataSources.Add(ds.GetAttribute("tablename")));
                foreach (XmlElement ds in Children(sources, "userdatasources").SelectMany(d => Children(d, "action")).SelectMany(a => Children(a, "datasource")))
                    Try(result, () => form.DataSources.UserDataSources.Add(ds.GetAttribute("uid"), (BoDataType)Int(ds, "type", 0), Int(ds, "size", 0)));
                foreach (XmlElement dt in Children(sources, "DataTables").SelectMany(d => Children(d, "action")).SelectMany(a => Children(a, "DataTable")))
                {
                    Try(result, () =>
                    {
                        DataTable table = form.DataSources.DataTables.Add(dt.GetAttribute("Uid"));
                        XmlElement query = Children(dt, "Query").FirstOrDefault();
                        if (query != null) table.ExecuteQuery(query.InnerText);
                        else table.LoadFromXML(dt.OuterXml);
                    });
                }
            }
            foreach (XmlElement items in Children(element, "items"))
            {
                foreach (XmlElement action in Children(items, "action"))
                {
                    string type = action.GetAttribute("type");
                    if (type == "group")
                    {
                        List<string> uids = Children(action, "item").Select(i => i.GetAttribute("uid")).ToList();
                        Try(result, () => Folder.GroupAll(form, uids));
                        continue;
                    }
                    foreach (XmlElement itemElement in Children(action, "item"))
                        Try(result, () => ApplyItem(form, itemElement, type == "add"));
                }
            }
            if (element.HasAttribute("visible")) form.Visible = element.GetAttribute("visible") == "1";
        }

        private static void Try(XmlElement result, Action action)
        {
            try { action(); }
            catch (Exception ex) when (ex is COMException || ex is FormatException || ex is InvalidCastException) { Error(result, ex.Message); }
        }

        private static void ApplyItem(Form form, XmlElement e, bool add)
        {
            string uid = e.GetAttribute("uid");
            // The type number is cast to this stub's BoFormItemTypes, which counts from 0. Type
            // numbers written in the client's form XML numbering therefore map to different item
            // kinds here.
            Item item = add ? form.Items.Add(uid, (BoFormItemTypes)Int(e, "type", 0)) : form.Items.Item(uid);
            item.Left = Int(e, "left", item.Left);
            item.Top = Int(e, "top", item.Top);
            item.Width = Int(e, "width", item.Width);
            item.Height = Int(e, "height", item.Height);
            item.Visible = Bool(e, "visible", item.Visible);
            item.Enabled = Bool(e, "enabled", item.Enabled);
            item.FromPane = Int(e, "from_pane", item.FromPane);
            item.ToPane = Int(e, "to_pane", item.ToPane);
            item.DisplayDesc = Bool(e, "disp_desc", item.DisplayDesc);
            item.RightJustified = Bool(e, "right_just", item.RightJustified);
            item.AffectsFormMode = Bool(e, "AffectsFormMode", item.AffectsFormMode);
            item.TextStyle = Int(e, "text_style", item.TextStyle);
            item.FontSize = Int(e, "font_size", item.FontSize);
            item.ForeColor = Int(e, "forecolor", item.ForeColor);
            item.BackColor = Int(e, "backcolor", item.BackColor);
            if (e.HasAttribute("description")) item.Description = e.GetAttribute("description");
            if (e.HasAttribute("linkto")) item.LinkTo = e.GetAttribute("linkto");
            foreach (XmlElement spec in Children(e, "specific"))
                ApplySpecific(form, item.Specific, spec);
        }

        private static void ApplySpecific(Form form, object specific, XmlElement s)
        {
            var itemSpecific = specific as ItemSpecific;
            if (itemSpecific != null)
            {
                if (s.HasAttribute("caption")) itemSpecific.Caption = s.GetAttribute("caption");
                if (s.HasAttribute("val_on")) itemSpecific.ValOn = s.GetAttribute("val_on");
                if (s.HasAttribute("val_off")) itemSpecific.ValOff = s.GetAttribute("val_off");
                if (s.HasAttribute("ChooseFromListUID")) itemSpecific.ChooseFromListUID = s.GetAttribute("ChooseFromListUID");
                if (s.HasAttribute("ChooseFromListAlias")) itemSpecific.ChooseFromListAlias = s.GetAttribute("ChooseFromListAlias");
                if (s.HasAttribute("TabOrder")) itemSpecific.TabOrder = Int(s, "TabOrder", 0);
                foreach (XmlElement bind in Children(s, "databind"))
                    if (bind.GetAttribute("databound") == "1") itemSpecific.DataBind.SetBound(true, bind.GetAttribute("table"), bind.GetAttribute("alias"));
                foreach (XmlElement vv in Children(s, "ValidValues").SelectMany(v => Children(v, "action")).SelectMany(a => Children(a, "ValidValue")))
                    itemSpecific.ValidValuesStore.Add(vv.GetAttribute("value"), vv.GetAttribute("description"));
            }
            switch (specific)
            {
                case EditText edit:
                    edit.IsPassword = Bool(s, "IsPassword", false);
                    if (s.HasAttribute("ScrollBars")) edit.ScrollBars = (BoScrollBars)Int(s, "ScrollBars", 0);
                    break;
                case Button button:
                    if (s.HasAttribute("image")) button.Image = s.GetAttribute("image");
                    break;
                case PictureBox picture:
                    picture.Picture = s.GetAttribute("Picture");
                    break;
                case LinkedButton link:
                    link.LinkedObjectType = Attr(s, "LinkedObjectType", "linkedObject");
                    break;
                case Grid grid:
                    if (s.HasAttribute("DataTable")) grid.DataTable = form.DataSources.DataTables.Item(s.GetAttribute("DataTable"));
                    if (s.HasAttribute("SelectionMode")) grid.SelectionMode = (BoMatrixSelect)Int(s, "SelectionMode", 0);
                    break;
                case Matrix matrix:
                    if (s.HasAttribute("SelectionMode")) matrix.SelectionMode = (BoMatrixSelect)Int(s, "SelectionMode", 0);
                    foreach (XmlElement c in Children(s, "columns").SelectMany(v => Children(v, "action")).SelectMany(a => Children(a, "column")))
                    {
                        Column column = matrix.Columns.Add(c.GetAttribute("uid"), (BoFormItemTypes)Int(c, "type", 0));
                        column.TitleObject.Caption = c.GetAttribute("title");
                        column.Description = c.GetAttribute("description");
                        column.Visible = Bool(c, "visible", true);
                        column.AffectsFormMode = Bool(c, "AffectsFormMode", true);
                        column.Width = Int(c, "width", column.Width);
                        column.DisplayDesc = Bool(c, "disp_desc", false);
                        column.Editable = Bool(c, "editable", true);
                        column.RightJustified = Bool(c, "right_just", false);
                        column.ValOn = c.GetAttribute("val_on");
                        column.ValOff = c.GetAttribute("val_off");
                        foreach (XmlElement bind in Children(c, "databind"))
                            if (bind.GetAttribute("databound") == "1") column.DataBind.SetBound(true, bind.GetAttribute("table"), bind.GetAttribute("alias"));
                        foreach (XmlElement vv in Children(c, "ValidValues").SelectMany(v => Children(v, "action")).SelectMany(a => Children(a, "ValidValue")))
                            column.ValidValues.Add(vv.GetAttribute("value"), vv.GetAttribute("description"));
                    }
                    break;
            }
        }

        internal static string FormXml(Form form)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("<Application><forms><action type=\"add\"><form uid=\"{0}\" FormType=\"{1}\" title=\"{2}\" left=\"{3}\" top=\"{4}\" width=\"{5}\" height=\"{6}\" visible=\"{7}\" pane=\"{8}\" default_button=\"{9}\">",
                Esc(form.UniqueID), Esc(form.TypeEx), Esc(form.Title), form.Left, form.Top, form.Width, form.Height, form.Visible ? 1 : 0, form.PaneLevel, Esc(form.DefButton));
            DataSource sources = form.DataSources;
            sb.Append("<datasources><dbdatasources><action type=\"add\">");
            for (int i = 0; i < sources.DBDataSources.Count; i++)
                sb.AppendFormat("<datasource tablename=\"{0}\"/>", Esc(sources.DBDataSources.Item(i).TableName));
            sb.Append("</action></dbdatasources><userdatasources><action type=\"add\">");
            for (int i = 0; i < sources.UserDataSources.Count; i++)
            {
                UserDataSource source = sources.UserDataSources.Item(i);
                sb.AppendFormat("<datasource uid=\"{0}\" type=\"{1}\" size=\"{2}\"/>", Esc(source.UID), (int)source.DataType, source.Length);
            }
            sb.Append("</action></userdatasources><DataTables><action type=\"add\">");
            for (int i = 0; i < sources.DataTables.Count; i++)
            {
                // A table filled by a query keeps the query, run again on loading; any other keeps its rows.
                DataTable table = sources.DataTables.Item(i);
                var x = System.Xml.Linq.XElement.Parse(table.SerializeAsXML(table.Query == null ? BoDataTableXmlSelect.dxs_All : BoDataTableXmlSelect.dxs_MetaData));
                if (table.Query != null) x.AddFirst(new System.Xml.Linq.XElement("Query", table.Query));
                sb.Append(x.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            }
            sb.Append("</action></DataTables></datasources><items><action type=\"add\">");
            for (int i = 0; i < form.Items.Count; i++)
            {
                Item item = form.Items.Item(i);
                sb.AppendFormat("<item uid=\"{0}\" type=\"{1}\" left=\"{2}\" top=\"{3}\" width=\"{4}\" height=\"{5}\" visible=\"{6}\" enabled=\"{7}\" from_pane=\"{8}\" to_pane=\"{9}\" description=\"{10}\" linkto=\"{11}\">",
                    Esc(item.UniqueID), (int)item.Type, item.Left, item.Top, item.Width, item.Height, item.Visible ? 1 : 0, item.Enabled ? 1 : 0, item.FromPane, item.ToPane, Esc(item.Description), Esc(item.LinkTo));
                if (item.Specific is ItemSpecific s)
                {
                    sb.AppendFormat("<specific caption=\"{0}\"{1}>", Esc(s.Caption), s is Grid grid && grid.DataTable != null ? " DataTable=\"" + Esc(grid.DataTable.UniqueID) + "\"" : "");
                    sb.Append(DataBindXml(s.DataBind)).Append(ValidValuesXml(s.ValidValuesStore));
                    if (s is Matrix matrix)
                    {
                        sb.Append("<columns><action type=\"add\">");
                        foreach (Column c in matrix.Columns.All)
                            sb.AppendFormat("<column uid=\"{0}\" type=\"{1}\" title=\"{2}\" description=\"{3}\" visible=\"{4}\" AffectsFormMode=\"{5}\" width=\"{6}\" disp_desc=\"{7}\" editable=\"{8}\" right_just=\"{9}\" val_on=\"{10}\" val_off=\"{11}\">{12}{13}</column>",
                                Esc(c.UniqueID), (int)c.Type, Esc(c.TitleObject.Caption), Esc(c.Description), c.Visible ? 1 : 0, c.AffectsFormMode ? 1 : 0, c.Width, c.DisplayDesc ? 1 : 0,
                                c.Editable ? 1 : 0, c.RightJustified ? 1 : 0, Esc(c.ValOn), Esc(c.ValOff), DataBindXml(c.DataBind), ValidValuesXml(c.ValidValues));
                        sb.Append("</action></columns>");
                    }
                    sb.Append("</specific>");
                }
                sb.Append("</item>");
            }
            return sb.Append("</action></items></form></action></forms></Application>").ToString();
        }

        private static string DataBindXml(DataBind bind) =>
            bind.DataBound ? string.Format("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", Esc(bind.TableName), Esc(bind.Alias)) : "";

        private static string ValidValuesXml(ValidValues values) => values.Count == 0 ? "" : "<ValidValues><action type=\"add\">" +
            string.Concat(values.Cast<ValidValue>().Select(v => "<ValidValue value=\"" + Esc(v.Value) + "\" description=\"" + Esc(v.Description) + "\"/>")) + "</action></ValidValues>";

        private static string Esc(string s) => System.Security.SecurityElement.Escape(s ?? "");
    }
}
