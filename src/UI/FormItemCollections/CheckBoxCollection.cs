using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.UI.FormItems;
using System;

namespace SBO.UI.FormItemCollections
{
	/// <summary>
	/// Provides new CheckBox objects on a B1 WinForm application.
	/// </summary>
	public class CheckBoxCollection : ItemCollection
	{
		public CheckBoxCollection(B1Form innerB1Form)
			: base(innerB1Form)
		{
		}


		/// <summary>
		/// Adds a checkbox with a static caption to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		public B1CheckBox Add(string itemUid, string caption)
		{
			// Unlike the ButtonCombobox collection, the caption is always set, so a null or empty
			// caption is also passed to PrepareCaption.
			Item item = base.CreateItem(itemUid, BoFormItemTypes.it_CHECK_BOX);
			((CheckBox)item.Specific).Caption = LanguageHandler.PrepareCaption(caption);
			return new B1CheckBox(item, InnerB1Form);
		}


		/// <summary>
		/// Adds a checkbox with width (in numbers) and static caption to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="width">The width.</param>
		public B1CheckBox Add(string itemUid, string caption, int width)
		{
			B1CheckBox b1CheckBox = Add(itemUid, caption);
			b1CheckBox.Width = width;
			return b1CheckBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to a table and field and has a static caption to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		public B1CheckBox Add(string itemUid, string caption, string table, string field)
		{
			B1CheckBox checkBox = Add(itemUid, caption);
			try
			{
				// When table or field is blank, the item stays unbound and no exception is raised;
				// the try block only covers the SetBound call.
				if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
				{
					((CheckBox)checkBox.InnerCheckBox).DataBind.SetBound(true, table, field);
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
			}
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to a user defined table and has a static caption to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		public B1CheckBox Add(string itemUid, string caption, string udsUid)
		{
			// The UDS overloads do not check udsUid, so a null or empty value reaches SetBound and
			// any failure is rewrapped below.
			B1CheckBox checkBox = Add(itemUid, caption);
			try
			{
				((CheckBox)checkBox.InnerCheckBox).DataBind.SetBound(true, string.Empty, udsUid);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
			}
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to an user defined table and has width (in numbers) and a static caption to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">The width.</param>
		public B1CheckBox Add(string itemUid, string caption, string udsUid, int width)
		{
			B1CheckBox checkBox = Add(itemUid, caption);
			try
			{
				((CheckBox)checkBox.InnerCheckBox).DataBind.SetBound(true, string.Empty, udsUid);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
			}
			checkBox.Width = width;
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to a table and field and has a static caption and width
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">The width.</param>
		public B1CheckBox Add(string itemUid, string caption, string table, string field, int width)
		{
			B1CheckBox checkBox = Add(itemUid, caption, table, field);
			checkBox.Width = width;
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox to a perticularly panelevel that has a static caption.
		/// </summary>
		/// <param name="panelevel">The panelevel of the item.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <returns></returns>
		public B1CheckBox AddToPane(int panelevel, string itemUid, string caption)
		{
			Item item = CreateItem(itemUid, BoFormItemTypes.it_CHECK_BOX, panelevel);
			((CheckBox)item.Specific).Caption = LanguageHandler.PrepareCaption(caption);
			return new B1CheckBox(item, InnerB1Form);
		}


		/// <summary>
		/// Adds a checkbox to a perticularly panelevel that has a static caption and with width (in numbers)
		/// </summary>
		/// <param name="panelevel">The panelevel of the item.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="width">The width.</param>
		public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, int width)
		{
			B1CheckBox checkBox = AddToPane(panelevel, itemUid, caption);
			checkBox.Width = width;
			// The item was already created on this panelevel, so setting it again repeats the same
			// value.
			checkBox.Panelevel(panelevel);
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to a table and field and has a static caption to a specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the item.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string table, string field)
		{
			B1CheckBox checkBox = AddToPane(panelevel, itemUid, caption);
			try
			{
				if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
				{
					((CheckBox)checkBox.InnerCheckBox).DataBind.SetBound(true, table, field);
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
			}
			return checkBox;
		}


		/// <summary>
		/// Adss a checkbox that is bound to a user defined table and has a static caption to a specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the item.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string udsUid)
		{
			B1CheckBox checkBox = AddToPane(panelevel, itemUid, caption);
			checkBox.Panelevel(panelevel);
			try
			{
				((CheckBox)checkBox.InnerCheckBox).DataBind.SetBound(true, string.Empty, udsUid);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
			}
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to a user defined table and has width (in numbers) and a static caption to a perticularly panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the item.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">The width.</param>
		public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string udsUid, int width)
		{
			// The width is set before binding, so if binding fails the item is left on the form,
			// sized but unbound.
			B1CheckBox checkBox = AddToPane(panelevel, itemUid, caption);
			checkBox.Panelevel(panelevel);
			checkBox.Width = width;
			try
			{
				((CheckBox)checkBox.InnerCheckBox).DataBind.SetBound(true, string.Empty, udsUid);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
			}
			return checkBox;
		}


		/// <summary>
		/// Adds a checkbox that is bound to a table and field and has a static caption and width (in numbers) to a specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the item.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the CheckBox.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">The width.</param>
		public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string table, string field, int width)
		{
			B1CheckBox checkBox = AddToPane(panelevel, itemUid, caption, table, field);
			checkBox.Width = width;
			checkBox.Panelevel(panelevel);
			return checkBox;
		}


		/// <summary>
		/// Gets FormItem in collection by its UID.
		/// </summary>
		public new B1CheckBox this[string itemUid]
		{
			get
			{
				return new B1CheckBox(GetItem(itemUid), InnerB1Form);
			}
		}
	}
}
