/*
 * Adds entries to a wrapped Menus collection through B1MenuItem.CreateMenuItem. Headers are
 * created as popups, items as strings and separators as separators. Every call passes 0 as the
 * last argument. The shorter overloads fill in a position of -1 and an empty image.
 */
namespace SBO.UI
{
    using SAPbouiCOM;

    public class B1FormMenu
    {
        private readonly Menus _innerMenu;

        public B1FormMenu(Menus innerMenu)
        {
            _innerMenu = innerMenu;
        }

        /// <summary>
        /// The only header overload that passes both a position and an image. The others route
        /// through it.
        /// </summary>
        public B1MenuItem AddMenuHeader(string menuUid, string title, int position, string image)
        {
            return B1MenuItem.CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_POPUP, _innerMenu, 0);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, string image)
        {
            return AddMenuHeader(menuUid, title, -1, image);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, int position)
        {
            return AddMenuHeader(menuUid, title, position, string.Empty);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title)
        {
            return AddMenuHeader(menuUid, title, -1, string.Empty);
        }

        public B1MenuItem AddMenuItem(string menuUid, string title, int position)
        {
            // Plain items are created with a null image.
            return B1MenuItem.CreateMenuItem(menuUid, title, null, position, BoMenuType.mt_STRING, _innerMenu, 0);
        }

        public B1MenuItem AddMenuItem(string menuUid, string title)
        {
            return AddMenuItem(menuUid, title, -1);
        }

        public B1MenuItem AddSeperator(string menuUid, int position)
        {
            // Separators carry neither a title nor an image.
            return B1MenuItem.CreateMenuItem(menuUid, null, null, position, BoMenuType.mt_SEPERATOR, _innerMenu, 0);
        }

        public B1MenuItem AddSeperator(string menuUid)
        {
            return AddSeperator(menuUid, -1);
        }
    }
}
