/*
 * Shows the business partner properties as a checked list, with All, None and Invert buttons that
 * set every check mark at once. Fill appends one InnerItem per entry in
 * ValidValuesHelper.Common.BpProperties, so call Clear before refilling or each property appears
 * twice. SetData then walks the same list by index and copies each check state into the
 * BusinessPartners object's Properties, addressed by the item's numeric key.
 */
namespace SBO.DI.External.CheckedListBox
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SBO.Businesslogic;
    using SAPbobsCOM;

    /// <summary>
    /// Provides a user control for business partner properties
    /// 
    /// </summary>
    public class BpProperties : UserControl
    {
        #region --> Instance Variables <--
        
        /// <summary>
        /// Holds InnerItem objects, and its item index is the position that SetData and the three
        /// button handlers pass to GetItemChecked and SetItemChecked.
        /// </summary>
        private System.Windows.Forms.CheckedListBox _checkedListBox;
        private System.Windows.Forms.Button _buttonAll;
        private System.Windows.Forms.Button _buttonNone;
        private System.Windows.Forms.Button _buttonInvert;
        private readonly Container _components;

        #endregion

        #region --> Constructor and Dispose <--

        public BpProperties()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Releases _components only when disposing is true, then lets the base control release the
        /// child controls added in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
                _components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// The list is anchored on all four sides so it grows with the control, while the buttons
        /// are anchored top-right at x 184 so they stay beside it. CheckOnClick makes a single
        /// click toggle an item.
        /// </summary>
        private void InitializeComponent()
        {
            _checkedListBox = new System.Windows.Forms.CheckedListBox();
            _buttonAll = new Button();
            _buttonNone = new Button();
            _buttonInvert = new Button();
            SuspendLayout();
            // 
            // _checkedListBox
            // 
            _checkedListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _checkedListBox.CheckOnClick = true;
            _checkedListBox.Location = new Point(0, 0);
            _checkedListBox.Name = "_checkedListBox";
            _checkedListBox.ScrollAlwaysVisible = true;
            _checkedListBox.Size = new Size(176, 154);
            _checkedListBox.TabIndex = 0;
            // 
            // _buttonAll
            // 
            _buttonAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonAll.Location = new Point(184, 8);
            _buttonAll.Name = "_buttonAll";
            _buttonAll.Size = new Size(75, 23);
            _buttonAll.TabIndex = 1;
            _buttonAll.Text = "All";
            _buttonAll.Click += ButtonAlleClick;
            // 
            // _buttonNone
            // 
            _buttonNone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonNone.Location = new Point(184, 40);
            _buttonNone.Name = "_buttonNone";
            _buttonNone.Size = new Size(75, 23);
            _buttonNone.TabIndex = 2;
            _buttonNone.Text = "None";
            _buttonNone.Click += ButtonIngenClick;
            // 
            // _buttonInvert
            // 
            _buttonInvert.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _buttonInvert.Location = new Point(184, 72);
            _buttonInvert.Name = "_buttonInvert";
            _buttonInvert.Size = new Size(75, 23);
            _buttonInvert.TabIndex = 3;
            _buttonInvert.Text = "Invert";
            _buttonInvert.Click += ButtonInvertClick;
            // 
            // BpProperties
            // 
            Controls.Add(_buttonInvert);
            Controls.Add(_buttonNone);
            Controls.Add(_buttonAll);
            Controls.Add(_checkedListBox);
            Name = "BpProperties";
            Size = new Size(264, 160);
            ResumeLayout(false);
        }

        /// <summary>
        /// Fills the user control with business partner properties
        /// </summary>
        public void Fill()
        {
            // Each key goes through Convert.ToInt32, so a key that is not numeric text throws and
            // stops the fill, leaving the items added so far in the list.
            foreach (var cur in ValidValuesHelper.Common.BpProperties)
            {
                _checkedListBox.Items.Add(new InnerItem(System.Convert.ToInt32(cur.Key), cur.Value));
            }
        }

        /// <summary>
        /// Clears the user control
        /// </summary>
        public void Clear()
        {
            _checkedListBox.Items.Clear();
        }

        /// <summary>
        /// Get otype data
        /// </summary>
        /// <param name="bp">// Call by reference, otherwise will it be null outside the function</param>
        public void SetData(ref BusinessPartners bp)
        {
            
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                var table = (InnerItem)_checkedListBox.Items[i];
                bool changed = _checkedListBox.GetItemChecked(i);
                // Every listed property is written, so an unchecked item sets tNO rather than
                // leaving the old value; for example, an unchecked item with Key 3 sets
                // Properties[3] to tNO.
                bp.Properties[table.Key] = changed ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            }
        }
        #region --> Events <--

        private void ButtonAlleClick(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, true);
            }
        }
        private void ButtonIngenClick(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, false);
            }
        }

        private void ButtonInvertClick(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                // Flips each item on its own, so checked items become unchecked and the reverse;
                // on an empty list the loop does nothing.
                _checkedListBox.SetItemChecked(i, !_checkedListBox.GetItemChecked(i));
            }
        }

        #endregion

        #region --> InnerClass <--

        /// <summary>
        /// Maps key to text - inner use
        /// </summary>
        public class InnerItem
        {
            /// <summary>
            /// The numeric property index that SetData uses to address Properties on the business
            /// partner.
            /// </summary>
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            /// <summary>
            /// The CheckedListBox shows ToString as the item label, so users see Text and never the
            /// key.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        #endregion

    }

}
