using System;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Provides new Button objects on a B1 WinForm application.
    /// </summary>
    public class ButtonCollection : ItemCollection
    {
        public ButtonCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }


        /// <summary>
        /// A width or height of -1 means keep the default size. The caption goes through
        /// LanguageHandler.PrepareCaption, and an empty caption is skipped.
        /// </summary>
        private B1Button CreateBasicButton(string itemUid, string caption, int width, int height, int? panelevel)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_BUTTON, panelevel);
            if (!string.IsNullOrEmpty(caption))
                ((Button)item.Specific).Caption = LanguageHandler.PrepareCaption(caption);
            if (width != -1)
                item.Width = width;
            if (height != -1)
                item.Height = height;
            return new B1Button(item, InnerB1Form);
        }

        /// <summary>
        /// Image buttons always get an explicit size and are switched to bt_Image before the image
        /// is set.
        /// </summary>
        private B1Button CreateBasicButtonImageBtn(string itemUid, string image, int width, int height, int? panelevel)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_BUTTON, panelevel);
            item.Width = width;
            item.Height = height;
            Button btn = (Button)item.Specific;
            btn.Type = BoButtonTypes.bt_Image;
            btn.Image = image;
            return new B1Button(item, InnerB1Form);
        }


        /// <summary>
        /// Adds a Button to the form.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        public B1Button Add(string itemUid, string caption)
        {
            // Passes -1 as panelevel, whereas the image-button overloads pass null; CreateItem
            // receives each value as it stands.
            return CreateBasicButton(itemUid, caption, -1, -1, -1);
        }


        /// <summary>
        /// Adds a Button with width according to numbers to form.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        /// <param name="width">The width.</param>
        public B1Button Add(string itemUid, string caption, int width)
        {
            return CreateBasicButton(itemUid, caption, width, -1, -1);
        }


        /// <summary>
        /// Adds a Button where width and height is according to numbers to form.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public B1Button Add(string itemUid, string caption, int width, int height)
        {
            return CreateBasicButton(itemUid, caption, width, height, -1);
        }


        public B1Button AddImageBtn(string itemUid, string image, int width, int height)
        {
            return CreateBasicButtonImageBtn(itemUid, image, width, height, null);
        }


        public B1Button AddImageBtnToPane(int panelevel, string itemUid, string image, int width, int height)
        {
            return CreateBasicButtonImageBtn(itemUid, image, width, height, panelevel);
        }


        /// <summary>
        /// Adds a Button to specified panelevel in a form.
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        public B1Button AddToPane(int panelevel, string itemUid, string caption)
        {
            return CreateBasicButton(itemUid, caption, -1, -1, panelevel);
        }


        /// <summary>
        /// Adds a Button to a specified panelevel in a form and with width according to numbers.
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        /// <param name="width">The width.</param>
        public B1Button AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            return CreateBasicButton(itemUid, caption, width, -1, panelevel);
        }


        /// <summary>
        /// Adds a Button in a specified panelevel width width and height according to numbers.
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public B1Button AddToPane(int panelevel, string itemUid, string caption, int width, int height)
        {
            return CreateBasicButton(itemUid, caption, width, height, panelevel);
        }


        /// <summary>
        /// Adds a Button with default values and LinkToObject Add to form in the bottom left corner.
        /// </summary>
        public B1Button AddOk()
        {
            // UID "1" is the button ID that Business One treats as OK/Add, so the caption is left
            // empty for the client to fill in.
            B1Button button = CreateBasicButton("1", string.Empty, -1, -1, -1);
            button.Left = 5;
            // Here the client height is read from InnerForm, while the ButtonCombobox collection
            // reads it from the B1Form wrapper.
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            InnerB1Form.DefButton = "1";
            return button;
        }


        /// <summary>
        /// Adds a Button with width according to numbers that is located int he bottom left corner of the form.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        public B1Button AddOk(string itemUid, string caption)
        {
            B1Button button = CreateBasicButton(itemUid, caption, -1, -1, -1);
            button.Left = 5;
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            InnerB1Form.DefButton = itemUid;
            return button;
        }


        /// <summary>
        /// Adds a button to form in the bottom left corner and with width according to numbers.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        public B1Button AddOk(string itemUid, string caption, int width)
        {
            B1Button button = CreateBasicButton(itemUid, caption, width, -1, -1);
            button.Left = 5;
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            InnerB1Form.DefButton = itemUid;
            return button;
        }


        /// <summary>
        /// Adds a Button with default values and LinkToObject Add in bottom left corner width form to the form.
        /// </summary>
        public B1Button AddCancel()
        {
            // UID "2" is the Business One Cancel button. Left assumes the OK button has the same
            // width as this one: with width 65, Left is 5 + 65 + 5 = 75.
            B1Button button = CreateBasicButton("2", string.Empty, -1, -1, -1);
            button.Left = 5 + button.Width + 5;
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            return button;
        }


        /// <summary>
        /// Adds a Button to form on the bottom left corner next to OK-button if that exists
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        public B1Button AddCancel(string itemUid, string caption)
        {
            B1Button button = CreateBasicButton(itemUid, caption, -1, -1, -1);
            // The position is worked out from this button's own width; the actual OK button is
            // never looked up.
            button.Left = 5 + button.Width + 5;
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            return button;
        }


        /// <summary>
        /// Adds a Button to form on the bottom left corner next to OK-button if that exists
        /// Use width (1/2 of ClientWidth)
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        /// <param name="width">Width (1/2 of ClientWidth)</param>
        public B1Button AddCancel(string itemUid, string caption, int width)
        {
            B1Button button = CreateBasicButton(itemUid, caption, width, -1, -1);
            button.Left = 5 + button.Width + 5;
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            return button;
        }

        public B1Button AddBottomRight(string itemUid, string caption)
        {
            B1Button button = CreateBasicButton(itemUid, caption, -1, -1, -1);
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            button.Left = InnerB1Form.InnerForm.Width - button.Width - 20;
            return button;
        }


        /// <summary>
        /// Adds a Button in bottom right corner with width according to numbers.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="width">The width.</param>
        /// <param name="caption">Static caption of the Button.</param>
        public B1Button AddBottomRight(string itemUid, string caption, int width)
        {
            B1Button button = CreateBasicButton(itemUid, caption, width, -1, -1);
            button.Top = (InnerB1Form.InnerForm.ClientHeight - 5) - button.Height;
            button.Left = InnerB1Form.InnerForm.Width - button.Width - 20;
            return button;
        }


        /// <summary>
        /// Adds a Button in top right corner with width according to numbers.
        /// </summary>
        /// <param name="itemUid">UID of the item. Must be unique on the form.</param>
        /// <param name="caption">Static caption of the Button.</param>
        /// <param name="width">The width.</param>
        public B1Button AddTopRight(string itemUid, string caption, int width)
        {
            B1Button button = CreateBasicButton(itemUid, caption, width, -1, -1);
            button.Top = 5;
            button.Left = InnerB1Form.InnerForm.Width - button.Width - 20;
            return button;
        }

        /// <summary>
        /// Adds a button to a form on the the panel with standard style, which after button is pressed shows help url.
        /// </summary>
        /// <param name="itemUidOfLinkItem">Uid of the item to LinkToObject url to.</param>
        /// <param name="reduceSizeOfLinkitem">Reduces width of linkitem to maintain total width</param>
        public B1Button AddHelpButton(string itemUidOfLinkItem, bool reduceSizeOfLinkitem = true)
        {
            return AddHelpButtonToPane(-1, itemUidOfLinkItem, reduceSizeOfLinkitem);
        }


        /// <summary>
        /// Counter that supplies the default UID suffix for help buttons. It is advanced both
        /// inside the suffix overload and again by its caller, so the automatic path moves it up by
        /// 2 each time (BOY_HE_0, then BOY_HE_2, ...). Past 999 the suffix is longer than 3
        /// characters and is rejected.
        /// </summary>
        private int _helpItemCounter = 0;
        /// <summary>
        /// Adds a button to a form on the the panel with standard style, which after button is pressed shows help url.
        /// </summary>
        /// <param name="panelevel">The panelevel of the Button.</param>
        /// <param name="itemUidOfLinkItem">Uid of the item to LinkToObject url to.</param>
        /// <param name="reduceSizeOfLinkitem">Reduces width of linkitem to maintain total width</param>
        public B1Button AddHelpButtonToPane(int panelevel, string itemUidOfLinkItem, bool reduceSizeOfLinkitem = true)
        {
            var button = AddHelpButtonToPane(panelevel, itemUidOfLinkItem, _helpItemCounter.ToString(), reduceSizeOfLinkitem);
            _helpItemCounter++;
            return button;
        }

        /// <summary>
        /// Creates a help button in a pane level with a specific button suffix.
        /// The suffix is appended to the format "BOY_HE_SUF"
        /// </summary>
        public B1Button AddHelpButtonToPane(int panelevel, string itemUidOfLinkItem, string helpButtonSuffix, bool reduceSizeOfLinkitem = true)
        {
            // The suffix makes the item UID unique. Whitespace is rejected as well as null and
            // empty.
            if (string.IsNullOrWhiteSpace(helpButtonSuffix))
            {
                throw new ArgumentException("Help button suffix cannot be null or empty");
            }
            // At most 3 characters, so "BOY_HE_" plus the suffix stays within 10 characters.
            if (helpButtonSuffix.Length > 3)
            {
                throw new ArgumentException("Help button suffix can max be 3 character long");
            }
            // Throws from the UI API if the linked item does not exist, and this happens before
            // any button is created.
            Item itemToLinkTo = this.InnerB1Form.InnerForm.Items.Item(itemUidOfLinkItem);
            var uid = string.Format("BOY_HE_" + helpButtonSuffix);
            // A 14x14 "?" button; the caption still goes through PrepareCaption.
            B1Button button = CreateBasicButton(uid, "?", 14, 14, panelevel);

            button.Top = itemToLinkTo.Top;
            button.LinkTo(itemUidOfLinkItem);

            // Taking 15 off the linked item makes room for the 14 wide button plus a 1 unit gap,
            // so the combined width stays the same.
            if (reduceSizeOfLinkitem)
                itemToLinkTo.Width = itemToLinkTo.Width - 15;

            // Left is computed after the possible shrink, so the button sits right next to the
            // item's new edge. For example, Left 100 and Width 150 reduced to 135 give 236.
            button.Left = itemToLinkTo.Left + itemToLinkTo.Width + 1;

            _helpItemCounter++;
            return button;
        }

        /// <summary>
        /// Retrieve an existing button inside this form
        /// </summary>
        public new B1Button this[string itemUid]
        {
            get { return new B1Button(GetItem(itemUid), InnerB1Form); }
        }
    }
}
