using System.Collections.Generic;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Encapsulates the parameters for line search
    /// </summary>
    public class LineSearchParameters
    {
        /// <summary>
        ///     Initialized the line search parameters
        /// </summary>
        /// <param name="itemUid">Matrix or grid item ui</param>
        /// <param name="searchField">Search field ui</param>
        /// <param name="focusColumn">The focus column ui</param>
        /// <param name="searchColumns">List of searchable columns</param>
        /// <param name="excludeColumns">Columns to exclude for selection</param>
        /// <param name="folderUid">folder for show and hide</param>
        public LineSearchParameters(string itemUid, string searchField, string focusColumn,
            List<string> searchColumns, List<LineSearchExcludeParameters> excludeColumns = null, string folderUid =null)
        {
            // ExcludeColumns and FolderUid stay null when not given, so code reading them should
            // handle null.
            ExcludeColumns = excludeColumns;
            SearchColumns = searchColumns;
            FocusColumn = focusColumn;
            ItemUid = itemUid;
            SearchField = searchField;
            FolderUid = folderUid;
        }

        /// <summary>
        /// Parameterless constructor so the properties can be set one by one with an object
        /// initializer.
        /// </summary>
        public LineSearchParameters()
        {
        }

        /// <summary>
        ///     Item ui of the matrix or the grid
        /// </summary>
        public string ItemUid { get; set; }

        /// <summary>
        ///     Focus column (column ui) of the matrix or the grid
        /// </summary>
        public string FocusColumn { get; set; }

        /// <summary>
        ///     Item ui of the search field
        /// </summary>
        public string SearchField { get; set; }

        /// <summary>
        ///     List of column ui for columns to search in
        /// </summary>
        public List<string> SearchColumns { get; set; }

        /// <summary>
        ///     excluded items from seach columns
        /// </summary>
        public List<LineSearchExcludeParameters> ExcludeColumns { get; set; }

        /// <summary>
        /// folder for show and hide
        /// </summary>
        public string FolderUid { get; set; }

    }
}
