/*
 * Loads payment methods from the OPYM table into a drop-down list user control, with string codes
 * as keys and descriptions as captions, sorted by description. The two Fill flags choose what is
 * read: both set loads every method, one set loads only incoming (Type 'I') or outgoing (Type 'O')
 * methods, and neither throws. Each InnerItem also stores its code and text in a static Values
 * table shared by all PaymentMethod controls, which GetTextFromKey reads.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    public class PaymentMethod : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        public PaymentMethod()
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
            _comboBox.Size = new System.Drawing.Size(88, 21);
            _comboBox.TabIndex = 64;
            // 
            // Valuta
            // 
            Controls.Add(_comboBox);
            Name = "Valuta";
            Size = new System.Drawing.Size(88, 24);
            ResumeLayout(false);

        }


        public void Fill(bool includeAllOption, bool incommingMethod, bool outgoingMethod)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All payment methods -"));
            }

            var additionalSqlCondition = string.Empty;
            // With both flags true the condition stays empty and every method is read. With (true,
            // false) it becomes WHERE Type = 'I'.
            if ((incommingMethod && outgoingMethod) == false)
            {
                if (incommingMethod)
                {
                    additionalSqlCondition = "WHERE Type = 'I'";
                }
                else if (outgoingMethod)
                {
                    additionalSqlCondition = "WHERE Type = 'O'";
                }
                else
                {
                    // This runs after the "all" entry has been added, so when it throws that entry
                    // remains in the list.
                    throw new Exception("Cant fill Payment Method Combobox with no incommingMethod or outgoingMethod");
                }
            }

            // The aliases code and name are the column names read below. With no filter the query
            // is the plain SELECT with only the ORDER BY.
            var sql = "SELECT PayMethCod AS code, Descript AS name FROM OPYM " + additionalSqlCondition + " ORDER BY Descript";
            var recordset = new B1Recordset(sql);
            while (recordset.EoF == false)
            {
                var key = recordset.GetValueAsString("code");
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
            // This leaves the static Values table as it is, so GetTextFromKey still finds codes
            // from earlier fills.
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
                return (InnerItem) _comboBox.SelectedItem;
            }
        }

        public void Add(string key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        /// <summary>
        /// Values is keyed by string, so the int key is looked up by its string form.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key.ToString()].ToString();
        }

        public class InnerItem
        {
            public string Key;
            public string Text;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
                // Keys are strings here, so both "-999" and each PayMethCod are stored as text.
                // Only the first text for a code is kept.
                if (Values.ContainsKey(key) == false)
                {
                    Values.Add(key, text);
                }
            }

            public override string ToString()
            {
                return Text;
            }

            public static Hashtable Values = new Hashtable();
        }
    }
}
