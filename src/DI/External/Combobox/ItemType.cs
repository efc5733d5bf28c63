/*
 * Offers the item types Items, Labor and Travel in a drop-down list user control, optionally
 * headed by an "all" entry keyed by AllValue. A caller runs Fill, takes SelectedItem, and maps its
 * one-letter Key to an SAPbobsCOM ItemTypeEnum with GetItemTypeEnum. Fill appends rather than
 * replaces, so a refill needs Clear first, and converting the "all" entry throws.
 */
using System;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class ItemType : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public ItemType()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Item Types -"));
            }

            _comboBox.Items.Add(new InnerItem("I", "Items"));
            _comboBox.Items.Add(new InnerItem("L", "Labor"));
            _comboBox.Items.Add(new InnerItem("T", "Travel"));

            // Three fixed entries mean the list is never empty here, so index 0 is the "all" entry
            // or "Items".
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
        /// Null only if nothing has been filled; otherwise the cast is to the InnerItem type added
        /// by Fill.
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
            /// Text is the visible caption because the combo box renders items via ToString.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }

            public SAPbobsCOM.ItemTypeEnum GetItemTypeEnum()
            {
                // Only "I", "L" and "T" map to an item type; "-999" or any other key throws.
                switch (Key) 
                {
                    case "I":
                        return SAPbobsCOM.ItemTypeEnum.itItems;
                    case "L":
                        return SAPbobsCOM.ItemTypeEnum.itLabor;
                    case "T":
                        return SAPbobsCOM.ItemTypeEnum.itTravel;
                    default :
                        throw new Exception("\"- All ItemTypes -\" is not a valid entry for this method");
                }
            }
        }

        public string AllValue
        {
            get { return "-999"; }
        }
    }
}
