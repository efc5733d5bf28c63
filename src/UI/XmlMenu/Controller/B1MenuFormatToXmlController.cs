using SBO.AddonLogic;
using SBO.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SBO.UI.XmlMenu.Controller
{
  /// <summary>
  /// Is converting a B1MenuStructure into xml based on the structure described here: http://goo.gl/dIC3Wb#3.2.0.18_Adding_Batch_Actions
  /// </summary>
  public class B1MenuFormatToXmlController
  {
    #region Helper methods for xml

    /// <summary>
    /// Builds XML for the children not yet present in the client; children that already exist and
    /// have their own children go into existingMenus, to be handled after this pass.
    /// </summary>
    private string AddMenusToStructure(string menusAsXml, List<B1MenuEntry> children, string parentUid, List<B1MenuEntry> existingMenus)
    {
      var xml = new StringBuilder();
      foreach (var child in children)
      {
        if (DisplayMenu(child.DisplayOption))
        {
          if (!MenuExists(menusAsXml, child))
          {
            var imagePath = child.Image;
            // The image path is sent empty when no file exists at that path.
            if (!File.Exists(imagePath))
            {
              imagePath = string.Empty;
            }
            var numberOfChildren = child.Children.Count;

            // Type is 1 for a plain item and 2 for a popup with children. A null position is
            // written as an empty attribute.
            xml.AppendFormat("<Menu Checked=\"{0}\" Enabled=\"{1}\" FatherUID=\"{2}\" Position=\"{3}\" String=\"{4}\" Type=\"{5}\" UniqueID=\"{6}\" Image=\"{7}\">", child.Checked ? "1" : "0", child.Enabled ? "1" : "0", TransformIllegalXmlChars(parentUid), child.Position, TransformIllegalXmlChars(child.Title), numberOfChildren == 0 ? Convert.ToInt32(1) : Convert.ToInt32(2), TransformIllegalXmlChars(child.UniqueUid), TransformIllegalXmlChars(imagePath));

            if (numberOfChildren > 0)
            {
              xml.AppendFormat("<Menus>");
              xml.AppendFormat("<action type=\"add\">");
              // Nested children are placed in their own Menus/action block under this menu.
              xml.AppendFormat(AddMenusToStructure(menusAsXml, child.Children.ToList(), child.UniqueUid, existingMenus));
              xml.AppendFormat("</action>");
              xml.AppendFormat("</Menus>");
            }

            xml.AppendFormat("</Menu>");
          }
          else if (child.Children.Count > 0)
          {
            existingMenus.Add(child);
          }
        }
      }

      return xml.ToString();
    }

    /// <summary>
    /// Same rules as the extension class's DisplayMenu; keep the two in step.
    /// </summary>
    private bool DisplayMenu(B1MenuEntryDisplayOptions displayOption)
    {
      if ((displayOption & B1MenuEntryDisplayOptions.Default) == B1MenuEntryDisplayOptions.Default)
      {
        return true;
      }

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

    private static bool MenuExists(string menusAsXml, B1MenuEntry child)
    {
      // A plain text search of the client's menu XML, so it depends on the exact attribute
      // spelling and quoting.
      return menusAsXml.Contains("UniqueID=\"" + child.UniqueUid + "\"");
    }

    private string AddStructureHeader(string structure)
    {
      var sb = new StringBuilder();
      sb.AppendFormat("<Application>");
      sb.AppendFormat("<Menus>");
      sb.AppendFormat("<action type=\"add\">");
      sb.AppendFormat(structure);
      sb.AppendFormat("</action>");
      sb.AppendFormat("</Menus>");
      sb.AppendFormat("</Application>");

      return sb.ToString();
    }

    private string GetAllMenusAsXml()
    {
      return Connection.SboApplication.Menus.GetAsXML();
    }

    #endregion

    /// <summary>
    /// 
    /// </summary>
    /// <param name="structures"></param>
    /// <returns></returns>
    public string CreateMenuStructure(List<B1MenuStructure> structures)
    {

      var menuItemsThereAlreadyExist = new List<B1MenuEntry>();

      // Read once and used for every existence check in this run, so menus added in this batch are
      // not in it.
      var menusAsXml = GetAllMenusAsXml();
      var menuStructure = new StringBuilder();

      foreach (var menuItemStructure in structures)
      {
        if (DisplayMenu(menuItemStructure.DisplayOption))
        {
          menuStructure.AppendFormat(AddMenusToStructure(menusAsXml, menuItemStructure.Children, menuItemStructure.Parent, menuItemsThereAlreadyExist));
        }
      }

      if (menuItemsThereAlreadyExist.Count > 0)
      {
        // Second pass: new children of menus that already exist are added under each existing
        // menu's uid.
        CreateMenuStructuresForChildrenToAlreadyExistingMenus(menuItemsThereAlreadyExist, menusAsXml).ForEach(x =>
        {
          menuStructure.AppendFormat(AddMenusToStructure(menusAsXml, x.Children, x.UniqueUid, menuItemsThereAlreadyExist));
        });
      }

      return AddStructureHeader(menuStructure.ToString());
    }


    /// <summary>
    /// Collects existing menus that still have children to add, and drops the children that are
    /// handled as entries of their own.
    /// </summary>
    private List<B1MenuEntry> CreateMenuStructuresForChildrenToAlreadyExistingMenus(List<B1MenuEntry> exsistingMenues, string menusAsXml)
    {
      var menuItemsToCheck = new Dictionary<string, B1MenuEntry>();

      foreach (var existingMenu in exsistingMenues)
      {

        if (MenuExists(menusAsXml, existingMenu) && existingMenu.Children.Count > 0)
        {
          // Dictionary.Add throws when the same uid is reached twice.
          menuItemsToCheck.Add(existingMenu.UniqueUid, existingMenu);
          CheckIfChildExists(menuItemsToCheck, existingMenu, menusAsXml);
        }
        CleanUpMenuItemsToCheck(menuItemsToCheck, existingMenu);
      }

      return menuItemsToCheck.Values.ToList();
    }

    private void CheckIfChildExists(Dictionary<string, B1MenuEntry> menuItemsToCheck, B1MenuEntry menuItem, string menusAsXml)
    {
      foreach (var child in menuItem.Children)
      {
        if (MenuExists(menusAsXml, child) && child.Children.Count > 0)
        {
          menuItemsToCheck.Add(child.UniqueUid, child);
          CheckIfChildExists(menuItemsToCheck, child, menusAsXml);
        }
        CleanUpMenuItemsToCheck(menuItemsToCheck, child);
      }
    }

    private void CleanUpMenuItemsToCheck(Dictionary<string, B1MenuEntry> menuItemsToCheck, B1MenuEntry menuItem)
    {
      // Children collected as entries of their own are removed here, so they are not written
      // twice.
      menuItem.Children.RemoveAll(x => menuItemsToCheck.ContainsKey(x.UniqueUid));
      if (menuItem.Children.Count == 0 && menuItemsToCheck.ContainsKey(menuItem.UniqueUid))
      {
        menuItemsToCheck.Remove(menuItem.UniqueUid);
      }
    }

    private string TransformIllegalXmlChars(string data)
    {
      // Escapes in two steps so that the ampersand replacement does not touch the entities built
      // before it. Example: a<b becomes a&lt;b.
      return data.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;").Replace("'", "$AND$apos;").Replace("\"", "$AND$quot;").Replace("&", "$AND$amp;").Replace("$AND$", "&");
    }
  }
}
