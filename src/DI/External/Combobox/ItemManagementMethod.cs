/*
 * Offers the item management methods On Every Transaction and On Release Only in a drop-down list
 * user control, optionally after an "all" entry keyed by AllValue. After Fill, a caller reads
 * SelectedItem and converts its one-letter Key to an SAPbobsCOM BoManageMethod via
 * GetBoManageMethod. Fill appends each time it runs, so Clear comes first when refilling.
 */
using System;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemManagementMethod : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public ItemManagementMethod()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Item Management Methods -"));
            }

            _comboBox.Items.Add(new InnerItem("A", "On Every Transaction"));
            _comboBox.Items.Add(new InnerItem("R", "On Release Only"));

            // Two fixed entries ensure a positive count, so index 0 selects the "all" entry when
            // present and "On Every Transaction" otherwise.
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
        /// Null when the list is empty; otherwise the cast is to the InnerItem objects Fill adds.
        /// </summary>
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
            _comboBox.Size = new System.Drawing.Size(120, 21);
            _comboBox.TabIndex = 0;
            // 
            // ItemManagementMethod
            // 
            Controls.Add(_comboBox);
            Name = "ItemManagementMethod";
            Size = new System.Drawing.Size(120, 24);
            ResumeLayout(false);

        }

        public class InnerItem
        {
            public string Key;
            public string Text;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
            }

            /// <summary>
            /// ToString supplies the caption the combo box displays.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }

            public BoManageMethod GetBoManageMethod()
            {
                // "A" and "R" are the only convertible keys; the "all" entry's "-999" reaches the
                // default branch and throws.
                switch (Key) 
                {
                    case "A":
                        return BoManageMethod.bomm_OnEveryTransaction;
                    case "R":
                        return BoManageMethod.bomm_OnReleaseOnly;
                    default :
                        throw new Exception("\"- All Item Management Method -\" is not a valid entry for this method");
                }
            }
        }

        public string AllValue
        {
            get { return "-999"; }
        }
    }
}
