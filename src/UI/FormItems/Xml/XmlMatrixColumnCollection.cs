using System.Collections.Generic;
using System.Xml;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// To create a matrix column you can use this class to simply define a column based on the SAP Item type
    /// </summary>
    public class XmlMatrixColumnCollection
    {
        /// <summary>
        /// Backing list for MatrixColumnCollection. The getter returns this same list, so callers
        /// can add or remove columns without passing through the length check in Add.
        /// </summary>
        private readonly List<XmlMatrixColumn> _colums;
        public XmlMatrixColumnCollection()
        {
            _colums = new List<XmlMatrixColumn>();
        }
        public List<XmlMatrixColumn> MatrixColumnCollection
        {
            get { return _colums; }
        }
        /// <summary>
        /// Shared builder for unbound columns. It checks the uid, copies the settings onto a new
        /// column, appends it, and returns it so the caller can set more properties on it.
        /// </summary>
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, bool displayDesc)
        {
            // A uid longer than 10 characters is rejected before anything is built, so a failed
            // call leaves the collection unchanged. A null colUid throws NullReferenceException
            // here instead.
            if (colUid.Length > 10)
                throw new UidToLongException(colUid, 10, this);

            XmlMatrixColumn xmlMatrixColumn = new XmlMatrixColumn(colUid, type);
            // DisplayDesc is only ever set to true here, never false. With displayDesc false the
            // column keeps whatever default XmlMatrixColumn gives it.
            if (displayDesc)
                xmlMatrixColumn.DisplayDesc = true;
            xmlMatrixColumn.Title = caption;
            xmlMatrixColumn.Width = width;
            xmlMatrixColumn.Editable = editable;
            xmlMatrixColumn.Visible = visible;
            _colums.Add(xmlMatrixColumn);
            return xmlMatrixColumn;
        }
        /// <summary>
        /// Overload that binds the column to a user data source. The table name is passed as an
        /// empty string and udsUid goes into the field slot of the binding.
        /// </summary>
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string udsUid, bool displayDesc)
        {
            if (colUid.Length > 10)
                throw new UidToLongException(colUid, 10, this);

            XmlMatrixColumn xmlMatrixColumn = new XmlMatrixColumn(colUid, type);
            if (displayDesc)
                xmlMatrixColumn.DisplayDesc = true;
            xmlMatrixColumn.Title = caption;
            xmlMatrixColumn.Width = width;
            xmlMatrixColumn.Editable = editable;
            xmlMatrixColumn.Visible = visible;
            // The user data source uid is stored as the binding's Field, and TableName stays
            // empty.
            xmlMatrixColumn.DataBind = new XmlMatrixColumnDataBind(true, string.Empty, udsUid);

            _colums.Add(xmlMatrixColumn);
            return xmlMatrixColumn;
        }
        /// <summary>
        /// Adds a column to the matrix collection
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="displayDesc">If true, will display description on lookup.</param>
        /// <param name="table">The database table to save the data to.</param>
        /// <param name="field">The database field to save the data to.</param>
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string table, string field, bool displayDesc)
        {
            if (colUid.Length > 10)
                throw new UidToLongException(colUid, 10, this);

            XmlMatrixColumn xmlMatrixColumn = new XmlMatrixColumn(colUid, type);
            if (displayDesc)
                xmlMatrixColumn.DisplayDesc = true;
            xmlMatrixColumn.Title = caption;
            xmlMatrixColumn.Width = width;
            xmlMatrixColumn.Editable = editable;
            xmlMatrixColumn.Visible = visible;
            // Both table and field are stored exactly as given, so an empty or null table still
            // produces a bound column.
            xmlMatrixColumn.DataBind = new XmlMatrixColumnDataBind(true, table, field);
            _colums.Add(xmlMatrixColumn);
            return xmlMatrixColumn;
        }
        /// <summary>
        /// Adds an edit box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible)
        {
            // Edit text columns pass displayDesc false and leave that property at its default.
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, false);
        }
        /// <summary>
        /// Adds an edit box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="udsUid">The user defined datasource to bind to.</param>
        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, udsUid, false);
        }
        /// <summary>
        /// Adds a linked button so user can open the item or document linked to the displayed value
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="linkedObject">The enumeration related to the object linked to the button.</param>
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, BoLinkedObject linkedObject)
        {
            // The linked object is set after Add returns, so the column is already in the
            // collection when LinkedObject is assigned.
            XmlMatrixColumn xmlMatrixColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, false);
            xmlMatrixColumn.LinkedObject = linkedObject;
            return xmlMatrixColumn;
        }
        /// <summary>
        /// Adds a linked button so user can open the item or document linked to the displayed value
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="udsUid">The user defined datasource to bind to.</param>
        /// <param name="linkedObject">The enumeration related to the object linked to the button.</param>
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string udsUid, BoLinkedObject linkedObject)
        {
            XmlMatrixColumn xmlMatrixColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, udsUid, false);
            xmlMatrixColumn.LinkedObject = linkedObject;
            return xmlMatrixColumn;
        }
        /// <summary>
        /// Adds a linked button so user can open the item or document linked to the displayed value
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="table">The database table to save the data to.</param>
        /// <param name="field">The database field to save the data to.</param>
        /// <param name="linkedObject">The enumeration related to the object linked to the button.</param>
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string table, string field, BoLinkedObject linkedObject)
        {
            XmlMatrixColumn xmlMatrixColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, table, field, false);
            xmlMatrixColumn.LinkedObject = linkedObject;
            return xmlMatrixColumn;
        }
        /// <summary>
        /// Adds an edit box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="table">The database table to save the data to.</param>
        /// <param name="field">The database field to save the data to.</param>
        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, table, field,false);
        }
        /// <summary>
        /// Adds an combo box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            // Combo box columns are the only ones here that ask for DisplayDesc true.
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, true);
        }
        /// <summary>
        /// Adds an combo box. 
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="udsUid">The user defined datasource to bind to.</param>
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            // Combo box bound to a user data source, with DisplayDesc true like the unbound
            // overload.
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, udsUid, true);
        }
        /// <summary>
        /// Adds an combo box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="table">The database table to save the data to.</param>
        /// <param name="field">The database field to save the data to.</param>
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            // Combo box bound to a database table and field, with DisplayDesc true like the other
            // combo overloads.
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, table, field, true);
        }
        /// <summary>
        /// Adds a check box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, false);
        }
        /// <summary>
        /// Adds a check box.
        /// </summary>
        /// <param name="colUid">The unique ID of the column.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="udsUid">The user defined datasource to bind to.</param>
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, udsUid, false);
        }
        /// <summary>
        /// Adds a checkbox.
        /// </summary>
        /// <param name="colUid">The unique ID of the form item.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="table">The database table to save the data to.</param>
        /// <param name="field">The database field to save the data to.</param>
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, table, field, false);
        }
        /// <summary>
        /// Adds a picture to the matrix.
        /// </summary>
        /// <param name="colUid">The unique ID of the form item.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, false);
        }
        /// <summary>
        /// Adds a picture to the matrix
        /// </summary>
        /// <param name="colUid">The unique ID of the form item.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="udsUid">The user defined datasource to bind to.</param>
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, udsUid, false);
        }
        /// <summary>
        /// Adds a picture to the matrix
        /// </summary>
        /// <param name="colUid">The unique ID of the form item.</param>
        /// <param name="caption">The display header of the column. Must be unique to the form.</param>
        /// <param name="width">Width in pixels.</param>
        /// <param name="editable">If false, the box will be disabled.</param>
        /// <param name="visible">If false, the box will not be visible.</param>
        /// <param name="table">The database table to save the data to.</param>
        /// <param name="field">The database field to save the data to.</param>
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, table, field, false);
        }
    }
}
