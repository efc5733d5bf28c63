namespace SBO.DI.External.Combobox
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SBO.Businesslogic;

    /// <summary>
    /// Provides a user control for currencies
    /// 
    /// </summary>
    public class Currency : UserControl
    {
        #region --> Instance Variables <--
        
        private ComboBox _comboBox;
        private readonly Container _components;

        #endregion

        #region --> Constructor and Dispose <--

        public Currency()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                    _components.Dispose();
            }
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
            _comboBox.Size = new Size(88, 21);
            _comboBox.TabIndex = 64;
            // 
            // Currency
            // 
            Controls.Add(_comboBox);
            Name = "Valuta";
            Size = new Size(88, 24);
            ResumeLayout(false);
        }

        /// <summary>
        /// Fills the user control with currencies
        /// </summary>
        /// <param name="includeAllOption">Flag to specify whether an "All" option should be added or not</param>
        public void Fill(bool includeAllOption)
        {
            // Both the "##" entry and the local currency are included by default.
            Fill(includeAllOption, true, true);
        }

        /// <summary>
        /// Fills the user control with currencies
        /// </summary>
        /// <param name="includeAllOption">Flag to specify whether an "All" option should be added or not</param>
        /// <param name="includeMultiCurrency">Flag to specify whether "##" (Multi currency) option should be added or not</param>
        public void Fill(bool includeAllOption, bool includeMultiCurrency, bool includeLocalCurrency)
        {
            // Read before the list is built so the local currency can be left out when
            // includeLocalCurrency is false.
            string localCurrency = new B1BOB().GetLocalCurrency();
            // Fill does not clear first; the "All" entry is added first so it becomes the default
            // selection.
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Currencies -"));

            foreach (var cur in ValidValuesHelper.Common.Currencies)
            {
                if (!includeLocalCurrency)
                {
                    // Keys are compared as exact strings, so a currency code that differs from the
                    // local one only in case is still listed.
                    if (cur.Key != localCurrency)
                        _comboBox.Items.Add(new InnerItem(cur.Key, cur.Value));
                }
                else
                {
                    _comboBox.Items.Add(new InnerItem(cur.Key, cur.Value));
                }
            }

            // The "##" entry is always added last, after every real currency.
            if (includeMultiCurrency) _comboBox.Items.Add(new InnerItem("##", "All currencies"));
            // Selects the first entry: "All" if requested, else the first currency, or "##" when
            // nothing else was added.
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
        public Currency.InnerItem SelectedItem
        {
            get
            {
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
        public void Add(string key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// The value representing "All"
        /// </summary>
        public string AllValue => "-999";

        /// <summary>
        /// Returns the text its key maps to
        /// </summary>
        /// <param name="key">Key to lookup</param>
        /// <returns>Text or null</returns>
        public string GetTextFromKey(int key)
        {
            // The table stores string keys, so the int key is looked up by its string form, e.g.
            // -999 as "-999".
            return InnerItem.Values[key.ToString(System.Globalization.CultureInfo.InvariantCulture)]?.ToString();
        }

        #region --> InnerClass <--

        /// <summary>
        /// Maps key to text - inner use
        /// </summary>
        public class InnerItem
        {
            public string Key; 
            public string Text;

            /// <summary>
            /// Shared by all Currency instances and kept across Clear; the first text stored for a
            /// key wins.
            /// </summary>
            public static System.Collections.Hashtable Values = new System.Collections.Hashtable();
            
            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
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
