/*
 * Asks the user once whether to join the usability improvement program and stores the answer in
 * the feedback configuration. OpenForm creates and centres the form unless a modal form is active;
 * EventItem handles Yes and No by setting UseFeedbackSystem through FeedbackController and
 * closing. Until one of those is pressed, the _canClose flag makes the handler cancel any attempt
 * to close the window, while the more-information button opens a web page and leaves the form
 * open.
 */
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.UI;
using SBO.UI.Events;
using System;
using SBO.Businesslogic;

namespace SBO.AddonLogic.View
{
    [B1Form("BOY_SBO_FEEDBACK",
        B1EventTypes.ItemPressed, B1EventTypes.FormClosing)]
    public class FeedbackForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Set by the Yes and No handlers before Close() so that close is not vetoed.
        /// </summary>
        private bool _canClose;
        public const string FormType = "BOY_SBO_FEEDBACK";

        private struct StaticText
        {
            public const string FeedbackText1 = "BOY_1";
            public const string FeedbackText2 = "BOY_2";
            public const string FeedbackText3 = "BOY_3";
            public const string FeedbackText4 = "BOY_4";
        }

        private struct Button
        {
            public const string MoreInfo = "BOY_9";
            public const string Yes = "BOY_10";
            public const string No = "BOY_11";
        }

        /// <summary>
        /// Private, so only OpenForm creates the form; it is a floating 410 by 165 window titled
        /// with the program name.
        /// </summary>
        private FeedbackForm() : base(SboTranslation.UsabilityImprovementProgram, BoFormBorderStyle.bofbs_Floating, 410, 165)
        {
            InitializeComponents(DesignForm);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Yes and No are handled in the before-action phase, before the item's default action.
            if (pVal.IsItemPressed(Button.Yes, EventState.BeforeAction))
            {
                var feedbackConfig = FeedbackController.GetConfiguration();
                feedbackConfig.UseFeedbackSystem = true;
                FeedbackController.UpdateConfiguration(feedbackConfig);
                _canClose = true;
                try
                {
                    Close();
                }
                catch
                {
                    //sometimes the form is not closable because it is closed by other addons
                }
            }
            else if (pVal.IsItemPressed(Button.No, EventState.BeforeAction))
            {
                // Mirrors the Yes branch but stores false, so the answer is always written before
                // the form closes.
                var feedbackConfig = FeedbackController.GetConfiguration();
                feedbackConfig.UseFeedbackSystem = false;
                FeedbackController.UpdateConfiguration(feedbackConfig);
                _canClose = true;
                try
                {
                    Close();
                }
                catch
                {
                    //sometimes the form is not closable because it is closed by other addons
                }
            }
            else
            {
                // Cancels the close and shows an error as long as no choice has been saved.
                if (!_canClose && pVal.IsFormClosing())
                {
                    Notification.StatusbarError(SboTranslation.PleaseSelectEitherYesOrNo);
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsItemPressed(Button.MoreInfo))
                {
                    // Does not set _canClose, so the user still has to answer afterwards.
                    ExternalLauncher.Run("https://downloads.example/b1up/uip/");
                }
            }
        }

        public static void OpenForm()
        {
            // The form is not shown over another modal form, or when that check fails.
            if (ModalFormIsActive())
            {
                return;
            }

            var feedbackConfig = FeedbackController.GetConfiguration();

            var title = $"{Addon.AddonData.AddonHumanName}: {SboTranslation.UsabilityImprovementProgram}";
            // The title set here replaces the one passed to the base constructor, prefixing it
            // with the add-on name.
            var form = new FeedbackForm {Title = title};
            form.Centrer();
        }

        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as modal, which makes OpenForm return without
                // showing the form.
                Logging.Log.WriteDefaultLogEntry("Error checking for modal form in Feedback (" + ex.Message + ")", Logging.LogEntryType.Warning);
                return true;
            }
        }

        private void DesignForm()
        {
            var feedbackText1 = StaticTexts.Add(StaticText.FeedbackText1, SboTranslation.TheUsabilityImprovementProgramUIPIsAnAnonymousProgramDesignedTo, 400);
            // The add-on's display name is inserted into this sentence through string.Format.
            var feedbackText2 = StaticTexts.Add(StaticText.FeedbackText2, string.Format(SboTranslation.CollectInformationAboutHowOurCustomersUse, Addon.AddonData.AddonHumanName), 400);
            var feedbackText3 = StaticTexts.Add(StaticText.FeedbackText3, SboTranslation.ParticipationInTheUIPIsVoluntaryAndTheEndResultsAreSoftwareImprovements, 400);
            var feedbackText4 = StaticTexts.Add(StaticText.FeedbackText4, SboTranslation.ToBetterMeetYourNeedsWouldYouLikeToParticipate, 400);

            Buttons.AddBottomRight(Button.MoreInfo, SboTranslation.MoreInformation);

            feedbackText1.Move(5, 10);
            feedbackText2.PlaceBelow(feedbackText1);
            // The extra spacing of 14 separates the first two sentences from the last two.
            feedbackText3.PlaceBelow(feedbackText2, 14);
            feedbackText4.PlaceBelow(feedbackText3);

            // Yes and No are created with the OK and Cancel button helpers; EventItem matches them
            // by their item IDs.
            Buttons.AddOk(Button.Yes, SboTranslation.Yes);
            Buttons.AddCancel(Button.No, SboTranslation.No);

            // Run after all items exist so the saved layout includes them.
            AddSupportForHebrewLanguage();
            SaveToXML();
        }
    }
}
