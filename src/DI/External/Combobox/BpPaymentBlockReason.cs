/*
 * Fills a drop-down list with payment block reasons read from the OPYB table, sorted by name, and
 * hands back the chosen entry as an InnerItem. Every InnerItem created, whether by Fill or Add,
 * also records its key and text in a static table that GetTextFromKey reads. That table is shared
 * by all instances of this control and is never emptied here, so a lookup can find text loaded by
 * any earlier fill.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SBO.DataAccess;

namespace SBO.DI.External.Combobox
{
	public class BpPaymentBlockReason : UserControl
	{
		public class InnerItem
		{
			/// <summary>
			/// Static, so every BpPaymentBlockReason control writes into and reads from one table
			/// keyed by the int Key.
			/// </summary>
			public static Hashtable Values = new Hashtable();
			public int Key;
			public string Text;

			public InnerItem(int key, string text)
			{
				Key = key;
				Text = text;

				// When a key comes back with new text, the first text stays. For example, key 3
				// first added as "A" and later as "B" still looks up as "A".
				if (!Values.ContainsKey(key))
					Values.Add(key, text);
			}

			public override string ToString()
			{
				return Text;
			}
		}

		/// <summary>
		/// Key of the optional "all" entry. GetTextFromKey finds it once Fill has run with
		/// includeAllOption set.
		/// </summary>
		public const int ALL_VALUE = -999;
		private ComboBox _comboBox;

		private Container components = null;

		public BpPaymentBlockReason()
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
			this._comboBox.Size = new System.Drawing.Size(112, 21);
			this._comboBox.TabIndex = 64;
			//
			// BpPaymentBlockReason
			//
			this.Controls.Add(this._comboBox);
			this.Name = "Kundegruppe";
			this.Size = new System.Drawing.Size(112, 24);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Appends to whatever is already listed. Call Clear first, or a second Fill lists every
		/// row twice.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
				_comboBox.Items.Add(new InnerItem(ALL_VALUE, "- All payment block reasons -"));
		
			string sql = "SELECT AbsEntry AS code, PayBlock AS name FROM OPYB ORDER BY PayBlock";

			// The using block disposes the reader once the rows are read, even if adding an item
			// throws.
			using (var reader = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.Default))
			{
				foreach (SBO.DataAccess.IDataLayerReaderRow rs in reader.Rows)
				{
					int key = rs.GetValueAsInteger("code");
					string name = rs.GetValueAsString("name");

					_comboBox.Items.Add(new InnerItem(key, name));
				}
			}

			// Selects the first entry: the "all" entry when requested, otherwise the first reason
			// by name.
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
				// Returns null when the list is empty. With items present, the cast also gives
				// null if nothing is selected.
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

		public string GetTextFromKey(int key)
		{
			// Hashtable returns null for a key it has never seen, so calling ToString on it throws
			// NullReferenceException.
			return InnerItem.Values[key].ToString();
		}
	}
}
