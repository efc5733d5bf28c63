/*
 * Offers the item management choices None, Serial Numbers and Batches in a drop-down list user
 * control, as int keys 0, 1 and 2. An "all" entry keyed -999 can lead the list. There is no
 * conversion to an SAP enum, so callers read InnerItem.Key directly from SelectedItem.
 */
using System;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class ItemManageBy : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public ItemManageBy()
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

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Manage Item By -"));
            }

            _comboBox.Items.Add(new InnerItem(0, "None"));
            _comboBox.Items.Add(new InnerItem(1, "Serial Numbers"));
            _comboBox.Items.Add(new InnerItem(2, "Batches"));

            // Three fixed entries make the count positive, so index 0 is the "all" entry or "None"
            // (key 0).
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        /// <summary>
        /// Null only before Fill or after Clear.
        /// </summary>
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
            _comboBox.Size = new System.Drawing.Size(118, 21);
            _comboBox.TabIndex = 0;
            // 
            // ItemGLMethod
            // 
            Controls.Add(_comboBox);
            Name = "ItemGLMethod";
            Size = new System.Drawing.Size(120, 24);
            ResumeLayout(false);

        }

        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            /// <summary>
            /// Text is the caption the combo box shows, since it displays items via ToString.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// -999 lies outside the keys 0 to 2, so it cannot be mistaken for a real choice.
        /// </summary>
        public int AllValue
        {
            get { return -999; }
        }
    }
}
