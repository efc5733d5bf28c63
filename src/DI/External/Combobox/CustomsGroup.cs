/*
 * Fills a drop-down list with customs groups taken from Common.CustomsGroups and returns the
 * chosen entry as an InnerItem with an int key. Each InnerItem also stores its key and text in a
 * static table shared by all CustomsGroup controls, which GetTextFromKey reads. Clear empties both
 * the list and that shared table. After a Clear, text lookups fail until some control is filled
 * again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SBO.Businesslogic;
using static SBO.Businesslogic.ValidValuesHelper;

namespace SBO.DI.External.Combobox
{
	public class CustomsGroup : UserControl
    {
        public class InnerItem
		{
			/// <summary>
			/// One table for the whole process, keyed by int. The first text stored for a key wins.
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

        public CustomsGroup()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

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

        private void InitializeComponent()
        {
            this._comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(128, 21);
            this._comboBox.TabIndex = 64;
            // 
            // CustomsGroup
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Prisliste";
            this.Size = new System.Drawing.Size(128, 24);
            this.ResumeLayout(false);

        }

        public void Fill(bool includeAllOption)
		{
			// Uses the AllValue property, so the "all" entry gets key -999.
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Custom Groups -"));
			}

            foreach (var keypair in Common.CustomsGroups)
            {
                // Convert.ToInt32 turns each source key into the int Key. A key that cannot
                // convert throws, leaving the items added so far in the list.
                var key = Convert.ToInt32(keypair.Key);
                var text = keypair.Value;
                _comboBox.Items.Add(new InnerItem(key, text));
            }

			if (_comboBox.Items.Count > 0)
				_comboBox.SelectedIndex = 0;
		}

		public void Clear()
		{
			_comboBox.Items.Clear();
			// Empties the static table for every instance, not just this control.
			InnerItem.Values.Clear();
		}

		public InnerItem SelectedItem
		{
			get
			{
				// Null when the list is empty. Otherwise it is the selected item, or null if none
				// is selected.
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
			get { return -999; }
		}

        public string GetTextFromKey(int key)
        {
            // Throws NullReferenceException for a key not in the table, for example any key looked
            // up after Clear.
            return InnerItem.Values[key].ToString();
        }
    }
}
