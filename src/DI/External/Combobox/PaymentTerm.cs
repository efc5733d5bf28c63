/*
 * Fills a drop-down list user control with payment terms read row by row from
 * B1Recordset.Lists.PaymentTerms, using "code" as an int key and "name" as the caption. Each
 * InnerItem constructor also records its key and text in the static Values table, which is shared
 * by all PaymentTerm controls. GetTextFromKey reads that table to turn a term code back into its
 * text. Fill appends each time it runs, so Clear is needed before a refill.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class PaymentTerm : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public PaymentTerm()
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
            _comboBox.Size = new System.Drawing.Size(112, 21);
            _comboBox.TabIndex = 64;
            // 
            // BetalingsBetingelser
            // 
            Controls.Add(_comboBox);
            Name = "BetalingsBetingelser";
            Size = new System.Drawing.Size(112, 24);
            ResumeLayout(false);

        }

        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Payment terms -"));
            }

            var recordset = B1Recordset.Lists.PaymentTerms;
            // Reads until EoF; MoveNext at the end of each pass moves the loop forward.
            while (recordset.EoF == false)
            {
                var key = recordset.GetValueAsInteger("code");
                var text = recordset.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(key, text));
                recordset.MoveNext();
            }
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            // Only the visible list is emptied; the static Values table keeps every code
            // registered so far.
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

        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// Hashtable gives null for an unknown key, so ToString then throws a
        /// NullReferenceException. With the "all" entry added, -999 returns "- All Payment terms
        /// -".
        /// </summary>
        public string GetTextFromKey(Int32 key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
                // The first text stored for a code wins. The check also keeps Hashtable.Add from
                // throwing on a repeated code.
                if (Values.ContainsKey(key) == false)
                {
                    Values.Add(key, text);
                }
            }

            public override string ToString()
            {
                return Text;
            }

            /// <summary>
            /// Static, so all PaymentTerm controls share one table keyed by boxed ints.
            /// </summary>
            public static Hashtable Values = new Hashtable();
        }
    }
}
