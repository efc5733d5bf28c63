/*
 * Offers a fixed choice of procurement methods, Buy and Make, with an optional "all" entry first.
 * The selected InnerItem converts its one-letter key into the matching BoProcurementMethod value.
 * Keys are strings, and this control keeps no shared lookup table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
	public class ItemProcurementMethod : UserControl
	{
		public class InnerItem
		{
			public string Key;
			public string Text;

			public InnerItem(string key, string text)
			{
				Key = key;
				Text = text;
			}

			public override string ToString()
			{
				return Text;
			}

			/// <summary>
			/// "B" maps to bom_Buy and "M" maps to bom_Make. The "-999" key of the "all" entry, or
			/// any other key, throws.
			/// </summary>
			public BoProcurementMethod GetBoProcurementMethod()
			{
				switch (Key)
				{
					case "B":
						return BoProcurementMethod.bom_Buy;
					case "M":
						return BoProcurementMethod.bom_Make;
				}

				throw new Exception("\"- All Procurement Methods -\" is not a valid entry for this method");
			}
		}

		private ComboBox _comboBox;

		private Container components = null;

		public ItemProcurementMethod()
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

		/// <summary>
		/// Appends, so calling it twice without Clear lists the entries twice.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Procurement Methods -"));
	
			_comboBox.Items.Add(new InnerItem("B", "Buy"));
			_comboBox.Items.Add(new InnerItem("M", "Make"));

			// No empty-list check is needed, because the two fixed items were just added.
			_comboBox.SelectedIndex = 0;
		}

		public void Clear()
		{
			_comboBox.Items.Clear();
		}

		public InnerItem SelectedItem
		{
			get
			{
				// Null when the list is empty. Otherwise it is the selected InnerItem.
				if (_comboBox.Items.Count <= 0)
					return null;

				return (InnerItem) _comboBox.SelectedItem;
			}
		}

		public string AllValue
		{
			get { return "-999"; }
		}

		private void InitializeComponent()
		{
			this._comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.Location = new System.Drawing.Point(0, 0);
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(119, 21);
			this._comboBox.TabIndex = 0;
			// 
			// ItemProcurementMethod
			// 
			this.Controls.Add(this._comboBox);
			this.Name = "ItemPlanningMethod";
			this.Size = new System.Drawing.Size(119, 24);
			this.ResumeLayout(false);

		}
	}
}
