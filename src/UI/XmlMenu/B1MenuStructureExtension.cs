/*
 * Registers menu structures in the SAP Business One client. Structures are first merged by
 * B1MenuStructureController. If the merged total is under 7 menus, entries are added one by one
 * through B1MenuItem. Otherwise an XML batch from B1MenuFormatToXmlController is loaded, and the
 * batch results are checked for error elements. If any errors are found, or any exception is
 * thrown, the entries are added one by one instead. The one-by-one path filters structures and
 * entries with DisplayMenu. A separate method sorts the children of one parent by title,
 * recursively.
 */
using SBO.UI.XmlMenu.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using SBO.AddonLogic;
using SBO.Logging;

namespace SBO.UI.XmlMenu
{
    /// <summary>
    /// 
    /// </summary>
    public static class B1MenuStructureExtension
    {
        /// <summary>
        /// menuStructures will merge all structures into one big one, and if the option desktop/browser is set, will make sure it follows the settings as well.
        /// _For each structure in menuStructures the DisplayOption is checked again if this structure should be added to SAP_
        /// Children are also checked against the DisplayOption
        /// If you are having multiple B1MenuStructures then you can simply use List<B1MenuStructure>().AddMenuStructures()
        /// </summary>
        /// <param name="rootMenuStructure"></param>
        /// <param name="additionalStructures"></param>
        /// <returns></returns>
        public static void AddMenuStructure(this B1MenuStructure rootMenuStructure, params B1MenuStructure[] additionalStructures)
        {
            // The root structure is placed first, followed by the additional structures in the
            // order given, before merging.
            var c = new B1MenuStructureController();
            var menuItemStructure = new List<B1MenuStructure>();
            menuItemStructure.Add(rootMenuStructure);
            menuItemStructure.AddRange(additionalStructures);
            var mergedStructures = c.MergeAndCollectStuctures(menuItemStructure);

            // The threshold uses GetNumberOfMenusInStructure summed over the merged structures.
            // For example, two structures holding 3 menus each total 6 and are added one by one,
            // while a total of 7 or more goes through the XML batch.
            if (mergedStructures.Sum(x => x.GetNumberOfMenusInStructure()) < 7)
            {
                AddmenusOldWay(mergedStructures);
                return;
            }
            
            try
            {
                var format2B1Menu = new B1MenuFormatToXmlController();
                var menuStructure = format2B1Menu.CreateMenuStructure(mergedStructures);

                // The XML built for the whole merged set is loaded in a single batch call. Its
                // outcome is read afterwards through GetLastBatchResults.
                Connection.SboApplication.LoadBatchActions(ref menuStructure);
                
                // When the batch results contain errors, the whole merged set is added again one
                // by one, not just the entries that failed.
                if (!WasMenusSuccesfullyAdded())
                {
                    AddmenusOldWay(mergedStructures);
                }

            }
            catch (Exception e)
            {
                // This also catches failures from parsing the batch results. The status bar shows
                // only the exception message, while the log gets the full exception text.
                Notification.StatusbarWarning($"{Addon.AddonData.AddonHumanName}: Menu items could not be added via XML, so was applied the old way. Error: {e.Message}");
                Log.WriteDefaultLogEntry($"{Addon.AddonData.AddonHumanName}: Menu items could not be added via XML, so was applied the old way. Error: {e}");
              
                AddmenusOldWay(mergedStructures);
            }
        }

        /// <summary>
        /// List<B1MenuStructure>().AddMenuStructures() will combine the multiple B1MenuStructures into one if they use the same parent.
        /// _For each structure in menuStructures the DisplayOption is checked again if this structure should be added to SAP_
        /// Children are also checked against the DisplayOption
        /// </summary>
        /// <param name="menuStructures"></param>
        /// <returns></returns>
        public static void AddMenuStructures(this List<B1MenuStructure> menuStructures)
        {
            var c = new B1MenuStructureController();
            // Same flow as AddMenuStructure, using only the given list with no root structure
            // prepended.
            var mergedStructures = c.MergeAndCollectStuctures(menuStructures);

            if (mergedStructures.Sum(x => x.GetNumberOfMenusInStructure()) < 7)
            {
                AddmenusOldWay(mergedStructures);
                return;
            }

            try
            {
                var format2B1Menu = new B1MenuFormatToXmlController();
                var menuStructure = format2B1Menu.CreateMenuStructure(mergedStructures);

                Connection.SboApplication.LoadBatchActions(ref menuStructure);
                if (!WasMenusSuccesfullyAdded())
                {
                    AddmenusOldWay(mergedStructures);
                }
            }
            catch (Exception e)
            {
                Notification.StatusbarWarning($"{Addon.AddonData.AddonHumanName}: Menu items could not be added via XML, so was applied the old way. Error: {e.Message}");
                Log.WriteDefaultLogEntry($"{Addon.AddonData.AddonHumanName}: Menu items could not be added via XML, so was applied the old way. Error: {e}");
                AddmenusOldWay(mergedStructures);
            }
        }

        private static void AddmenusOldWay(List<B1MenuStructure> mergedStructures)
        {
            foreach (var menuItemStructure in mergedStructures)
            {
                // A structure hidden by its display option skips its entire child tree. Otherwise,
                // its children are attached under the existing menu found by the structure's
                // Parent uid.
                if (DisplayMenu(menuItemStructure.DisplayOption))
                {
                    AddSubMenus(B1MenuItem.GetMenuItem(menuItemStructure.Parent), menuItemStructure.Children);
                }
            }
        }

        private static bool DisplayMenu(B1MenuEntryDisplayOptions displayOption)
        {
            // The first check passes whenever every bit of Default is set in displayOption,
            // regardless of client type.
            if ((displayOption & B1MenuEntryDisplayOptions.Default) == B1MenuEntryDisplayOptions.Default)
            {
                return true;
            }

            // If the Default check fails, BrowserAccess matches only when the add-on runs under
            // browser access, and Desktop matches only when it does not. A value carrying both
            // flags therefore passes in either client. If none of the checks match, the result is
            // false.
            if ((displayOption & B1MenuEntryDisplayOptions.BrowserAccess) == B1MenuEntryDisplayOptions.BrowserAccess && Addon.IsBrowserAccess())
            {
                return true;
            }

            if ((displayOption & B1MenuEntryDisplayOptions.Desktop) == B1MenuEntryDisplayOptions.Desktop && !Addon.IsBrowserAccess())
            {
                return true;
            }

            return false;
        }

        private static void AddSubMenus(B1MenuItem menuItem, List<B1MenuEntry> children)
        {
            foreach (var child in children)
            {
                // A hidden entry is skipped together with all of its descendants.
                if (DisplayMenu(child.DisplayOption))
                {
                    if (child.Children.Count > 0)
                    {
                        // An entry with children becomes a header, and the returned header becomes
                        // the parent for the recursive call. The overload with a position is used
                        // only when Position has a value.
                        AddSubMenus(child.Position != null ? menuItem.AddMenuHeader(child.UniqueUid, child.Title, child.Position.Value, child.Image) : menuItem.AddMenuHeader(child.UniqueUid, child.Title, child.Image), child.Children);
                    }
                    else
                    {
                        // Leaf entries become plain menu items, again with the position overload
                        // only when Position is set.
                        if (child.Position != null)
                        {
                            menuItem.AddMenuItem(child.UniqueUid, child.Title, child.Position.Value, child.Image);
                        }
                        else
                        {
                            menuItem.AddMenuItem(child.UniqueUid, child.Title, child.Image);
                        }
                    }
                }
            }
        }

        private static bool WasMenusSuccesfullyAdded()
        {
            var batchResults = Connection.SboApplication.GetLastBatchResults();
            var doc = new XmlDocument();
            // LoadXml throws on malformed results, and that exception lands in the caller's catch,
            // which then adds the menus one by one.
            doc.LoadXml(batchResults);
            var errors = doc.GetElementsByTagName("error");
            // Each error element produces its own log entry listing all of that element's
            // attributes as name: value lines.
            for (int i = 0; i < errors.Count; i++)
            {

                var att = errors[i].Attributes;
                var manu = new StringBuilder();
                manu.AppendLine("Error trying to add menu item using XMl");
                if (att != null)
                {
                    for (var index = 0; index < att.Count; index++)
                    {
                        var attribute = att[index];
                        var name = attribute.Name;
                        var value = attribute.InnerText;
                        manu.AppendLine($"{name}: {value}");
                    }
                }
                Log.WriteDefaultLogEntry(manu.ToString());
            }

            if (errors.Count > 0)
            {
                // At most one warning is shown, however many error elements were found.
                Notification.StatusbarWarning($"{Addon.AddonData.AddonHumanName}: Menu items could not be added via XML, so was applied the old way");
            }
            return errors.Count == 0;
        }

        /// <summary>
        /// Always call this after AddMenuStructure() or AddMenuStructures(). This will only affect the sorting in the UI.
        /// </summary>
        /// <param name="menuStructures"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static List<B1MenuStructure> MergeAndSortStrucureByTitle(this List<B1MenuStructure> menuStructures, string uid)
        {
            var c = new B1MenuStructureController();
            // The structures are merged again, and only the first merged structure whose Parent
            // equals uid is sorted. If none matches, the merged list is returned unsorted. This
            // method does not register any menus itself.
            var mergedStructures = c.MergeAndCollectStuctures(menuStructures);
            var x = mergedStructures.FirstOrDefault(y => y.Parent == uid);
            if (x != null)
            {

                // OrderBy is stable and uses the default string comparer. Entries with equal
                // titles keep their relative order.
                var orderBy = x.Children.OrderBy(y => y.Title).ToList();
                // The sorted copy replaces the list through the internal setter.
                x.Children = orderBy;

                foreach (var child in x.Children)
                {
                    SortSubMenusByName(child);
                }
            }

            return mergedStructures;
        }

        private static void SortSubMenusByName(B1MenuEntry menuEntry)
        {
            // Leaves are left untouched. Every level below a header is sorted the same way, down
            // to the deepest entries.
            if (menuEntry.Children.Count > 0)
            {
                var orderBy = menuEntry.Children.OrderBy(y => y.Title).ToList();
                menuEntry.Children = orderBy;
                foreach (var child in menuEntry.Children)
                {
                    SortSubMenusByName(child);
                }
            }
        }
    }
}
