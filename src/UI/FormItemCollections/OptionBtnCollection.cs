/*
 * Creates option buttons on the form and wraps them as B1OptionBtn. Each Add or AddToPane creates
 * the item through the base CreateItem, binds it, and sets a caption prepared by LanguageHandler.
 * When a group uid is given, it also joins the button to that item's group. AddToPane differs only
 * in passing the pane level on, which the base applies unless it is null or -1.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;
using SBO.AddonLogic;

namespace SBO.UI.FormItemCollections
{
  public class OptionBtnCollection : ItemCollection
  {
    public OptionBtnCollection(B1Form innerB1Form)
      : base(innerB1Form)
    {
    }

    public B1OptionBtn Add(string itemUid, string caption, string udsUid, string groupWith)
    {
      var item = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON);
      var optionBtn = (OptionBtn)item.Specific;

      // Binding happens here without any check, whereas the table and field overloads skip it when
      // either argument is blank.
      optionBtn.DataBind.SetBound(true, string.Empty, udsUid);

      optionBtn.Caption = LanguageHandler.PrepareCaption(caption);

      // A null or empty groupWith leaves the button ungrouped; otherwise it joins the group of the
      // item with that uid.
      if (!string.IsNullOrEmpty(groupWith))
      {
        optionBtn.GroupWith(groupWith);
      }

      return new B1OptionBtn(item, InnerB1Form);
    }

    public B1OptionBtn Add(string itemUid, string caption, string table, string field, string groupWith)
    {
      var item = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON);
      var optionBtn = (OptionBtn)item.Specific;

      if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
      {
        optionBtn.DataBind.SetBound(true, table, field);
      }

      optionBtn.Caption = LanguageHandler.PrepareCaption(caption);

      if (!string.IsNullOrEmpty(groupWith))
      {
        optionBtn.GroupWith(groupWith);
      }

      return new B1OptionBtn(item, InnerB1Form);
    }

    public B1OptionBtn AddToPane(int panelevel, string itemUid, string caption, string udsUid, string groupWith)
    {
      var item = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON, panelevel);
      var optionBtn = (OptionBtn)item.Specific;

      optionBtn.DataBind.SetBound(true, string.Empty, udsUid);

      optionBtn.Caption = LanguageHandler.PrepareCaption(caption);

      if (!string.IsNullOrEmpty(groupWith))
      {
        optionBtn.GroupWith(groupWith);
      }

      return new B1OptionBtn(item, InnerB1Form);
    }

    public B1OptionBtn AddToPane(int panelevel, string itemUid, string caption, string table, string field, string groupWith)
    {
      var item = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON, panelevel);
      var optionBtn = (OptionBtn)item.Specific;

      if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
      {
        optionBtn.DataBind.SetBound(true, table, field);
      }

      optionBtn.Caption = LanguageHandler.PrepareCaption(caption);

      if (!string.IsNullOrEmpty(groupWith))
      {
        optionBtn.GroupWith(groupWith);
      }

      return new B1OptionBtn(item, InnerB1Form);
    }

    /// <summary>
    /// Hides the base indexer so lookups by uid come back as B1OptionBtn, still going through the
    /// base item cache.
    /// </summary>
    public new B1OptionBtn this[string itemUid]
    {
      get { return new B1OptionBtn(GetItem(itemUid), InnerB1Form); }
    }
  }
}
