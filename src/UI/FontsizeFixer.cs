/*
 * Resizes form items to fixed default dimensions only when a local switch is on. The switch
 * requires a DI connection, a raw version of at least 930200, and a Fix93FontIssue.txt file in the
 * addon folder.
 */
namespace SBO.UI
{
    using System;
    using System.IO;

    using SBO.AddonLogic;

    using SAPbouiCOM;

    public static class FontSizeFixer
    {
        /// <summary>
        /// All three checks must pass. The file check runs on every call, because nothing is
        /// cached.
        /// </summary>
        public static bool ShouldFixStuff()
        {
            if (Addon.AddonData.ConnectedToDi && SBO.Enviroment.SboVersion.Raw >= 930200
                && File.Exists(Addon.AddonData.GetAddonFolder() + "\\Fix93FontIssue.txt"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Buttons get 65x19, static, edit, combo, check and option items get 80x14, and folders
        /// get 80x20.
        /// </summary>
        public static void SetDefaultFontSize10Dimensions(Item item)
        {
            if (!ShouldFixStuff())
            {
                return;
            }

            int width = -1;
            int height = -1;

            switch (item.Type)
            {
                case BoFormItemTypes.it_BUTTON:
                case BoFormItemTypes.it_BUTTON_COMBO:
                    width = 65;
                    height = 19;
                    break;

                case BoFormItemTypes.it_STATIC:
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_PANE_COMBO_BOX:
                case BoFormItemTypes.it_COMBO_BOX:
                case BoFormItemTypes.it_CHECK_BOX:
                case BoFormItemTypes.it_OPTION_BUTTON:
                    width = 80;
                    height = 14;
                    break;

                case BoFormItemTypes.it_FOLDER:
                    width = 80;
                    height = 20;
                    break;
            }

            // Item types without an entry keep the -1 sentinel and are left unchanged.
            if (width != -1 && height != -1)
            {
                item.Width = width;
                item.Height = height;
            }
        }
    }
}
