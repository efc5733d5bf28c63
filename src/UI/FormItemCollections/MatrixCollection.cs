using SAPbouiCOM;
using SBO.UI.FormItems;


namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Creates matrices; width and height are set after creation so they override the default
    /// dimensions applied in CreateItem.
    /// </summary>
    public class MatrixCollection : ItemCollection
    {
        public MatrixCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// Add a maxtrix to the form, using the default selection mode
        /// </summary>
        /// <param name="itemUid">Uid of the matrix</param>
        /// <param name="width">Width of the matrix</param>
        /// <param name="height">Height of the matrix</param>
        public B1Matrix Add(string itemUid, int width, int height)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX);

            item.Width = width;
            item.Height = height;

            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Add a maxtrix to the form, using the specified selection mode
        /// </summary>
        /// <param name="itemUid">Uid of the matrix</param>
        /// <param name="width">Width of the matrix</param>
        /// <param name="height">Height of the matrix</param>
        /// <param name="selectionMode">Selection mode of the rows</param>
        public B1Matrix Add(string itemUid, int width, int height, BoMatrixSelect selectionMode)
        {
            // Selection mode is set through the Matrix specific object after sizing; the plain Add
            // keeps the host's default.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX);

            item.Width = width;
            item.Height = height;
            ((Matrix)item.Specific).SelectionMode = selectionMode;

            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// panelevel pins the matrix to one pane; -1 leaves it on all panes.
        /// </summary>
        public B1Matrix AddToPane(int panelevel, string itemUid, int width, int height)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX, panelevel);

            item.Width = width;
            item.Height = height;

            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Add a maxtrix to Matrix Collection, using the specified selection mode
        /// </summary>
        /// <param name="itemUid">Uid of the matrix</param>
        /// <param name="width">Width of the matrix</param>
        /// <param name="height">Height of the matrix</param>
        /// <param name="selectionMode">Selection mode of the rows</param>
        public B1Matrix AddToPane(int panelevel, string itemUid, int width, int height, BoMatrixSelect selectionMode)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX, panelevel);

            item.Width = width;
            item.Height = height;
            ((Matrix)item.Specific).SelectionMode = selectionMode;

            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Hides the base indexers so lookups return B1Matrix wrappers, still through the shared
        /// form item cache.
        /// </summary>
        public new B1Matrix this[string itemUid]
        {
            get { return new B1Matrix(GetItem(itemUid), InnerB1Form); }
        }

        public new B1Matrix this[int index]
        {
            get { return new B1Matrix(GetItem(index), InnerB1Form); }
        }
    }
}
