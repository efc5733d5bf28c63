/*
 * Wraps a drop-down list in a user control that offers three VAT-status codes, optionally preceded
 * by an "all" entry, and turns the chosen code into an SAPbobsCOM BoVatStatus. Callers run Fill,
 * then read SelectedItem, whose InnerItem maps its one-letter Key through GetBoVatStatus. Fill
 * appends without clearing, so a refill needs Clear first. The "all" entry carries AllValue as its
 * key, and asking it for a VAT status throws.
 */
using System;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class BpMomsStatus : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public BpMomsStatus()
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Types -"));
            }

            _comboBox.Items.Add(new InnerItem("Y", "Liable"));
            _comboBox.Items.Add(new InnerItem("N", "Excempted"));
            _comboBox.Items.Add(new InnerItem("E", "EC"));

            // With three fixed entries the count is at least three, so index 0 selects the "all"
            // entry when it was requested and the "Y" entry otherwise.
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
        /// Null only when the list is empty; DropDownList stops free typing, so any selection is
        /// one of the InnerItem objects added in Fill and the cast holds.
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
            _comboBox.Size = new System.Drawing.Size(120, 21);
            _comboBox.TabIndex = 0;
            // 
            // BpMomsStatus
            // 
            Controls.Add(_comboBox);
            Name = "BpMomsStatus";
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
            /// The combo box shows each item through ToString, so Text is the caption the user
            /// sees.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }

            public SAPbobsCOM.BoVatStatus GetBoVatStatus()
            {
                // Any key other than Y, N or E, including AllValue "-999", falls to the default
                // branch and throws.
                switch (Key) 
                {
                    case "Y":
                        return BoVatStatus.vLiable;
                    case "N":
                        return BoVatStatus.vExempted;
                    case "E":
                        return BoVatStatus.vEC;
                    default :
                        throw new Exception("\"- All types -\" is not a valid entry for this method for this method");
                }
            }
        }

        public string AllValue
        {
            get { return "-999"; }
        }
    }
}
