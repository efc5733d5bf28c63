namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents a form item of type <see cref="SAPbouiCOM.BoFormItemTypes.it_RECTANGLE"/>.
    /// </summary>
    public class B1Rectangle : B1Item
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The owning form.</param>
        public B1Rectangle(SAPbouiCOM.Item innerItem, B1Form innerB1Form): base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Places the specified item according to the following rule:
        /// 1. The first item will be near the left border of the rectangle.
        /// 2. The first item's Top coord will be equal to 5 pixels greater than rectangle.Top.
        /// 3. All items will be places in rows. Each row will consist of NumberOfColumns
        ///    items.
        /// </summary>
        /// <param name="numberOfColumns">The number of columns in each row.</param>
        /// <param name="addLinks">Defines whether the links must be added.</param>
        /// <param name="items">The items to place.</param>
        public void PlaceItems(int numberOfColumns, bool addLinks, params B1Item[] items)
        {
            // An empty list returns at once and leaves nothing to place; a null array would throw
            // NullReferenceException here.
            if (items.Length == 0)
                return;
            //
            // Set the first item position to the rectangle's top left corner.
            items[0].Left = Left + 5;
            // Only the first item is placed explicitly, 5 pixels in from the rectangle's left and
            // top, e.g. a rectangle at (100, 40) puts it at (105, 45); the form helper lays out
            // the rest starting from it.
            items[0].Top = Top + 5;
            // Must run after the first item is moved, because the helper reads its position as the
            // origin of the rows.
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, items);
        }

        /// <summary>
        /// Similar to overloaded method, except the UIDs of the items
        /// are being passed to the function.
        /// </summary>
        /// <param name="numberOfColumns"></param>
        /// <param name="addLinks"></param>
        /// <param name="itemsUids"></param>
        public void PlaceItems(int numberOfColumns, bool addLinks, params string[] itemsUids)
        {
            // The UID overload looks up only the first item here; an unknown UID fails in the
            // form's Items lookup.
            if (itemsUids.Length == 0)
                return;
            //
            // Set the first item position to the rectangle's top left corner.
            var firstItem = InnerForm.Items[itemsUids[0]];
            firstItem.Left = Left + 5;
            firstItem.Top = Top + 5;
            // The other UIDs are resolved by the form helper, in rows of numberOfColumns items.
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, itemsUids);
        }

        /// <summary>
        /// Similar to overloaded method, but allows you to specify vertical
        /// and horizontal spacing.
        /// </summary>
        /// <param name="numberOfColumns"></param>
        /// <param name="addLinks"></param>
        /// <param name="horizontalSpacing"></param>
        /// <param name="verticalSpacing"></param>
        /// <param name="itemsUids"></param>
        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params string[] itemsUids)
        {
            // The 5-pixel inset applies whatever spacing is passed; the spacing affects only the
            // gaps between the items placed after the first.
            if (itemsUids.Length == 0)
                return;
            //
            // Set the first item position to the rectangle's top left corner.
            var firstItem = InnerForm.Items[itemsUids[0]];
            firstItem.Left = Left + 5;
            firstItem.Top = Top + 5;
            // Placement order follows the order of the UIDs, so reordering them rearranges the
            // grid.
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, itemsUids);
        }

        /// <summary>
        /// Similar to overloaded method, but allows you to specify vertical
        /// and horizontal spacing.
        /// </summary>
        /// <param name="numberOfColumns"></param>
        /// <param name="addLinks"></param>
        /// <param name="horizontalSpacing"></param>
        /// <param name="verticalSpacing"></param>
        /// <param name="items"></param>
        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params B1Item[] items)
        {
            // Same 5-pixel anchor as the other overloads, so items in the rectangle line up the
            // same way whichever overload places them.
            if (items.Length == 0)
                return;
            //
            // Set the first item position to the rectangle's top left corner.
            items[0].Left = Left + 5;
            items[0].Top = Top + 5;
            // The rest of the items are placed relative to items[0] with the given spacing between
            // them.
            InnerForm.PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, items);
        }
    }
}
