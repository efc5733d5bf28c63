using System.Collections.Generic;
using System.Linq;

namespace SBO.UI.XmlMenu
{
  /// <summary>
    /// 
    /// </summary>
    public class B1MenuEntry
  {
    /// <summary>
    /// 
    /// </summary>
    public bool Checked { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public bool Enabled { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public string Title { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public string UniqueUid { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public string Image { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public int? Position { get; private set; }

    /// <summary>
    /// 
    /// </summary>
    public List<B1MenuEntry> Children { get; set; }

    /// <summary>
    /// 
    /// </summary>
    public B1MenuEntryDisplayOptions DisplayOption { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="position"></param>
    /// <param name="image"></param>
    /// <param name="displayOption"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, int? position, string image, B1MenuEntryDisplayOptions displayOption, params B1MenuEntry[] children)
    {
      // A new entry always starts unchecked and enabled; only the constructor sets these two
      // values.
      UniqueUid = uniqueUid;
      Title = title;
      Checked = false;
      Enabled = true;

      Position = position;
      Image = image;
      DisplayOption = displayOption;
      // Children are copied into a new list, which merging and sorting later change in place.
      Children = children.ToList();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="position"></param>
    /// <param name="image"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, int? position, string image, params B1MenuEntry[] children) : this(uniqueUid, title, position, image, B1MenuEntryDisplayOptions.Default, children)
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, params B1MenuEntry[] children) : this(uniqueUid, title, null, null, B1MenuEntryDisplayOptions.Default, children)
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="displayOption"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, B1MenuEntryDisplayOptions displayOption, params B1MenuEntry[] children) : this(uniqueUid, title, null, null, displayOption, children)
    {

    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="image"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, string image, params B1MenuEntry[] children) : this(uniqueUid, title, null, image, B1MenuEntryDisplayOptions.Default, children)
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="image"></param>
    /// <param name="displayOption"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, string image, B1MenuEntryDisplayOptions displayOption, params B1MenuEntry[] children) : this(uniqueUid, title, null, image, displayOption, children)
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="position"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, int? position, params B1MenuEntry[] children) : this(uniqueUid, title, position, null, B1MenuEntryDisplayOptions.Default, children)
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="uniqueUid"></param>
    /// <param name="title"></param>
    /// <param name="position"></param>
    /// <param name="displayOption"></param>
    /// <param name="children"></param>
    public B1MenuEntry(string uniqueUid, string title, int? position, B1MenuEntryDisplayOptions displayOption  = B1MenuEntryDisplayOptions.Default, params B1MenuEntry[] children) : this(uniqueUid, title, position, null, displayOption, children)
    {
    }


  }
}
