/*
 * Builds and looks up the columns of one matrix. The Add overloads create a column in the matrix's
 * Columns collection, set its caption, width, editability and visibility, optionally bind it to a
 * user data source or a table field, and return a B1Column wrapper. Lookups by uid or by index go
 * through two separate dictionaries that keep the first Column object fetched for each key. Every
 * Remove overload empties both dictionaries, so later lookups fetch fresh objects. The Columns
 * collection is fetched from the matrix once, on first use, and reused after that.
 */
using System;
using System.Collections.Generic;
using SBO.UI.FormItems;
using SAPbouiCOM;


namespace SBO.UI.FormItemCollections
{
  public class MatrixColumnCollection
  {
    /// <summary>
    /// The matrix whose columns this collection manages; every B1Column handed out is tied to it.
    /// </summary>
    private readonly B1Matrix _innerMatrix;
    /// <summary>
    /// These caches are cleared on every Remove, since uids and indices may no longer match.
    /// </summary>
    private readonly Dictionary<string, Column> _cachedColumnsByColUid = new Dictionary<string, Column>();
    /// <summary>
    /// Holds the Column fetched for each position. It is kept apart from the uid cache, so a column
    /// reached both by uid and by index is stored in both dictionaries.
    /// </summary>
    private readonly Dictionary<int, Column> _cachedColumnsByIndex = new Dictionary<int, Column>();
    /// <summary>
    /// Null until InnerColumns is first read; after that it holds the matrix's Columns object for
    /// the life of this collection.
    /// </summary>
    private Columns _innerColumns;

    public MatrixColumnCollection(B1Matrix innerMatrix)
    {
      _innerMatrix = innerMatrix;
    }

    private Columns InnerColumns
    {
      // The wrapped matrix is cast to Matrix only on first access, so constructing the collection
      // does not touch the UI API.
      get { return _innerColumns ?? (_innerColumns = ((Matrix)_innerMatrix.InnerMatrix).Columns); }
    }

    /// <summary>
    /// Returns the stored Column for colUid, fetching it from Columns and storing it on the first
    /// request. If Item throws, nothing is added, so no bad entry is kept.
    /// </summary>
    private Column GetCachedColumnByColUid(string colUid)
    {
      // The lock stops two callers asking for the same new uid from both adding it, which would
      // make Dictionary.Add throw on the duplicate key.
      lock (_cachedColumnsByColUid)
      {
        if (!_cachedColumnsByColUid.ContainsKey(colUid))
        {
          _cachedColumnsByColUid.Add(colUid, InnerColumns.Item(colUid));
        }

        return _cachedColumnsByColUid[colUid];
      }
    }

    /// <summary>
    /// Follows the same pattern as the uid lookup, keyed by position. The first request for index 2
    /// fetches Columns.Item(2), and later requests for 2 return that object until a Remove clears
    /// the cache.
    /// </summary>
    private Column GetCachedColumnByIndex(int index)
    {
      lock (_cachedColumnsByIndex)
      {
        if (!_cachedColumnsByIndex.ContainsKey(index))
        {
          _cachedColumnsByIndex.Add(index, InnerColumns.Item(index));
        }

        return _cachedColumnsByIndex[index];
      }
    }

    public B1Matrix InnerMatrix
    {
      get { return _innerMatrix; }
    }

    #region Add

    private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, bool displayDesc)
    {
      // Checked before the column is created, so a uid such as "ColumnUid01" (11 characters)
      // throws and leaves Columns unchanged, while "ColumnUid1" (10 characters) passes.
      if (colUid.Length > 10)
      {
        throw new UidToLongException(colUid, 10, this);
      }

      var column = InnerColumns.Add(colUid, type);
      // DisplayDesc is only ever switched on here; when displayDesc is false the property keeps
      // whatever default the new column has.
      if (displayDesc)
      {
        column.DisplayDesc = true;
      }

      column.TitleObject.Caption = caption;
      column.Width = width;
      column.Editable = editable;
      column.Visible = visible;

      return new B1Column(column, _innerMatrix);
    }

    /// <summary>
    /// Binds the new column to the user data source udsUid, passing an empty table name to
    /// SetBound.
    /// </summary>
    private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string udsUid, bool displayDesc)
    {
      if (colUid.Length > 10)
      {
        throw new UidToLongException(colUid, 10, this);
      }

      var column = InnerColumns.Add(colUid, type);
      if (displayDesc)
      {
        column.DisplayDesc = true;
      }

      column.TitleObject.Caption = caption;
      column.Width = width;
      column.Editable = editable;
      column.Visible = visible;

      // The column already exists in Columns when binding runs, so a failed binding leaves it in
      // place. The new exception's message names the data source uid and includes the original
      // message.
      try
      {
        column.DataBind.SetBound(true, string.Empty, udsUid);
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
      }

      return new B1Column(column, _innerMatrix);
    }

    private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string table, string field, bool displayDesc)
    {
      if (colUid.Length > 10)
      {
        throw new UidToLongException(colUid, 10, this);
      }

      var column = InnerColumns.Add(colUid, type);
      if (displayDesc)
      {
        column.DisplayDesc = true;
      }

      column.TitleObject.Caption = caption;
      column.Width = width;
      column.Editable = editable;
      column.Visible = visible;

      try
      {
        // If either table or field is null, empty or whitespace, the column is left unbound and no
        // error is raised.
        if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
        {
          column.DataBind.SetBound(true, table, field);
        }
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
      }

      return new B1Column(column, _innerMatrix);
    }

    public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible)
    {
      return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, false);
    }

    public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
    {
      return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, udsUid, false);
    }

    public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
    {
      return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, table, field, false);
    }

    public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, BoLinkedObject linkedObject)
    {
      // The generic Add has no linked-object parameter, so the target object type is set
      // afterwards by casting the column's ExtendedObject to LinkedButton.
      var column = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, false);
      ((LinkedButton)column.InnerColumn.ExtendedObject).LinkedObject = linkedObject;
      return column;
    }

    public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string udsUid, BoLinkedObject linkedObject)
    {
      var column = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, udsUid, false);
      ((LinkedButton)column.InnerColumn.ExtendedObject).LinkedObject = linkedObject;
      return column;
    }

    public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string table, string field, BoLinkedObject linkedObject)
    {
      var column = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, table, field, false);
      ((LinkedButton)column.InnerColumn.ExtendedObject).LinkedObject = linkedObject;
      return column;
    }

    public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible)
    {
      // Combo box columns are the only ones that pass displayDesc as true; every other column type
      // leaves DisplayDesc untouched.
      return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, true);
    }

    public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
    {
      return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, udsUid, true);
    }

    public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
    {
      return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, table, field, true);
    }

    public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible)
    {
      return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, false);
    }

    public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
    {
      return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, udsUid, false);
    }

    public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
    {
      return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, table, field, false);
    }

    public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible)
    {
      return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, false);
    }

    public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
    {
      return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, udsUid, false);
    }

    public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
    {
      return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, table, field, false);
    }
    #endregion

    /// <summary>
    /// Each dictionary is cleared under the same lock its lookup takes, so a lookup never runs
    /// while that dictionary is being cleared.
    /// </summary>
    private void ClearColumnCaches()
    {
      lock (_cachedColumnsByColUid)
      {
        _cachedColumnsByColUid.Clear();
      }

      lock (_cachedColumnsByIndex)
      {
        _cachedColumnsByIndex.Clear();
      }
    }

    /// <summary>
    /// Removal clears the column caches.
    /// </summary>
    public void Remove(B1Column column)
    {
      // Removes by the column's UniqueID, so the B1Column passed in need not have come from this
      // collection's caches.
      InnerColumns.Remove(column.UniqueID);
      ClearColumnCaches();
    }

    public void Remove(string colUid)
    {
      InnerColumns.Remove(colUid);
      ClearColumnCaches();
    }

    public void Remove(int index)
    {
      InnerColumns.Remove(index);
      ClearColumnCaches();
    }

    public B1Column this[string colUid]
    {
      // Each read builds a new B1Column around the cached Column, so two reads give different
      // wrappers over the same Column object.
      get { return new B1Column(GetCachedColumnByColUid(colUid), _innerMatrix); }
    }

    public B1Column this[int index]
    {
      get { return new B1Column(GetCachedColumnByIndex(index), _innerMatrix); }
    }

    public int Count
    {
      // Read from Columns on every call rather than from the caches, so it reflects columns added
      // or removed since.
      get { return InnerColumns.Count; }
    }
  }
}
