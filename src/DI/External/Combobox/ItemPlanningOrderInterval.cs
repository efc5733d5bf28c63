/*
 * Fills a drop-down list with inventory cycles from B1Recordset.Lists.InventoryCycles and returns
 * the chosen entry as an InnerItem with an int key. Each InnerItem also stores its key and text in
 * a static table shared by all instances, which GetTextFromKey reads. Clear empties that table as
 * well as the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using SBO.Businesslogic;

namespace SBO.DI.External.Combobox
{
	public class ItemPlanningOrderInterval : UserControl
	{
		public class InnerItem
		{
			/// <summary>
			/// Process-wide and keyed by int. A repeated key keeps its first text.
			/// </summary>
			public static Hashtable Values = new Hashtable();
			public int Key;
			public string Text;

			public InnerItem(int key, string text)
			{
				Key = key;
				Text = text;

				if (!Values.ContainsKey(key))
					Values.Add(key, text);
			}

			public override string ToString()
			{
				return Text;
			}
		}

		private ComboBox _comboBox;

		private Container components = null;

		public ItemPlanningOrderInterval()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			//
			// _comboBox
			//
			this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.Location = new System.Drawing.Point(0, 0);
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(128, 21);
			this._comboBox.TabIndex = 64;
			//
			// ItemPlanningOrderInterval
			//
			this.Controls.Add(this._comboBox);
			this.Name = "Prisliste";
			this.Size = new System.Drawing.Size(128, 24);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Appends without clearing first, so call Clear before filling the control again.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Order Intervals -"));
			}

			var priceLists = SBO.DI.B1Recordset.Lists.InventoryCycles;
			
			// Reads the recordset row by row until EoF. MoveNext at the end of each pass is what
			// moves the loop forward.
			while (priceLists.EoF == false)
			{
				// Reads the "code" column as an int key and the "name" column as the shown text.
				int key = priceLists.GetValueAsInteger("code");
				string text = priceLists.GetValueAsString("name");

				_comboBox.Items.Add(new InnerItem(key, text));
				priceLists.MoveNext();
			}

			// Selects index 0: the "all" entry if requested, otherwise the first cycle.
			if (_comboBox.Items.Count > 0)
				_comboBox.SelectedIndex = 0;
		}

		public void Clear()
		{
			_comboBox.Items.Clear();
			// Clears the shared table for every instance of this control.
			InnerItem.Values.Clear();
		}

		public InnerItem SelectedItem
		{
			get
			{
				if (_comboBox.Items.Count <= 0)
					return null;

				return (InnerItem) _comboBox.SelectedItem;
			}
		}

		/// <summary>
		/// MANUAL CODING OF FILL ROUTINES FOR EXTENDED CONTROLS
		/// </summary>
		public void Add(int key, string text)
		{
			_comboBox.Items.Add(new InnerItem(key, text));
		}

		public int AllValue
		{
			// -999 is the key of the "all" entry added by Fill.
			get { return -999; }
		}

		public string GetTextFromKey(int key)
		{
			// Throws NullReferenceException when the key is not in the table.
			return InnerItem.Values[key].ToString();
		}
	}
}
