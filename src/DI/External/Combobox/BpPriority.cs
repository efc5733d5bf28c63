/*
 * Presents business-partner priorities in a drop-down list user control. Each entry has an int key
 * and display text taken from Common.BpPriorities, and an "all" entry keyed by AllValue (-999) can
 * lead the list. Fill appends entries and selects the first. Add appends one more entry and leaves
 * the selection alone. SelectedItem returns the chosen InnerItem, or null when the list is empty.
 */
using System;
using System.Windows.Forms;
using static SBO.Businesslogic.ValidValuesHelper;

namespace SBO.DI.External.Combobox
{
    public class BpPriority : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public BpPriority()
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
            // BpPrioritet
            // 
            Controls.Add(_comboBox);
            Name = "BpPrioritet";
            Size = new System.Drawing.Size(128, 24);
            ResumeLayout(false);

        }

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Priorities -"));
            }

            foreach (var prioritet in Common.BpPriorities)
            {
                // The priority key is stored as an int, matching the int Key of InnerItem and the
                // int AllValue.
                var key = Convert.ToInt32(prioritet.Key);
                var text = prioritet.Value;
                _comboBox.Items.Add(new InnerItem(key, text));
            }
            // Fill does not clear first, so calling it twice lists each priority twice; call Clear
            // before refilling.
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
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

        /// <summary>
        /// Appends after any entries from Fill and leaves SelectedIndex unchanged, so it can be
        /// called before or after Fill.
        /// </summary>
        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// ToString returns Text, so the combo box shows the caption while callers read Key.
        /// </summary>
        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
