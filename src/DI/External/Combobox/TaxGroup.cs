namespace SBO.DI.External.Combobox
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a user control for EU taxes
    /// 
    /// </summary>
    public class TaxGroup : UserControl
    {
        #region --> Instance Variables <--
        
        private ComboBox _comboBox;
        private readonly Container _components;

        #endregion

        #region --> Constructor and Dispose <--

        public TaxGroup()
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
            _comboBox.Size = new Size(128, 21);
            _comboBox.TabIndex = 64;
            // 
            // Prisliste
            // 
            Controls.Add(_comboBox);
            Name = "Prisliste";
            Size = new Size(128, 24);
            ResumeLayout(false);
        }

        /// <summary>
        /// Fills the user control with tax groups
        /// </summary>
        /// <param name="includeAllOption">Flag to specify whether an "All" option should be added or not</param>
        public void Fill(bool includeAllOption)
        {
            // Fill does not clear first, so a second call without Clear duplicates the list; the
            // "All" entry goes first and becomes the default selection.
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Taxgroups -"));

            // Each row must give an integer "code" and a "name".
            B1Recordset rs = B1Recordset.Lists.TaxGroupsEu;
            while (!rs.EoF)
            {
                int key = rs.GetValueAsInteger("code");
                string text = rs.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));
                rs.MoveNext();
            }

            // Selects the first entry, so SelectedItem is set after any non-empty fill.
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
        public TaxGroup.InnerItem SelectedItem
        {
            get
            {
                // An empty list gives null rather than a failed cast.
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
            // Reads the static table shared by every TaxGroup control; an unknown key gives null.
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
            /// Shared by all TaxGroup instances and kept across Clear; only the first text stored
            /// for a key is kept.
            /// </summary>
            public static System.Collections.Hashtable Values = new System.Collections.Hashtable();
            
            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
                // Skips keys already present so a repeated key does not make Hashtable.Add throw.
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
