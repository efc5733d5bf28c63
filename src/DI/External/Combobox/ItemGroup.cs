/*
 * Fills a drop-down list user control with item groups read row by row from
 * B1Recordset.Lists.ItemGroups, using the "code" column as an int key and "name" as the caption.
 * Every InnerItem constructed also records its key and text in the static Values table, which is
 * shared by all ItemGroup controls. GetTextFromKey reads that table to turn a group code back into
 * its name. Clear empties both the list and the shared table.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class ItemGroup : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public ItemGroup()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Item Groups -"));
            }

            var recordset = B1Recordset.Lists.ItemGroups;
            // Reads until EoF; the MoveNext at the end of each pass is what advances the loop.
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
            // Values is static, so this also drops names registered by every other ItemGroup
            // control.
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
                return (InnerItem)_comboBox.SelectedItem;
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
        /// Hashtable returns null for a missing key, so an unknown code makes ToString throw a
        /// NullReferenceException. When the "all" entry was added, key -999 returns "- All Item
        /// Groups -".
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
                // Only the first text seen for a key is kept. The check also keeps Hashtable.Add
                // from throwing when a later Fill adds the same code again.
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
            /// Keys are boxed ints, so lookups must pass an int, not its string form.
            /// </summary>
            public static Hashtable Values = new Hashtable();
        }
    }
}
