/*
 * Offers the issue methods Backflush and Manual in a drop-down list user control, optionally
 * preceded by an "all" entry keyed by AllValue. A caller runs Fill, reads SelectedItem, and
 * converts the one-letter Key to an SAPbobsCOM BoIssueMethod with GetIssueMethod. Fill appends
 * without clearing, so a repeat needs Clear first.
 */
using System;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class ItemIssueMethod : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public ItemIssueMethod()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Issue Methods -"));
            }

            _comboBox.Items.Add(new InnerItem("B", "Backflush"));
            _comboBox.Items.Add(new InnerItem("M", "Manual"));

            // With two fixed entries the list is never empty here, so index 0 is the "all" entry
            // or "Backflush".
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
        /// Null only when the list is empty; otherwise the cast is to the InnerItem type Fill adds.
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
            // ItemType
            // 
            Controls.Add(_comboBox);
            Name = "ItemType";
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
            /// The combo box displays items through ToString, so Text is the visible caption.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }

            public SAPbobsCOM.BoIssueMethod GetIssueMethod()
            {
                // Only "B" and "M" map to an issue method; AllValue "-999" or any other key
                // throws.
                switch (Key) 
                {
                    case "B":
                        return SAPbobsCOM.BoIssueMethod.im_Backflush;
                    case "M":
                        return SAPbobsCOM.BoIssueMethod.im_Manual;
                    default :
                        throw new Exception("\"- All Issue Methods -\" is not a valid entry for this method for this method");
                }
            }
        }

        public string AllValue
        {
            get { return "-999"; }
        }
    }
}
