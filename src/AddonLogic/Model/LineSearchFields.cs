namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents the fields used for the line search
    /// </summary>
    public class LineSearchFields
    {
        /// <summary>
        ///     Initializes the fields
        /// </summary>
        /// <param name="staticTextId">The static text id</param>
        /// <param name="editTextId">The edit text id</param>
        /// <param name="buttonId">The button id</param>
        /// <param name="userDataSourceId">The user data source</param>
        /// <param name="maxtrixGridUid">The matrix or grid id</param>
        /// <param name="staticTextWidth">The width of the static text field</param>
        /// <param name="editTextWidth">The width of the edit text field</param>
        /// <param name="paneLevel">The pane level to show on</param>
        public LineSearchFields(string staticTextId, string editTextId, string buttonId, string userDataSourceId,
            string maxtrixGridUid, int staticTextWidth = 162, int editTextWidth = 88, int paneLevel = 0)
        {
            // Ids are kept as given; they should match items that exist on the form.
            StaticTextId = staticTextId;
            EditTextId = editTextId;
            ButtonId = buttonId;
            UserDataSourceId = userDataSourceId;
            MaxtrixGridUid = maxtrixGridUid;
            // Default widths are 162 for the static text and 88 for the edit box, used when the
            // caller leaves them out.
            StaticTextWidth = staticTextWidth;
            EditTextWidth = editTextWidth;
            // Pane level 0 is the default when no pane level is given.
            PaneLevel = paneLevel;
        }

        /// <summary>
        ///     The static text Id of the line search
        /// </summary>
        public string StaticTextId { get; set; }

        /// <summary>
        ///     Edit text id of the line search
        /// </summary>
        public string EditTextId { get; set; }

        /// <summary>
        ///     Button id of the line search
        /// </summary>
        public string ButtonId { get; set; }

        /// <summary>
        ///     User data source used for line search
        /// </summary>
        public string UserDataSourceId { get; set; }

        /// <summary>
        ///     Matrix id or grid to apply line search to
        /// </summary>
        public string MaxtrixGridUid { get; set; }

        /// <summary>
        ///     Width of the static text
        /// </summary>
        public int StaticTextWidth { get; set; }

        /// <summary>
        ///     Width of the edit box
        /// </summary>
        public int EditTextWidth { get; set; }

        /// <summary>
        ///     The pane level to show the line search on
        /// </summary>
        public int PaneLevel { get; set; }
    }
}
