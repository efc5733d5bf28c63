/*
 * Offers the business-partner types Customer, Supplier and Lead in a drop-down list user control,
 * optionally preceded by an "all" entry keyed by AllValue. A caller fills the list, reads
 * SelectedItem, and converts its one-letter Key to an SAPbobsCOM BoCardTypes value with
 * GetBoCardTypes. Fill only appends, so Clear must run before a second Fill. The "all" entry has
 * no card type, and converting it throws.
 */
using System;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class BpType : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public BpType()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Types - "));
            }

            _comboBox.Items.Add(new InnerItem("C", "Customer"));
            _comboBox.Items.Add(new InnerItem("S", "Supplier"));
            _comboBox.Items.Add(new InnerItem("L", "Lead"));

            // Three fixed entries guarantee a non-empty list here, so index 0 is "- All Types - "
            // with the option and "Customer" without it.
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
        /// Null when nothing was filled. Otherwise the cast is to this file's InnerItem, the only
        /// type Fill adds.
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

        /// <summary>
        /// The combo box is anchored left and right so it widens with the control. DropDownList
        /// stops free typing, so the box only ever holds InnerItem objects.
        /// </summary>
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
            _comboBox.Size = new System.Drawing.Size(125, 21);
            _comboBox.TabIndex = 0;
            // 
            // BpType
            // 
            Controls.Add(_comboBox);
            Name = "BpType";
            Size = new System.Drawing.Size(125, 24);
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

            public override string ToString()
            {
                return Text;
            }

            public SAPbobsCOM.BoCardTypes GetBoCardTypes()
            {
                // Keys other than C, S and L, such as AllValue "-999", reach the default branch
                // and throw instead of returning a card type.
                switch (Key) 
                {
                    case "C":
                        return BoCardTypes.cCustomer;
                    case "S":
                        return BoCardTypes.cSupplier;
                    case "L":
                        return BoCardTypes.cLid;
                    default :
                        throw new Exception("\"- All Types -\" is not a valid entry for this method for this method");
                }
            }
        }

        public string AllValue
        {
            get { return "-999"; }
        }
    }
}
