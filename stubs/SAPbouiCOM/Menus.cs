// Stand-in for the client's UI API: the client's menu tree, to which the add-on adds its menus.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace SAPbouiCOM
{
    /// <summary>
    /// Keeps the client's menu tree as nested Menus lists, where each MenuItem owns a SubMenus list
    /// and points back to the Menus that holds it. UID lookups and the duplicate check in AddEx
    /// always search from Application.Current.Menus, whichever list they are called on. Items are
    /// added one at a time through AddEx, or in bulk by LoadXml, which reads batch XML and fills a
    /// missing FatherUID on nested entries from the enclosing menu. LoadXml records each
    /// COMException in the batch result instead of stopping. Every add and remove is reported
    /// through Driver.Show, and Activate passes the click to Driver.ClickMenu.
    /// </summary>
    public class MenuCreationParams
    {
        public BoMenuType Type { get; set; } = BoMenuType.mt_STRING;
        public string UniqueID { get; set; }
        public string String { get; set; }
        public string Image { get; set; }
        public int Position { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
    }

    /// <summary>
    /// The entries under one menu (or, for Application.Menus, the whole tree). The client's own menus have
    /// numeric UIDs; the stand-in does not know them beforehand and takes any numeric UID as one of them.
    /// </summary>
    public class Menus
    {
        private readonly List<MenuItem> _items = new List<MenuItem>();
        private readonly MenuItem _owner;

        internal Menus(MenuItem owner) { _owner = owner; }

        private bool IsRoot => _owner == null;
        private static Menus Root => Application.Current.Menus;

        public int Count => _items.Count;

        public bool Exists(string uid) => Root.Find(uid) != null || IsClientMenu(uid);

        public MenuItem Item(object index)
        {
            if (index is string uid)
            {
                MenuItem found = IsRoot ? Find(uid) : _items.FirstOrDefault(m => m.UID == uid);
                if (found == null && IsRoot && IsClientMenu(uid))
                    _items.Add(found = new MenuItem(this, uid, "", BoMenuType.mt_POPUP));
                return found ?? throw new COMException("Menu " + uid + " not found");
            }
            int i = Convert.ToInt32(index);
            if (i < 0 || i >= _items.Count) throw new COMException("Menu index " + i + " out of range");
            return _items[i];
        }

        public MenuItem AddEx(MenuCreationParams creationParams)
        {
            if (Root.Find(creationParams.UniqueID) != null)
                throw new COMException("Menu " + creationParams.UniqueID + " already exists");
            var item = new MenuItem(this, creationParams.UniqueID, creationParams.String ?? "", creationParams.Type)
            {
                Image = creationParams.Image, Enabled = creationParams.Enabled, Checked = creationParams.Checked
            };
            int position = creationParams.Position < 0 || creationParams.Position > _items.Count ? _items.Count : creationParams.Position;
            _items.Insert(position, item);
            Driver.Show("menu added: " + item.UID + " \"" + item.String + "\"" + (IsRoot ? "" : " under " + _owner.UID));
            return item;
        }

        public void RemoveEx(string uid)
        {
            MenuItem item = Root.Find(uid);
            if (item == null) return;
            item.Parent._items.Remove(item);
            Driver.Show("menu removed: " + uid);
        }

        public string GetAsXML()
        {
            var sb = new StringBuilder("<Application>");
            Write(sb);
            return sb.Append("</Application>").ToString();
        }

        private void Write(StringBuilder sb)
        {
            sb.Append("<Menus><action type=\"add\">");
            foreach (MenuItem m in _items)
            {
                sb.AppendFormat("<Menu Checked=\"{0}\" Enabled=\"{1}\" FatherUID=\"{2}\" Position=\"{3}\" String=\"{4}\" Type=\"{5}\" UniqueID=\"{6}\" Image=\"{7}\">",
                    m.Checked ? 1 : 0, m.Enabled ? 1 : 0, Esc(_owner?.UID), _items.IndexOf(m), Esc(m.String), (int)m.Type, Esc(m.UID), Esc(m.Image));
                if (m.SubMenus.Count > 0) m.SubMenus.Write(sb);
                sb.Append("</Menu>");
            }
            sb.Append("</action></Menus>");
        }

        private static string Esc(string s) => System.Security.SecurityElement.Escape(s ?? "");

        internal MenuItem Find(string uid)
        {
            foreach (MenuItem m in _items)
            {
                if (m.UID == uid) return m;
                MenuItem below = m.SubMenus.Find(uid);
                if (below != null) return below;
            }
            return null;
        }

        private static bool IsClientMenu(string uid) => uid != null && uid.Length > 0 && uid.All(char.IsDigit);

        /// <summary>&lt;Menus&gt;&lt;action type="add|remove"&gt;&lt;Menu FatherUID=".." UniqueID=".." .../&gt; from a batch.</summary>
        internal static void LoadXml(XmlElement menus, XmlElement result)
        {
            foreach (XmlElement action in menus.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "action"))
            {
                foreach (XmlElement menu in action.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Menu"))
                {
                    string uid = menu.GetAttribute("UniqueID");
                    try
                    {
                        if (action.GetAttribute("type") == "remove")
                        {
                            Root.RemoveEx(uid);
                            continue;
                        }
                        string father = menu.GetAttribute("FatherUID");
                        Menus parent = string.IsNullOrEmpty(father) ? Root : Root.Item(father).SubMenus;
                        int.TryParse(menu.GetAttribute("Position"), out int position);
                        parent.AddEx(new MenuCreationParams
                        {
                            UniqueID = uid, String = menu.GetAttribute("String"), Image = menu.GetAttribute("Image"),
                            Type = menu.GetAttribute("Type") == "" ? BoMenuType.mt_STRING : (BoMenuType)int.Parse(menu.GetAttribute("Type")),
                            Position = menu.GetAttribute("Position") == "" ? -1 : position,
                            Enabled = menu.GetAttribute("Enabled") != "0", Checked = menu.GetAttribute("Checked") == "1"
                        });
                        foreach (XmlElement sub in menu.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Menus"))
                        {
                            foreach (XmlElement child in sub.GetElementsByTagName("Menu"))
                                if (child.GetAttribute("FatherUID") == "") child.SetAttribute("FatherUID", uid);
                            LoadXml(sub, result);
                        }
                    }
                    catch (COMException ex)
                    {
                        BatchLoader.Error(result, ex.Message);
                    }
                }
            }
        }
    }

    public class MenuItem
    {
        internal MenuItem(Menus parent, string uid, string text, BoMenuType type)
        {
            Parent = parent;
            UID = uid;
            String = text;
            Type = type;
            SubMenus = new Menus(this);
        }

        internal Menus Parent { get; }
        public string UID { get; }
        public string String { get; set; }
        public BoMenuType Type { get; }
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public string Image { get; set; }
        public Menus SubMenus { get; }

        public void Activate() => Driver.ClickMenu(UID);
    }
}
