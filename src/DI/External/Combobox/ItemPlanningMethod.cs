/*
 * Offers a fixed choice of item planning methods, None and MRP, with an optional "all" entry. The
 * selected InnerItem converts its one-letter key into the matching BoPlanningSystem value. Keys
 * are strings, and this control keeps no shared lookup table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
	public class ItemPlanningMethod : UserControl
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
			/// "N" maps to bop_None and "M" maps to bop_MRP. Any other key, including the "-999" of
			/// the "all" entry, falls through to the exception.
			/// </summary>
			public BoPlanningSystem GetBoPlanningSystem()
			{
				switch (Key)
				{
					case "N":
						return BoPlanningSystem.bop_None;
					case "M":
						return BoPlanningSystem.bop_MRP;
				}

				throw new Exception("\"- All Planning Methods -\" is not a valid entry for this method");
			}
		}

		private ComboBox _comboBox;

		private Container components = null;

		public ItemPlanningMethod()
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

		public void Fill(bool includeAllOption)
		{
			// The "all" entry goes first, so it sits at index 0 and is selected by default.
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Planning Methods -"));
			}

			_comboBox.Items.Add(new InnerItem("N", "None"));
			_comboBox.Items.Add(new InnerItem("M", "MRP"));

			// Fill always adds two items, so this check always passes here.
			if (_comboBox.Items.Count > 0)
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
				// Null when empty. Callers must check for null before calling GetBoPlanningSystem.
				if (_comboBox.Items.Count <= 0)
					return null;

				return (InnerItem) _comboBox.SelectedItem;
			}
		}

		public string AllValue
		{
			// A string here, to match the string Key. GetBoPlanningSystem does not accept it.
			get { return "-999"; }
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
			this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.Location = new System.Drawing.Point(0, 0);
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(120, 21);
			this._comboBox.TabIndex = 0;
			// 
			// ItemPlanningMethod
			// 
			this.Controls.Add(this._comboBox);
			this.Name = "ItemPlanningMethod";
			this.Size = new System.Drawing.Size(120, 24);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
