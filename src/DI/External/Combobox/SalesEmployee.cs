namespace SBO.DI.External.Combobox
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a user control for salespersons
    /// 
    /// </summary>
    public class SalesEmployee : UserControl
    {
        #region --> Instance Variables <--
        
        private ComboBox _comboBox;
        private readonly Container _components;

        #endregion

        #region --> Constructor and Dispose <--

        public SalesEmployee()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
                _components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            // 
            // _comboBox
            // 
            _comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new Size(104, 21);
            _comboBox.TabIndex = 64;
            // 
            // SalesEmployee
            // 
            Controls.Add(_comboBox);
            Name = "Salgsmedarbejder";
            Size = new Size(104, 24);
            ResumeLayout(false);
        }

        /// <summary>
        /// Fills the user control with salespersons
        /// </summary>
        /// <param name="includeAllOption">Flag to specify whether an "All" option should be added or not</param>
        public void Fill(bool includeAllOption)
        {
            // Fill does not clear first, so calling it twice without Clear lists every entry
            // twice; the "All" entry goes first so index 0 selects it.
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Sales Employees -"));

            // Each row must give an integer "code" and a "name"; a code that is not an integer
            // fails in GetValueAsInteger.
            B1Recordset rs = B1Recordset.Lists.SalesEmployees;
            while (!rs.EoF)
            {
                int key = rs.GetValueAsInteger("code");
                string text = rs.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));
                rs.MoveNext();
            }

            // Selects the first entry, which is "All" when it was requested, so SelectedItem is
            // not null right after a non-empty fill.
            if (_comboBox.Items.Count > 0)
                _comboBox.SelectedIndex = 0;

        }

        /// <summary>
        /// Clears the user control
        /// </summary>
        public void Clear()
        {
            _comboBox.Items.Clear();
        }
      
        /// <summary>
        /// The selected item
        /// </summary>
        public SalesEmployee.InnerItem SelectedItem
        {
            get
            {
                // Returns null on an empty list so callers never cast a missing selection.
                if (_comboBox.Items.Count <= 0)
                    return null;
                return (InnerItem)_comboBox.SelectedItem;
            }
        }

        /// <summary>
        /// Adds a custom value
        /// </summary>
        /// <param name="key">Code as in oGenrCodes.getByName(groupName).Browser.RecordSet.Fields.Item("Code").Value</param>
        /// <param name="text">Name as in oGenrCodes.getByName(groupName).Browser.RecordSet.Fields.Item("Name").Value</param>
        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// The int value representing "All"
        /// </summary>
        public int AllValue => -999;

        /// <summary>
        /// Returns the text its key maps to
        /// </summary>
        /// <param name="key">Key to lookup</param>
        /// <returns>Text or null</returns>
        public string GetTextFromKey(int key)
        {
            // Looks the key up in the static table shared by every SalesEmployee control; an
            // unknown key gives null, not an exception.
            return InnerItem.Values[key]?.ToString();
        }

        #region --> InnerClass <--

        /// <summary>
        /// Maps key to text - inner use
        /// </summary>
        public class InnerItem
        {
            public int Key; 
            public string Text;

            /// <summary>
            /// Static, so it is shared by all instances and never emptied by Clear; the first text
            /// added for a key wins and later texts for the same key are ignored.
            /// </summary>
            public static System.Collections.Hashtable Values = new System.Collections.Hashtable();
            
            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
                // Checking first keeps a repeated key, such as AllValue on a second fill, from
                // throwing on Hashtable.Add.
                if (!Values.ContainsKey(key))
                    Values.Add(key, text);
            }

            public override string ToString()
            {
                return Text;
            }
        }

        #endregion
    }
}
