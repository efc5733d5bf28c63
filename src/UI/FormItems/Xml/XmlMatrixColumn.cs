using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// This class is used to build a matrix column on the XMLObject matrix.
    /// </summary>
    public class XmlMatrixColumn
    {
        /// <summary>
        /// The column starts unbound, with empty table and field names and an empty list of valid
        /// values.
        /// </summary>
        public XmlMatrixColumn(string uid, BoFormItemTypes type)
        {
            Uid = uid;
            Type = type;
            DataBind = new XmlMatrixColumnDataBind(false, string.Empty, string.Empty);
            ValidValues = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets the matrix column ID.
        /// </summary>
        public string Uid { get; private set; }
        /// <summary>
        /// Gets the matrix column item type.
        /// </summary>
        public BoFormItemTypes Type { get; private set; }
        /// <summary>
        /// Gets or sets the matrix column header. This is the columns display name.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the matrix column description. Part of the columns tooltip.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets whether this column is visible in the matrix.
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Gets or sets whether this column affects the form mode when user input is entered in a row cell.
        /// </summary>
        public bool AffectsFormMode { get; set; }
        /// <summary>
        /// Gets or sets the matrix column width in pixel.
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Gets or sets whether the description of the combo box value/ChooseFromList value/linked value should be displayed in the matrix column instead of the value. This applies if the virtual database field 'ValOn' has been previously defined, and validity has been set on.
        /// </summary>
        public bool DisplayDesc { get; set; }
        /// <summary>
        /// Gets or sets whether this column is editable.
        /// </summary>
        public bool Editable { get; set; }
        /// <summary>
        /// Gets or sets whether this column is right justified.
        /// </summary>
        public bool RightJustified { get; set; }
        /// <summary>
        /// Gets or sets the value when the checkbox is checked (Only used for CheckBoxes).
        /// </summary>
        public string ValOn { get; set; }
        /// <summary>
        /// Gets or sets the value when the checkbox is unchecked (Only used for CheckBoxes).
        /// </summary>
        public string ValOff { get; set; }
        /// <summary>
        /// Gets or sets the datasource information which this column is bound to.
        /// </summary>
        public XmlMatrixColumnDataBind DataBind { get; set; }
        /// <summary>
        /// Gets or sets the linked a UDF or system object with this column.
        /// </summary>
        public BoLinkedObject LinkedObject { get; set; }
        /// <summary>
        /// Gets or sets the dictionary containing valid values. Only used for editcolumns and comboboxcolumns.
        /// </summary>
        public Dictionary<string, string> ValidValues { get; set; }
    }
}
