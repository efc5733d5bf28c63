/*
 * Shows a small borderless help popup with a bold header, a read-only text area, an optional
 * image, an optional indicator bitmap, and More information, Full Help and OK buttons. OpenForm
 * passes the caller's position and height straight to the constructor. The constructor builds or
 * reloads the layout, then sizes and places the items inside one Freeze block. The text area
 * height is derived from the requested form height, minus the picture height when an image is
 * shown. EventItem handles the button presses later, using the parent uid and more-information
 * value stored by the constructor.
 */
using System.IO;
using System.Windows.Forms;
using SBO.AddonLogic.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using DataColumns = SAPbouiCOM.DataColumns;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    internal class HelpButtonForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_B1UP_HELP";

        private readonly string _parentFormUid;
        private readonly string _moreInformation;

        /// <summary>
        /// The base height of 10 is replaced by the height argument below, and indicatorTop sets
        /// the vertical position of the indicator bitmap.
        /// </summary>
        private HelpButtonForm(string parentFormUid, string header, string text, string moreInformation, string imagePath, int top, int left, int height, int indicatorTop)
            : base(SboTranslation.HelpSystem, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 280, 10)
        {
            _parentFormUid = parentFormUid;
            _moreInformation = moreInformation;
            // The status bar warning is raised before design and layout, so it is visible while
            // the form is being built.
            Notification.StatusbarWarning(SboTranslation.LoadingHelp);
            DesignForm();
            using (Freeze())
            {
                Top = top;
                Left = left;
                Height = height;

                StaticTexts[StaticText.Header].ItemValue = header;
                UserDatasources[UserdataSource.Text].ValueAsString = text;
                // When there is no more-information value, the button is hidden, so EventItem
                // cannot launch an empty value from it.
                if (string.IsNullOrEmpty(moreInformation)) Buttons[Button.MoreInformation].Visible = false;

                // 85 is kept free for the header and the buttons. With a height of 400 the text
                // area gets 315, or 165 when a 150-high image is placed below it.
                const int heightSpacing = 85;
                var editHeight = height - heightSpacing;
                var txtField = EditTexts[TextFields.Text];
                var imgField = PictureBoxes[PictureBox.Image];

                var indicatorPath = Path.Combine(Addon.AddonData.GetAddonResourceFolder(), "help_indicator.bmp");
                // The indicator is shown only when the bitmap exists in the add-on resource
                // folder; otherwise it stays hidden, as DesignForm left it.
                if (File.Exists(indicatorPath))
                {
                    var indicator = PictureBoxes["X"];
                    indicator.Picture = indicatorPath;
                    indicator.Visible = true;
                    indicator.Top = indicatorTop;
                }

                if (string.IsNullOrEmpty(imagePath))
                {
                    imgField.Visible = false;
                    txtField.Height = editHeight;
                }
                else
                {
                    try
                    {
                        var path = Path.Combine(Addon.AddonData.GetAddonResourceFolder(), imagePath);
                        // When the image file does not exist, nothing in this block runs, so the
                        // text area keeps its designed height of 280 and the picture box keeps its
                        // designed place.
                        if (File.Exists(path))
                        {
                            txtField.Height = editHeight - imgField.Height;
                            imgField.PlaceBelow(txtField);
                            imgField.Picture = path;
                        }
                    }
                    catch (System.Exception)
                    {
                        imgField.Visible = false;
                        txtField.Height = editHeight;
                    }
                }

                // The OK button goes to the left edge, 60 above the requested height.
                Buttons["1"].Move(5, height - 60);

                var btnMore = Buttons[Button.MoreInformation];
                // The More information button is anchored to the bottom-right corner, 5 above the
                // client bottom and 20 in from the right edge. The position is read from the
                // current inner form size, so this step must run after Height is set.
                btnMore.Top = InnerForm.ClientHeight - 5 - btnMore.Height;
                btnMore.Left = InnerForm.Width - btnMore.Width - 20;
            }
        }

        private struct Button
        {
            public const string MoreInformation = "BOY_4";
            public const string FullHelp = "BOY_7";
        }

        private struct PictureBox
        {
            public const string Image = "BOY_6";
        }

        private struct StaticText
        {
            public const string Header = "BOY_1";
        }

        private struct TextFields
        {
            public const string Text = "BOY_2";
        }
        private struct UserdataSource
        {
            public const string Text = "BOY_3";
        }

        private void DesignForm()
        {
            if (LoadedFromXml()) return;
            // The help text is bound to a long-text user data source of size 6400 (100 times 64),
            // and the text area below displays it.
            UserDatasources.Add(UserdataSource.Text, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 100 * 64);

            var stHeader = StaticTexts.Add(StaticText.Header, string.Empty, 205);
            stHeader.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

            var txtData = EditTexts.AddTextArea(
                TextFields.Text,
                string.Empty,
                UserdataSource.Text,
                255,
                280,
                true);

            // The text area is disabled, so the user can read the help text but not edit it.
            txtData.Enabled = false;

            var btnMore = Buttons.Add(Button.MoreInformation, SboTranslation.MoreInformation, 100);
            var btnInfo = Buttons.Add(Button.FullHelp, "Full Help", 50, 14);
            var img = PictureBoxes.Add(PictureBox.Image, string.Empty, 255, 150);
            // The picture box "X" is created hidden; the constructor shows it only when the
            // indicator bitmap exists.
            var indicator = PictureBoxes.Add("X", string.Empty, 5, 9);
            indicator.Visible = false;

            stHeader.Move(5, 5);
            txtData.PlaceBelow(stHeader);
            btnInfo.PlaceRightTo(stHeader, 0);

            Buttons.Add("1", SboTranslation.Ok);

            SaveToXML();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Events whose FormTypeEx is not this form type are ignored after the base handling.
            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed(Button.MoreInformation))
            {
                ExternalLauncher.Run(_moreInformation);
                // Setting BubbleEvent to false stops any further processing of the press once the
                // launch has been made.
                pVal.BubbleEvent = false;
            }
            else if (pVal.IsItemPressed(Button.FullHelp))
            {
                pVal.BubbleEvent = false;
                // Full help needs the parent form to still be open. This popup closes before the
                // menu item is activated; if the parent is gone, only a status bar warning is
                // shown.
                if (B1Form.IsFormOpen(_parentFormUid, true))
                {
                    Close();
                    B1MenuItem.ActivateMenuItem("275");
                }
                else
                {
                    Notification.StatusbarWarning("Parent window was closed - can't show full help");
                }
            }
        }


        public static HelpButtonForm OpenForm(string parentFormUid, string header, string text, string moreInformation, string imagePath, int top, int left, int height, int indicatorTop)
            => new HelpButtonForm(parentFormUid, header, text, moreInformation, imagePath, top, left, height, indicatorTop);
    }
}
