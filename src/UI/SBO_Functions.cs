/*
 * Wraps SAPbouiCOM menu items and progress bars around the application held in
 * Connection.SboApplication, so Connection.Connect must have succeeded first. B1MenuItem either
 * resolves an existing menu by UID, passing UIDs that start with BEAS through a correction helper,
 * or creates children under its own submenus through CreateMenuItem. CreateMenuItem reuses an item
 * of the same type, replaces one of a different type, and retries COM failures. Static helpers map
 * object types, form types, user-defined tables and user queries to menu UIDs, either by fixed
 * tables or by scanning submenu text and XML. B1Progressbar clears the status bar and then drives
 * a single progress bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using System.Xml;
using System.Threading;
using System.Xml.Linq;
using SBO.DataAccess;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Logging;

namespace SBO.UI
{
    /// <summary>
    /// Summary description for B1MenuItem.
    /// </summary>
    public class B1MenuItem
    {
        /// <summary>
        /// Lock that serializes CreateMenuItem. All creations share the one cached params object
        /// and the image flag, so they must not overlap.
        /// </summary>
        private static readonly object ThisObject = new object();

        /// <summary>
        /// One MenuCreationParams object reused by every creation. Each call overwrites its type,
        /// UID, string and position. Its image is cleared only through the flag below.
        /// </summary>
        private static MenuCreationParams _menuCreationParams;
        /// <summary>
        /// This boolean helps in an attempt to find a workaround to a bug in SBO
        /// when the last menu item added was creating with a bitmap, the next item added without an image
        /// wouldnt be correct
        /// Seems somehow an image object needed to be tied to the menuitemcreationparams
        /// </summary>
        private static bool _imageWasSetInLastMenuItem;

        /// <summary>
        /// Resolves an existing item. Throws MenuItemNotFoundException when the corrected UID is
        /// absent, and MenuNullException when the lookup returns null.
        /// </summary>
        public B1MenuItem(string menuUid)
        {
            menuUid = CorrectBeasMenuUids(menuUid);

            Menus menus = Connection.SboApplication.Menus;

            if (!menus.Exists(menuUid))
            {
                throw new MenuItemNotFoundException(menuUid);
            }
            InnerMenuItem = menus.Item(menuUid);
            if (InnerMenuItem == null)
            {
                throw new MenuNullException();
            }
            return;
        }

        /// <summary>
        /// Wraps an item that was already obtained, such as the result of AddEx. A null argument
        /// raises MenuNullException, which CreateMenuItem catches in order to recover.
        /// </summary>
        public B1MenuItem(MenuItem menuItem)
        {
            if (menuItem != null)
            {
                InnerMenuItem = menuItem;
                return;
            }
            throw new MenuNullException();

        }

        public MenuItem InnerMenuItem { get; private set; }


        /// <summary>
        /// Builds a new wrapper on every access, so each read repeats the lookup and can throw
        /// MenuItemNotFoundException.
        /// </summary>
        public static B1MenuItem MainMenu { get { return new B1MenuItem("43520"); } }

        public string Image
        {
            get { return InnerMenuItem.Image; }
            set { InnerMenuItem.Image = value; }
        }

        public string String
        {
            get { return InnerMenuItem.String; }
            set { InnerMenuItem.String = value; }
        }

        public string Uid { get { return InnerMenuItem.UID; } }

        /// <summary>
        /// Reads SubMenus up to three times, pausing 10 ms before each retry. An exception from the
        /// third attempt propagates to the caller.
        /// </summary>
        public Menus SubMenus
        {
            get
            {
                try
                {
                    return InnerMenuItem.SubMenus;
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        return InnerMenuItem.SubMenus;
                    }
                    catch
                    {
                        Thread.Sleep(10);
                        return InnerMenuItem.SubMenus;
                    }
                }
            }
        }

        public bool Enabled
        {
            get { return InnerMenuItem.Enabled; }
            set { InnerMenuItem.Enabled = value; }
        }

        public bool Checked
        {
            get { return InnerMenuItem.Checked; }
            set { InnerMenuItem.Checked = value; }
        }

        public BoMenuType Type { get { return InnerMenuItem.Type; } }

        ~B1MenuItem()
        {
            InnerMenuItem = null;
            GC.Collect();
        }


        /// <summary>
        /// Returns the collection that the Add methods create children in. If SubMenus is null, the
        /// item is looked up again by UID. If the collection is still null, SubMenusNullException
        /// is thrown with the UID and type. Each of those reads is guarded, so a failing read
        /// leaves an empty UID or the separator type in the exception.
        /// </summary>
        private Menus GetInnerSubMenus()
        {
            Menus menus = SubMenus;
            if (menus != null)
                return menus;

            menus = GetMenuItem(InnerMenuItem.UID).SubMenus;
            if (menus == null)
            {
                string uid = String.Empty;
                BoMenuType type = BoMenuType.mt_SEPERATOR;
                try
                {
                    uid = InnerMenuItem.UID;
                }
                catch
                {
                }

                try
                {
                    type = InnerMenuItem.Type;
                }
                catch
                {
                }
                throw new SubMenusNullException(uid, type);
            }
            return menus;
        }

        /// <summary>
        /// Creates or reuses the item menuUid inside menus. An existing item of the same type is
        /// returned as is, without applying title, image or position. One of another type is
        /// removed and re-added. A position of -1 appends: with four children already present, the
        /// new item gets position 4. A COMException is retried by recursion while retryCount is
        /// below 3, so at most four attempts are made before it is rethrown with the UID added.
        /// </summary>
        internal static B1MenuItem CreateMenuItem(string menuUid,
            string title,
            string image,
            int position,
            BoMenuType type,
            Menus menus,
            int retryCount = 0)
        {
            Log.WriteExtendedDefaultLogEntry("Start Creating menu item " + title, ExtendedLogCategory.BusinessLogic);
            lock (ThisObject)
            {
                Application application = SBO.UI.Connection.SboApplication;
                Menus applicationMenus = application.Menus;

                // The check runs against the whole application's menus, not just menus. An item
                // with this UID under any parent therefore counts as existing.
                if (ExistsMenuitem(applicationMenus, menuUid))
                {
                    B1MenuItem existing = new B1MenuItem(menuUid);
                    if (existing.Type == type)
                    {
                        return existing;
                    }
                    else
                    {
                        Log.WriteDefaultLogEntry("Existing menuitem " + menuUid + " was not correct type so needed to be removed and re-added", LogEntryType.Warning);
                        RemoveMenuItem(menuUid);
                    }

                }

                // Fetched only after any removal, and while holding the lock that guards the
                // shared object.
                MenuCreationParams menuItemParams = GetMenuCreationParams(application);

                Menus theMenus = menus;
                menuItemParams.Type = type;
                menuItemParams.UniqueID = menuUid;
                // A null title becomes empty. Separators are always created with a null title.
                menuItemParams.String = title ?? string.Empty;

                // An image path that does not exist on disk is silently ignored. When an image is
                // set, the flag is raised so the next GetMenuCreationParams call clears the image.
                if (!string.IsNullOrEmpty(image))
                {
                    if (System.IO.File.Exists(image))
                    {
                        _imageWasSetInLastMenuItem = true;
                        menuItemParams.Image = image;
                    }
                }
                menuItemParams.Position = position != -1 ? position : theMenus.Count;

                try
                {
                    // Wrapping the AddEx result in the MenuItem constructor turns a null return
                    // into MenuNullException.
                    return new B1MenuItem(theMenus.AddEx(menuItemParams));
                }
                catch (MenuNullException mne)
                {
                    // If the item exists despite the null result, it is treated as created and
                    // fetched by UID. Otherwise a plain Exception is thrown.
                    if (!ExistsMenuitem(applicationMenus, menuUid))
                        throw new Exception("Error adding menuitem with uid " + menuUid + " (" + mne + ")");

                    Log.WriteDefaultLogEntry("Recovered from B1Menuitem " + menuUid + " Add error (" + mne.Message + ")", LogEntryType.Warning);
                    return new B1MenuItem(menuUid);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    if (retryCount < 3)
                    {
                        Log.WriteDefaultLogEntry("Could not create menu item. Going to retry. Retry count: " + retryCount);
                        retryCount++;
                        // The recursive call runs while still inside the lock, which works because
                        // Monitor locks are re-entrant for the same thread. Each retry logs again
                        // and repeats the existence check.
                        return CreateMenuItem(menuUid, title, image, position, type, menus, retryCount);
                    }
                    throw new System.Runtime.InteropServices.COMException("Error adding menuitem with uid: " + menuUid + " (" + ex.Message + ")", ex);
                }
                finally
                {
                    // Runs on every exit, including the catch paths, so each nested retry writes
                    // its own end entry.
                    Log.WriteExtendedDefaultLogEntry("End Creating menu item " + title, ExtendedLogCategory.BusinessLogic);
                }
            }
        }

        /// <summary>
        /// Creates the shared params object lazily on first use. If the previous creation set an
        /// image, Image is cleared and the flag reset before the object is handed out. Callers must
        /// hold ThisObject.
        /// </summary>
        private static MenuCreationParams GetMenuCreationParams(Application application)
        {
            if (_menuCreationParams==null)
            {
                _menuCreationParams = (MenuCreationParams)application.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);
            }

            if (_imageWasSetInLastMenuItem)
            {
                // Reset icon to avoid current bug (see comment on "_imageWasSetInLastMenuItem" variable for more info)
                _menuCreationParams.Image = string.Empty;
                _imageWasSetInLastMenuItem = false;
            }


            return _menuCreationParams;
        }

        /// <summary>
        /// Uses the same three-attempt pattern as SubMenus: up to two retries after 10 ms pauses,
        /// and the last exception propagates.
        /// </summary>
        private static bool ExistsMenuitem(Menus applicationMenus, string menuUid)
        {
            try
            {
                return applicationMenus.Exists(menuUid);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    return applicationMenus.Exists(menuUid);
                }
                catch
                {
                    Thread.Sleep(10);
                    return applicationMenus.Exists(menuUid);
                }
            }
        }

        /// <summary>
        /// Adds a popup child under this item. The shorter overloads default position to -1
        /// (append) and image to empty (none).
        /// </summary>
        public B1MenuItem AddMenuHeader(string menuUid,
                  string title,
                  int position,
                  string image)
        {

            return CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_POPUP, GetInnerSubMenus());
        }

        public B1MenuItem AddMenuHeader(string menuUid,
          string title,
          string image)
        {
            return this.AddMenuHeader(menuUid, title, -1, image);
        }

        public B1MenuItem AddMenuHeader(string menuUid,
          string title,
          int position)
        {
            return this.AddMenuHeader(menuUid, title, position, string.Empty);
        }

        public B1MenuItem AddMenuHeader(string menuUid,
            string title)
        {
            return this.AddMenuHeader(menuUid, title, -1, string.Empty);
        }

        /// <summary>
        /// Adds a string entry under this item. The shorter overloads pass position -1 or a null
        /// image.
        /// </summary>
        public B1MenuItem AddMenuItem(string menuUid,
           string title,
           int position,
           string image)
        {
            return CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_STRING, GetInnerSubMenus());
        }

        public B1MenuItem AddMenuItem(string menuUid,
            string title,
            string image)
        {
            return CreateMenuItem(menuUid, title, image, -1, BoMenuType.mt_STRING, GetInnerSubMenus());
        }

        public B1MenuItem AddMenuItem(string menuUid,
          string title,
          int position)
        {
            return CreateMenuItem(menuUid, title, null, position, BoMenuType.mt_STRING, GetInnerSubMenus());
        }

        public B1MenuItem AddMenuItem(string menuUid,
            string title)
        {
            return this.AddMenuItem(menuUid, title, -1);
        }

        /// <summary>
        /// Adds a separator with no title and no image. Without a position it is appended.
        /// </summary>
        public B1MenuItem AddSeperator(string menuUid,
          int position)
        {
            return CreateMenuItem(menuUid, null, null, position, BoMenuType.mt_SEPERATOR, GetInnerSubMenus());
        }



        public B1MenuItem AddSeperator(string menuUid)
        {
            return this.AddSeperator(menuUid, -1);
        }

        /// <summary>
        /// Unlike ActivateToolbar, the UID first goes through CorrectBeasMenuUids. A missing UID
        /// raises MenuItemNotFoundException instead of calling the application.
        /// </summary>
        public static void ActivateMenuItem(string menuUid)
        {
            menuUid = CorrectBeasMenuUids(menuUid);

            Application application = SBO.UI.Connection.SboApplication;

            if (application.Menus.Exists(menuUid))
            {
                application.ActivateMenuItem(menuUid);
                return;
            }
            throw new MenuItemNotFoundException(menuUid);
        }

        /// <summary>
        /// The UID is used exactly as given, with no BEAS correction.
        /// </summary>
        public static void ActivateToolbar(string menuUid)
        {
            Application application = SBO.UI.Connection.SboApplication;

            if (application.Menus.Exists(menuUid))
            {
                application.ActivateToolbar(menuUid);
                return;
            }
            throw new MenuItemNotFoundException(menuUid);
        }

        /// <summary>
        /// Does nothing when the UID is absent. If RemoveEx fails, it is tried once more only if
        /// the item still exists, and a second failure propagates.
        /// </summary>
        public static void RemoveMenuItem(string menuUid)
        {
            Menus applicationMenus = SBO.UI.Connection.SboApplication.Menus;
            if (applicationMenus.Exists(menuUid))
            {
                try
                {
                    applicationMenus.RemoveEx(menuUid);
                }
                catch
                {
                    if (applicationMenus.Exists(menuUid))
                        applicationMenus.RemoveEx(menuUid);
                }
            }
        }

        public static B1MenuItem GetMenuItem(string menuUid)
        {
            menuUid = CorrectBeasMenuUids(menuUid);

            return new B1MenuItem(menuUid);
        }

        /// <summary>
        /// On failure, rethrows as a COMException naming the item's UID and text and the active
        /// form's title and type. The original exception is kept as the inner exception.
        /// </summary>
        public void Activate()
        {
            try
            {
                InnerMenuItem.Activate();
            }
            catch (Exception e)
            {
                var form = B1Form.ActiveForm;
                throw new System.Runtime.InteropServices.COMException("Could not Activate MenuUid: " + this.InnerMenuItem.UID + " (" + this.InnerMenuItem.String + ") on Form: " + form.Title + " (" + form.TypeEx + ") Inner: " + e.Message, e);
            }
        }

        /// <summary>
        /// These nested structs only group shortcuts. Every property builds a fresh wrapper per
        /// access and throws if its UID is missing.
        /// </summary>
        public struct Favorits
        {

            public static B1MenuItem Addons { get { return new B1MenuItem("43523"); } }
            public static B1MenuItem ExchangeRatesAndIndexes { get { return new B1MenuItem("3333"); } }
        }
        public struct TopmenuSections
        {
            public static B1MenuItem Files { get { return new B1MenuItem("512"); } }
            public static B1MenuItem Edit { get { return new B1MenuItem("768"); } }
            public static B1MenuItem View { get { return new B1MenuItem("40960"); } }
            public static B1MenuItem Data { get { return new B1MenuItem("1280"); } }
            public static B1MenuItem Goto { get { return new B1MenuItem("5888"); } }
            public static B1MenuItem Modules { get { return new B1MenuItem("43520"); } }
            public static B1MenuItem Tools { get { return new B1MenuItem("4864"); } }
            public static B1MenuItem Window { get { return new B1MenuItem("1024"); } }
            public static B1MenuItem Help { get { return new B1MenuItem("43564"); } }
            public static B1MenuItem PrintLayoutDesigner { get { return new B1MenuItem("129"); } }

        }

        public struct MainMenuSections
        {
            public static B1MenuItem Adminstration { get { return new B1MenuItem("3328");} }
            public static B1MenuItem Financials { get { return new B1MenuItem("1536"); } }
            public static B1MenuItem SalesOpportunities { get { return new B1MenuItem("2560"); } }
            public static B1MenuItem Sales { get { return new B1MenuItem("2048"); } }
            public static B1MenuItem Purchasing { get { return new B1MenuItem("2304"); } }
            public static B1MenuItem BusinessPartners { get { return new B1MenuItem("43535"); } }
            public static B1MenuItem Banking { get { return new B1MenuItem("43537"); } }
            public static B1MenuItem Inventory { get { return new B1MenuItem("3072"); } }
            public static B1MenuItem Production
            {
                get
                {
                    // Checked among the main menu's submenus first, so a missing header produces
                    // an explanatory exception rather than MenuItemNotFoundException.
                    if (!ExistsMenuitem(MainMenu.SubMenus, "4352"))
                            throw new Exception(
                                "Header menuitem for Production not found. Most likely due to the fact it is hidden using Administration > System Initialization > General Settings > Hide Functions");

                        return new B1MenuItem("4352");
                }
            }
            public static B1MenuItem Mrp
            {
                get {
                        if (!ExistsMenuitem(MainMenu.SubMenus, "43543"))
                            throw new Exception(
                                      "Header menuitem for MRP not found. Most likely due to the fact it is hidden using Administration > System Initialization > General Settings > Hide Functions");
                
                        return new B1MenuItem("43543");
                    }
            }
            public static B1MenuItem Service { get { return new B1MenuItem("3584"); } }
            public static B1MenuItem HumanResources { get { return new B1MenuItem("43544"); } }
            public static B1MenuItem Reports { get { return new B1MenuItem("43545"); } }


        }

        /// <summary>
        /// Finds the menu entry for a saved user query. It reads the query's name and category from
        /// OUQR joined to OQCN, excluding category -2, and returns null if no row matches. It then
        /// searches the XML of item 53248's submenus for a Type 2 node whose text equals the
        /// category, and collects that node's Type 1 entries. An exact name match wins; otherwise
        /// the longest entry that the query name starts with is used. Errors are logged and yield
        /// null.
        /// </summary>
        public static B1MenuItem GetMenuItemForUserQuery(int queryId)
        {
          StringBuilder sb = new StringBuilder();
          sb.AppendFormat(" SELECT");
          sb.AppendFormat(" T0.QName,");
          sb.AppendFormat(" T1.CatName");
          sb.AppendFormat(" FROM OUQR T0");
          sb.AppendFormat(" JOIN OQCN T1 ON T0.QCategory = T1.CategoryId");
          sb.AppendFormat(" WHERE T0.QCategory <> -2 AND T0.IntrnalKey = @QueryId");


            // The query id is bound as a parameter rather than formatted into the SQL text.
            B1RecordsetCommand c = new B1RecordsetCommand(sb);
            c.AddParameter("@QueryId", queryId);

            var rs = c.Execute();
            
            if (rs.RecordCount == 0)
            {
              return null;
            }
          string queryname = rs.GetValueAsString("QName");
          string querycategory = rs.GetValueAsString("CatName");
          B1MenuItem hm = GetMenuItem("53248");
          try
          {
            var xdoc = new XmlDocument();
            xdoc.LoadXml(hm.SubMenus.GetAsXML());

            //GÅ igennem alle menupunkteter
            XmlNodeList nodelist = xdoc.GetElementsByTagName("Menu");
            // GetElementsByTagName searches recursively, so Menu elements at every depth are
            // visited here, not just the top level.
            for (int i = 0; i < nodelist.Count; i++)
            {
                XmlNode n = nodelist[i];

                //Hent String fra typen
                string nodestring = FixXmlSpecialChars(n.Attributes["String"].Value);
                string nodetype = n.Attributes["Type"].Value;

                //Find typen  Mulitverdi og som den typen der svarer til Kategorien
                if (nodestring == querycategory && nodetype == "2")
                {
                    // Also recursive, so entries inside nested popups of the matching category are
                    // collected too.
                    XmlNodeList l = ((XmlElement)n).GetElementsByTagName("Menu");

                    Dictionary<string, string> list = new Dictionary<string, string>();

                    //Opret en liste af alle typen inde i kategerien.
                    for (int j = 0; j < l.Count; j++)
                    {
                        XmlNode hn = l[j];

                        string hnstring = FixXmlSpecialChars(hn.Attributes["String"].Value);
                        if (hn.Attributes["Type"].Value == "1")
                        {
                            //tilføj type til listen.
                            string uid = hn.Attributes["UniqueID"].Value;
                            // A repeated UniqueID makes Dictionary.Add throw; the outer catch then
                            // logs the error and the method returns null.
                            list.Add(uid, hnstring);
                        }
                    }

                    //sotere på længste navn først
                    list = list.OrderByDescending(x => x.Value.Length).ToDictionary(x => x.Key, y => y.Value);

                    // Opret fuld match
                    var match = list.FirstOrDefault(x => x.Value == queryname);
                    // KeyValuePair is a struct, so when nothing matches FirstOrDefault yields a
                    // default pair whose Key is null.
                    if (match.Key != null)
                        return new B1MenuItem(match.Key);

                    // Opret "starter med" match
                    var match2 = list.FirstOrDefault(x => queryname.StartsWith(x.Value));
                    if (match2.Key != null)
                        return new B1MenuItem(match2.Key);

                    
                }
            }
          }
          catch (Exception e)
          {
            Log.WriteDefaultLogEntry("Error getting menu: (" + e.Message + ")");
          }

          return null;
        }

        /// <summary>
        /// Replaces only the &amp;amp;, &amp;gt; and &amp;lt; sequences before comparing menu text
        /// with the query and category names. Other entities are left as they are.
        /// </summary>
        private static string FixXmlSpecialChars(string p)
        {
            return p.Replace("&amp;", "&").Replace("&gt;", ">").Replace("&lt;", "<");
        }

        /// <summary>
        /// Fixed lookup from an object type code to a menu UID. Any code not listed throws
        /// ArgumentException.
        /// </summary>
        public static string GetMenuUidFromObjectType(string objectType)
        {
            switch (objectType)
            {
                case "13":
                    return "2053";
                case "14":
                    return "2055";
                case "15":
                    return "2051";
                case "16":
                    return "2052";
                case "234000032":
                    return "2474";
                case "234000031":
                    return "2218";
                case "17":
                    return "2050";
                case "23":
                    return "2049";
                case "18":
                    return "2308";
                case "19":
                    return "2309";
                case "20":
                    return "2306";
                case "21":
                    return "2307";
                case "22":
                    return "2305";
                case "540000006":
                    return "39698";
                case "4":
                    return "3073";
                case "2":
                    return "2561";
                case "203":
                    return "2071";
                case "204":
                    return "2317";
                case "202":
                    return "4369";
                case "33":
                    return "2563";
                default:
                    throw new ArgumentException("Object type is not yet implemented", "objectType");
            }
        }

        /// <summary>
        /// Enum counterpart of the string overload, covering a subset of the same UIDs. Any value
        /// not listed throws ArgumentException.
        /// </summary>
        public static string GetMenuUidFromObjectType(SAPbobsCOM.BoObjectTypes objectType)
        {
            switch (objectType)
            {
                case SAPbobsCOM.BoObjectTypes.oInvoices:
                    return "2053";
                case SAPbobsCOM.BoObjectTypes.oCreditNotes:
                    return "2055";
                case SAPbobsCOM.BoObjectTypes.oDeliveryNotes:
                    return "2051";
                case SAPbobsCOM.BoObjectTypes.oReturns:
                    return "2052";
                case SAPbobsCOM.BoObjectTypes.oOrders:
                    return "2050";
                case SAPbobsCOM.BoObjectTypes.oQuotations:
                    return "2049";
                case SAPbobsCOM.BoObjectTypes.oPurchaseInvoices:
                    return "2308";
                case SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes:
                    return "2309";
                case SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes:
                    return "2306";
                case SAPbobsCOM.BoObjectTypes.oPurchaseReturns:
                    return "2307";
                case SAPbobsCOM.BoObjectTypes.oPurchaseQuotations:
                    return "39698";
                case SAPbobsCOM.BoObjectTypes.oPurchaseOrders:
                    return "2305";
                case SAPbobsCOM.BoObjectTypes.oBusinessPartners:
                    return "2561";
                case SAPbobsCOM.BoObjectTypes.oItems:
                    return "3073";
                default:
                    throw new ArgumentException("Object type is not yet implemented", "objectType");
            }
        }

        /// <summary>
        /// Maps form types onto the same UIDs, with "60090" and "179" sharing one. Any type not
        /// listed throws ArgumentException.
        /// </summary>
        public static string GetMenuUidFromFormType(string formtype)
        {
            switch (formtype)
            {
                case "133":
                    return "2053";
                case "60090":
                case "179":
                    return "2055";
                case "140":
                    return "2051";
                case "180":
                    return "2052";
                case "139":
                    return "2050";
                case "149":
                    return "2049";
                case "141":
                    return "2308";
                case "181":
                    return "2309";
                case "143":
                    return "2306";
                case "182":
                    return "2307";
                case "142":
                    return "2305";
                case "540000988":
                    return "39698";
                case "134":
                    return "2561";
                case "150":
                    return "3073";
                default:
                    throw new ArgumentException("Object type is not yet implemented", "formtype");
            }
        }


        /// <summary>
        /// Scans only the direct children of item 51200 for text that starts with the table UID
        /// followed by a space, ignoring case. For example, "abc" matches "ABC - Name" but not
        /// "ABCD - Name". Returns the first matching UID, or null if none matches.
        /// </summary>
        public static string GetMenuUidFromUserdefinedTable(string tableUid)
        {
            string ret = null;
            Menus mainMenu = B1MenuItem.GetMenuItem("51200").SubMenus;

            for (int i = 0; i < mainMenu.Count; i++)
            {
                MenuItem mItem = mainMenu.Item(i);
                if (mItem.String.ToUpperInvariant().StartsWith(tableUid.ToUpperInvariant() + " "))
                {
                    ret = mItem.UID;
                    break;
                }
            }
            GC.Collect();

            return ret;
        }

        public static string GetMenuUidFromUserdefinedTableEx(string tableUid)
        {
            string ret = null;
            Menus mainMenu = B1MenuItem.GetMenuItem("51200").SubMenus;

            for (int i = 0; i < mainMenu.Count; i++)
            {
                MenuItem mItem = mainMenu.Item(i);

                // The text is upper-cased and split at hyphens, and only the part before the first
                // hyphen is compared. For "ABC - Name" that part is "ABC ", which becomes "ABC"
                // once its last character is removed.
                var breaks = mItem.String.ToUpperInvariant().Split('-');
                if (breaks.Length > 1)
                {

                    var tbService = breaks[0];

                    // The part must be longer than two characters. It is compared exactly with
                    // tableUid as given, without upper-casing tableUid.
                    if (tbService.Length > 2 && tbService.Remove(tbService.Length - 1, 1).Equals(tableUid))
                    {
                        ret = mItem.UID;
                        break;
                    }
                }
            }
            GC.Collect();

            return ret;
        }

        /// <summary>
        /// Same prefix scan as GetMenuUidFromUserdefinedTable, but over the direct children of item
        /// 47616.
        /// </summary>
        public static string GetMenuUidFromDefaultForm(string formUid)
        {
            string ret = null;
            Menus mainMenu = B1MenuItem.GetMenuItem("47616").SubMenus;

            for (int i = 0; i < mainMenu.Count; i++)
            {
                MenuItem mItem = mainMenu.Item(i);
                if (mItem.String.ToUpperInvariant().StartsWith(formUid.ToUpperInvariant() + " "))
                {
                    ret = mItem.UID;
                    break;
                }
            }
            GC.Collect();

            return ret;
        }

        public static string GetNameOfMenuitem(string menuUid)
        {
            menuUid = CorrectBeasMenuUids(menuUid);

            // Removes every ampersand from the item's text, so "&File" becomes "File".
            return GetMenuItem(menuUid).String.Replace("&", string.Empty);
        }

        /// <summary>
        /// Checks if the given menu Uid exists in the menu structure
        /// </summary>
        /// <param name="menuUid">Menu Uid to check for</param>
        /// <returns>True if the Uid exists - false if not</returns>
        public static bool ExistMenuItem(string menuUid)
        {
            menuUid = CorrectBeasMenuUids(menuUid);
            return Connection.SboApplication.Menus.Exists(menuUid);
        }

        /// <summary>
        /// Checks if the given menu Uid is a beas one - if true then may need to correct the user number part of the menu uid
        /// </summary>
        /// <param name="menuUid">Menu Uid to check</param>
        /// <returns>Menu Uid. Either the given one or a corrected one</returns>
        private static string CorrectBeasMenuUids(string menuUid)
        {
            // Only UIDs starting with BEAS, in any case, reach the helper. If TryCorrectMenuUid
            // returns false, the UID is returned unchanged.
            if (menuUid.ToUpperInvariant().StartsWith("BEAS"))
            {
                string correctedMenuUid;
                if (new BeasMenuItemCorrectionHelper(new BestPossibleConnectionContext()).TryCorrectMenuUid(menuUid, out correctedMenuUid))
                {
                    menuUid = correctedMenuUid;
                }
            }

            return menuUid;
        }
    }

    /// <summary>
    /// Wraps one status-bar progress bar, which is created in the constructor and driven through
    /// Value, Text and the Increment methods until Stop.
    /// </summary>
    public class B1Progressbar
    {
        public B1Progressbar(string text,
            int maximum,
            bool stoppable)
        {
            // Clear the statusbar
            Notification.StatusbarClear();

            // The status bar is cleared just before this, so the bar starts on an empty status
            // line.
            InnerProgressBar = Connection.SboApplication.StatusBar.CreateProgressBar(text, maximum, stoppable);
        }
        public ProgressBar InnerProgressBar { get; private set; }

        ~B1Progressbar()
        {
            InnerProgressBar = null;
            GC.Collect();
        }

        public int Value
        {
            get { return InnerProgressBar.Value; }
            set { InnerProgressBar.Value = value; }
        }
        public int Maximum
        {
            get { return InnerProgressBar.Maximum; }
            set { InnerProgressBar.Maximum = value; }
        }

        public string Text
        {
            get { return InnerProgressBar.Text; }
            set { InnerProgressBar.Text = value; }
        }

        /// <summary>
        /// Returns the value from before the step: 5 becomes 6 and 5 is returned.
        /// </summary>
        public int Increment()
        {
            var prg = InnerProgressBar;
            int ret = prg.Value;
            prg.Value = ret + 1;
            return ret;
        }
        /// <summary>
        /// Unlike Increment(), this returns the new value: 5 with an increment of 3 returns 8. A
        /// negative increment lowers the value.
        /// </summary>
        public int Increment(int increment)
        {
            var prg = InnerProgressBar;
            return prg.Value = prg.Value + increment;
        }

        public void Stop()
        {
            InnerProgressBar.Stop();
        }
    }

}
