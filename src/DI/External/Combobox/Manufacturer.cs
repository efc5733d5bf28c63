/*
 * Fills a drop-down list user control with manufacturers read from
 * B1Recordset.Lists.Manufacturers, taking the "code" column as an int key and "name" as the
 * caption. Each InnerItem constructor also records its key and text in the static Values table,
 * which is shared by every Manufacturer control. GetTextFromKey uses that table to turn a code
 * back into a name. Clear empties both the visible list and the shared table.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class Manufacturer : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public Manufacturer()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _comboBox = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // _comboBox
            // 
            _comboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _comboBox.Location = new System.Drawing.Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new System.Drawing.Size(128, 21);
            _comboBox.TabIndex = 64;
            // 
            // Prisliste
            // 
            Controls.Add(_comboBox);
            Name = "Prisliste";
            Size = new System.Drawing.Size(128, 24);
            ResumeLayout(false);

        }

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Manufacturers -"));
            }

            var recordset = B1Recordset.Lists.Manufacturers;
            // Stops at EoF; MoveNext at the end of each pass advances to the next row.
            while (recordset.EoF == false)
            {
                var key = recordset.GetValueAsInteger("code");
                var text = recordset.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));
                recordset.MoveNext();
            }
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
            // Because Values is static, this clears the names for every Manufacturer control, not
            // only this one.
            InnerItem.Values.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count <= 0)
                {
                    return null;
                }
                return (InnerItem) _comboBox.SelectedItem;
            }
        }

        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// A missing key gives null from Hashtable, and ToString on it throws a
        /// NullReferenceException. If the "all" entry exists, -999 yields "- All Manufacturers -".
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
                // The first text for a key is kept. The check also prevents Hashtable.Add from
                // throwing when the same code is added again.
                if (Values.ContainsKey(key) == false)
                {
                    Values.Add(key, text);
                }
            }

            public override string ToString()
            {
                return Text;
            }

            /// <summary>
            /// Keys are boxed ints, so a lookup with the string form of a code finds nothing.
            /// </summary>
            public static Hashtable Values = new Hashtable();
        }
    }
}
