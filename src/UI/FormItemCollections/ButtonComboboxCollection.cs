using SAPbouiCOM;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;

namespace SBO.UI.FormItemCollections
{
	/// <summary>
	/// Provides new ButtonCombobox objects on a B1 WinForm application.
	/// </summary>
	public class ButtonComboboxCollection : ItemCollection
	{
		public ButtonComboboxCollection(B1Form innerB1Form)
			: base(innerB1Form)
		{
		}

		/// <summary>
		/// Shared builder behind every public overload. A null width or height leaves the size that
		/// CreateItem gives, and a null panelevel is passed on to CreateItem unchanged. Table
		/// binding is tried before UDS binding, so when both are given the UDS binding is the one
		/// applied last.
		/// </summary>
		private B1ButtonCombobox Create(string itemUid, bool displayDescription, string table, string field, string udsUid, int? width, int? height, int? panelevel, string caption)
		{
			// The item must exist before its Specific can be cast to ButtonCombo, so creation
			// comes first and the cast later.
			Item item = this.CreateItem(itemUid, BoFormItemTypes.it_BUTTON_COMBO, panelevel);
			// DisplayDesc is set on the generic Item rather than on the ButtonCombo.
			item.DisplayDesc = displayDescription;
			if (width != null)
				item.Width = width.Value;
			if (height != null)
				item.Height = height.Value;
			// The cast only succeeds because the item was created as it_BUTTON_COMBO just above.
			ButtonCombo buttonCombo = (ButtonCombo)item.Specific;
			// A null or empty caption leaves the caption as created instead of setting it to an
			// empty string.
			if (!string.IsNullOrEmpty(caption))
				buttonCombo.Caption = caption;
			// Binding only happens when both table and field are non-empty; with just one of them
			// the item stays unbound and no error is raised.
			if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field))
			{
				try
				{
					buttonCombo.DataBind.SetBound(true, table, field);
				}
				catch (Exception ex)
				{
					// The original exception is not kept as InnerException; only its message goes
					// into the new text, so the original stack trace is lost here.
					throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
				}
			}
			if (!string.IsNullOrEmpty(udsUid))
			{
				try
				{
					// An empty table name with the UDS UID as the field is the form the UI API
					// uses to bind to a user data source.
					buttonCombo.DataBind.SetBound(true, string.Empty, udsUid);
				}
				catch (Exception ex)
				{
					throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
				}
			}
			// The wrapper is built from the item and the owning form, so later size and position
			// changes go through it.
			return new B1ButtonCombobox(item, InnerB1Form);
		}


		/// <summary>
		/// Adds a combobox to the form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <returns></returns>
		public B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription)
		{
			return Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
		}


		/// <summary>
		/// Adds a ButtonCombobox with default values and LinkToObject Add to form and is located in the bottom left corner.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <returns></returns>
		public B1ButtonCombobox AddOk(string itemUid, string caption, bool displayDescription)
		{
			// Unlike Add, this also places the item at the bottom left and makes it the form's
			// default button.
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
			buttonCombobox.Left = 5;
			// The height is read after creation, so the item sits 5 units above the client bottom.
			// For example, ClientHeight 300 and height 19 give Top 276.
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			// DefButton is set to the given UID, so the last AddOk call on a form decides which
			// item is the default.
			InnerB1Form.DefButton = itemUid;
			return buttonCombobox;
		}


		/// <summary>
		/// Adds a ButtonCombobox where the size is according to numbers, but located in the bottom right corner to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <returns></returns>
		public B1ButtonCombobox AddBottomRight(string itemUid, string caption, bool displayDescription)
		{
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			// Left uses the full form Width, not the client width, minus a 20 unit margin. For
			// example, Width 400 and item width 65 give Left 315.
			buttonCombobox.Left = InnerB1Form.Width - buttonCombobox.Width - 20;
			return buttonCombobox;
		}

		public B1ButtonCombobox AddBottomRight(string itemUid, string caption, bool displayDescription, int width)
		{
			// Named arguments make sure width goes to the width slot and is not shifted into
			// height or panelevel.
			B1ButtonCombobox b1ButtonCombobox = Create(itemUid, displayDescription, null, null, null, width: width, height: null, panelevel: null, caption: caption);
			b1ButtonCombobox.Top = (InnerB1Form.ClientHeight - 5) - b1ButtonCombobox.Height;
			b1ButtonCombobox.Left = InnerB1Form.Width - b1ButtonCombobox.Width - 20;
			return b1ButtonCombobox;
		}


		/// <summary>
		/// Adds a ButtonComboboxe and LinkToObject has width according to numbers.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		public B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription, int width)
		{
			return Create(itemUid, displayDescription, null, null, null, width, null, null, caption);
		}


		/// <summary>
		/// Adds a ButtonCombobox where size is according to numbers.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		public B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription, int width, int height)
		{
			return Create(itemUid, displayDescription, null, null, null, width, height, null, caption);
		}


		/// <summary>
		/// Adds a ButtonCombobox just bound to a table and field to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		public B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field)
		{
			return Create(itemUid, displayDescription, table, field, null, null, null, null, null);
		}

		/// <summary>
		/// Adds a ButtonCombobox with default values and LinkToObject Add to form that are bound to a table and field, and it is located in the bottom right corner.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string table, string field)
		{
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, table, field, null,null,null,null,null);
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			buttonCombobox.Left = InnerB1Form.Width - buttonCombobox.Width - 20;
			return buttonCombobox;
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a table and field and has width according to numbers and is located in the bottom right corner.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string table, string field, int width)
		{
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, table, field, null, width, null, null, null);
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			buttonCombobox.Left = InnerB1Form.Width - buttonCombobox.Width - 20;
			return buttonCombobox;
		}

		/// <summary>
		/// Adds a ButtonComboboxe that is bound to a table and field with default values and LinkToObject Add to form, located in the bottom left corner.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		public B1ButtonCombobox AddOk(string itemUid, bool displayDescription, string table, string field)
		{
			// Like the other AddOk overloads, the item is placed at the bottom left and made the
			// form's default button.
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, table, field, null, null, null, null, null);
			buttonCombobox.Left = 5;
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			InnerB1Form.DefButton = itemUid;
			return buttonCombobox;
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a table and field and has width according to numbers to a form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field, int width)
		{
			return Create(itemUid, displayDescription, table, field, null, width, null, null, null);
		}


		/// <summary>
		/// Adds a ButtonComboboxe that is bound to a table and field which ha size according to numbers.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		/// <param name="height">Height of the ButtonCombobox.</param>
		public B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field, int width, int height)
		{
			return Create(itemUid, displayDescription, table, field, null, width, height, null, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to UDS to a form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		public B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid)
		{
			return Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a UDS with default values and LinkToObject Add to form and located in the bottom left corner.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		public B1ButtonCombobox AddOk(string itemUid, bool displayDescription, string udsUid)
		{
			// Binds to the UDS first, then moves the item to the bottom left and makes it the
			// default button.
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);
			buttonCombobox.Left = 5;
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			InnerB1Form.DefButton = itemUid;
			return buttonCombobox;
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a UDS and located in the bottom right corner of the form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string udsUid)
		{
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, udsUid,null,null,null,null);
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			buttonCombobox.Left = InnerB1Form.Width - buttonCombobox.Width - 20;
			return buttonCombobox;
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a UDS with width according to numbers and is located in the bottom right corner of the form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string udsUid, int width)
		{
			B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, udsUid, width, null, null, null);
			buttonCombobox.Top = (InnerB1Form.ClientHeight - 5) - buttonCombobox.Height;
			buttonCombobox.Left = InnerB1Form.Width - buttonCombobox.Width - 20;
			return buttonCombobox;
		}

		/// <summary>
		/// Adds a B1ButtonCombobox, which is bound toa  UDS and has width according to numbers to form.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid, int width)
		{
			return Create(itemUid, displayDescription, null, null, udsUid, width, null, null, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a UDS and which has size according to numbers.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		/// <param name="height">Height of the ButtonCombobox.</param>
		public B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid, int width, int height)
		{
			return Create(itemUid, displayDescription, null, null, udsUid, width, height, null, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox just bound to a table and field to a specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the Combobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field)
		{
			return Create(itemUid, displayDescription, table, field, null, null, null, panelevel, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a table and field and has width according to numbers to specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field, int width)
		{
			return Create(itemUid, displayDescription, table, field, null, width, null, panelevel, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a table and field which ha size according to numbers to specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="table">The datasource table bound to.</param>
		/// <param name="field">The field in the datasource table bound to.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		/// <param name="height">Height of the ButtonCombobox.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field, int width, int height)
		{
			return Create(itemUid, displayDescription, table, field, null, width, height, panelevel, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a UDS and has width according to numbers to specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width)
		{
			return Create(itemUid, displayDescription, null, null, udsUid, width, null, panelevel, null);
		}


		/// <summary>
		/// Adds a ButtonCombobox that is bound to a UDS which has size according to numbers to specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="udsUid">UID of the UDS.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		/// <param name="height">Height of the ButtonCombobox.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width, int height)
		{
			return Create(itemUid, displayDescription, null, null, udsUid, width, height, panelevel, null);
		}

		/// <summary>
		/// Adds a ButtonCombobox to specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription)
		{
			return Create(itemUid, displayDescription, null, null, null, null, null, panelevel, caption);
		}


		/// <summary>
		/// Adds a ButtonCombobox to specified panelevel and width in numbers.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription, int width)
		{
			return Create(itemUid, displayDescription, null, null, null, width, null, panelevel, caption);
		}


		/// <summary>
		/// Adds a ButtonCombobox to a specified panel level.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ButtonCombobox.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="caption">Static caption of the ButtonCombobox.</param>
		/// <param name="displayDescription">Indicates whether it displays the textual form of the selected value or its value.</param>
		/// <param name="width">Width of the ButtonCombobox.</param>
		/// <param name="height">Height of the ButtonCombobox.</param>
		public B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription, int width, int height)
		{
			return Create(itemUid, displayDescription, null, null, null, width, height, panelevel, caption);
		}

		/// <summary>
		/// is useful to mass set validValues.
		/// </summary>
		/// <param name="validValues"></param>
		/// <param name="buttomComboboxes"></param>
		public void MassSetValidValues(Dictionary<string, string> validValues, params B1ButtonCombobox[] buttomComboboxes)
		{
			// Each combobox gets the same dictionary; keys are values and entries are descriptions
			// as SetValidValues reads them. An empty params array does nothing.
			foreach (B1ButtonCombobox combobox in buttomComboboxes)
			{
				combobox.SetValidValues(validValues);
			}
		}


		/// <summary>
		/// is useful to mass set validValues.
		/// </summary>
		/// <param name="validValues"></param>
		/// <param name="buttonComboUids"></param>
		public void MassSetValidValues(Dictionary<string, string> validValues, params string[] buttonComboUids)
		{
			// Looks the UIDs up through the form's ComboBoxes collection, so each UID must resolve
			// there. A missing UID fails at the indexer partway through, and the comboboxes before
			// it have already been updated.
			var buttonComboboxItems = this.InnerB1Form.ComboBoxes;
			foreach (string buttonComboUid in buttonComboUids)
			{
				buttonComboboxItems[buttonComboUid].SetValidValues(validValues);
			}
		}

		/// <summary>
		/// Retrieve an existing button combo inside this form
		/// </summary>
		public new B1ButtonCombobox this[string itemUid]
		{
			// Each access builds a new wrapper around the existing item. No new item is created
			// and no wrapper is cached.
			get { return new B1ButtonCombobox(GetItem(itemUid), InnerB1Form); }
		}
	}
}
