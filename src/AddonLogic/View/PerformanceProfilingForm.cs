/*
 * Shows a guide and controls for recording performance profiling snapshots of the add-on, then
 * hands the saved snapshots to an upload form. Start and Stop call the shared ProfilingController
 * and move a static step value between NotStarted, Started and Stopped. UpdateButtonsAndText turns
 * that step into the enabled buttons, the bold guide steps and the upload caption. A button combo
 * offers extra actions: enabling profiling at startup, opening the snapshot folder, and clearing
 * snapshots. Because the step is static, a form opened again later shows the state left by an
 * earlier one.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed, B1EventTypes.ComboSelect)]
    public class PerformanceProfilingForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_SBO_PERF";
        private const string ProfileStartupKey = "1";
        private const string OpenSnapshotFolder = "2";
        private const string ClearSnapshotKey = "3";
        /// <summary>
        /// Shared by every instance and kept for the whole process, so closing the form during
        /// profiling does not reset the buttons shown when it is reopened.
        /// </summary>
        private static ProfilingStep _step = ProfilingStep.NotStarted;

        private PerformanceProfilingForm()
            : base($"Performance profiling - {Addon.AddonData.AddonHumanName}", BoFormBorderStyle.fbs_FixedNoTitle, 500, 230)
        {
            InitializeComponents(DesignForm);
            // Runs before the combo is filled, so the buttons and bold steps match the current
            // step as soon as the form appears.
            UpdateButtonsAndText();
            MoveFormToLowerRightCorner(false);
            using (Freeze())
            {
                var combobox = ButtonComboboxes[ButtonCombo.Other];
                combobox.ExpandType = BoExpandType.et_ValueOnly;
                // Key "0" is a neutral entry with no action; the other keys are the constants
                // matched in HandleOtherOptions.
                combobox.SetValidValues(new Dictionary<string, string>
                {
                    {"0", SboTranslation.OtherOptions},
                    {ProfileStartupKey, SboTranslation.ProfileStartup},
                    {OpenSnapshotFolder, SboTranslation.OpenSnapshotsFolder},
                    {ClearSnapshotKey, SboTranslation.ClearSnapshots},
                });
                UserDatasourceOther.ValueAsString = "0";
            }
        }
        
        /// <summary>
        /// The checks form an else-if chain, so at most one action runs for each event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.Start))
            {
                // The step is set before the controller call, so the UpdateButtonsAndText call
                // that follows disables Start and enables Stop.
                _step = ProfilingStep.Started;
                Notification.StatusbarWarning("Profiling is starting");
                ProfilingController.Instance.StartProfiling();
                UpdateButtonsAndText();
                Notification.StatusbarSuccess($"Profiling started. Perform the action in the client that you want to profile now.");
            }
            else if (pVal.IsItemPressed(Button.Stop))
            {
                _step = ProfilingStep.Stopped;
                Notification.StatusbarWarning("Profiling is stopping");
                ProfilingController.Instance.StopProfiling();
                UpdateButtonsAndText();
                Notification.StatusbarSuccess("Profiling stopped");
            }
            else if (pVal.IsItemPressed(Button.Upload))
            {
                UploadSnapshots();
            }
            else if (pVal.IsComboSelect(ButtonCombo.Other))
            {
                HandleOtherOptions();
            }
            else if (pVal.IsItemPressed(Button.Ok))
            {
                Close();
            }
        }

        /// <summary>
        /// The upload form is opened, and this form closed, only when at least one snapshot is
        /// saved; otherwise an error is shown and the form stays open.
        /// </summary>
        private void UploadSnapshots()
        {
            if (ProfilingController.Instance.GetAllSavedSnapshots().Count > 0)
            {
                UploadShapshotForm.OpenForm();
                Close();
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoSnapshotsPleaseCreateOneOrMoreSnapshotsBeforeSending);
            }
        }

        private void HandleOtherOptions()
        {
            // Key "0" or any other unknown value matches no case and does nothing apart from the
            // reset below.
            switch (UserDatasourceOther.ValueAsString)
            {
                case ProfileStartupKey:
                    if (Notification.Prompt(SboTranslation.EnableStartupProfiling))
                    {
                        // Writes a marker file of type PerformanceProfileOnStartup to the user
                        // folder; as the message says, the add-on must be restarted before startup
                        // profiling takes effect.
                        new FileOptionController(FileType.PerformanceProfileOnStartup).CreateFile(FileLocation.UserFolder, null);
                        Notification.MessageBox(SboTranslation.PleaseRestartTheAddonToStartTheProfiling);
                    }
                    break;
                case OpenSnapshotFolder:
                    ProfilingController.Instance.OpenFolder();
                    break;
                case ClearSnapshotKey:
                    if (Notification.Prompt(SboTranslation.AreYouSureYouWantToClearAllProfilingSnapshots))
                    {
                        ProfilingController.Instance.ClearSnapshots();
                        // Refreshes the upload caption, whose file count and size change after
                        // clearing.
                        UpdateButtonsAndText();
                        Notification.StatusbarSuccess(SboTranslation.Done);
                    }
                    break;
            }

            // Always puts the combo back on the neutral entry, even when a prompt was declined, so
            // the combo never stays on an action.
            UserDatasourceOther.ValueAsString = "0";
        }

        /// <summary>
        /// Every label is first reset to normal and Upload disabled, then the switch bolds the two
        /// guide steps for the current state and enables the matching buttons. For example, in
        /// Started steps 3 and 4 are bold, Start is disabled, Stop is enabled, and Upload stays
        /// disabled from the reset. In NotStarted or Stopped, Upload and Start are enabled and Stop
        /// disabled.
        /// </summary>
        private void UpdateButtonsAndText()
        {
            using (Freeze())
            {
                StaticStep1.TextStyle = BoTextStyle.ts_NORMAL;
                StaticStep2.TextStyle = BoTextStyle.ts_NORMAL;
                StaticStep3.TextStyle = BoTextStyle.ts_NORMAL;
                StaticStep4.TextStyle = BoTextStyle.ts_NORMAL;
                StaticStep5.TextStyle = BoTextStyle.ts_NORMAL;
                StaticStep6.TextStyle = BoTextStyle.ts_NORMAL;
                ButtonUpload.Enabled = false;
                switch (_step)
                {
                    case ProfilingStep.NotStarted:
                        ButtonUpload.Enabled = true;
                        ButtonStart.Enabled = true;
                        ButtonStop.Enabled = false;
                        StaticStep1.TextStyle = BoTextStyle.ts_BOLD;
                        StaticStep2.TextStyle = BoTextStyle.ts_BOLD;
                        break;
                    case ProfilingStep.Started:
                        ButtonStart.Enabled = false;
                        ButtonStop.Enabled = true;
                        StaticStep3.TextStyle = BoTextStyle.ts_BOLD;
                        StaticStep4.TextStyle = BoTextStyle.ts_BOLD;
                        break;
                    case ProfilingStep.Stopped:
                        ButtonUpload.Enabled = true;
                        ButtonStart.Enabled = true;
                        ButtonStop.Enabled = false;
                        StaticStep5.TextStyle = BoTextStyle.ts_BOLD;
                        StaticStep6.TextStyle = BoTextStyle.ts_BOLD;
                        break;
                    default:
                        // Reached only if _step holds a value outside the three enum members.
                        throw new ArgumentOutOfRangeException();
                }
                
                var profiling = ProfilingController.Instance;

                // The controller is asked for the snapshot list and size on every refresh, so the
                // caption shows the current number of files and the size in MB.
                ButtonUpload.Caption = $"Send to Elderix ({profiling.GetAllSavedSnapshots().Count} file(s)/{profiling.GetSizeOfSnapshots()} mb)";
            }
        }

        /// <summary>
        /// The Start and Stop buttons are created in the slots that AddOk and AddCancel normally
        /// use, with their own ids and captions.
        /// </summary>
        private void DesignForm()
        {
            // Holds the selected key of the Other button combo.
            UserDatasources.Add(Userdatasource.Other, BoDataType.dt_LONG_TEXT);

            var text1 = StaticTexts.Add(StaticText.Text1, SboTranslation.PerformanceProfilingCanHelp, 500);
            var text2 = StaticTexts.Add(StaticText.Text2, SboTranslation.ThisIsDoneByCreating, 500);
            var text3 = StaticTexts.Add(StaticText.Text3, SboTranslation.NoCompanyDataOrSensitiveDataIsRecorded, 500);
            var steps = StaticTexts.Add(StaticText.Steps, SboTranslation.Steps, 300);
            var step1 = StaticTexts.Add(StaticText.Step1, SboTranslation.CreateASupportTicket, 500);
            var step2 = StaticTexts.Add(StaticText.Step2, SboTranslation.PressTheStartButton, 500);
            var step3 = StaticTexts.Add(StaticText.Step3, SboTranslation.PerformTheActionInTheClient, 500);
            var step4 = StaticTexts.Add(StaticText.Step4, SboTranslation.PressTheStopButton, 500);
            var step5 = StaticTexts.Add(StaticText.Step5, SboTranslation.RepeatStepMultipleTimesIfYouHaveMultipleScenarios, 500);
            var step6 = StaticTexts.Add(StaticText.Step6, SboTranslation.PressTheSendToElderixToSendTheSnapshotsToTheSupportTeam, 500);

            steps.TextStyle = BoTextStyle.ts_BOLD;

            var buttonCombo = ButtonComboboxes.AddBottomRight(ButtonCombo.Other, true, Userdatasource.Other, 100);
            Buttons.AddOk(Button.Start, SboTranslation.Start);
            Buttons.AddCancel(Button.Stop, SboTranslation.Stop);
            var buttonUpload = Buttons.AddBottomRight(Button.Upload, SboTranslation.SendToElderix, 200);

            text1.Move(5, 5);
            // Stacks the intro texts, the Steps heading and the six step lines below text1, which
            // is the only item given a fixed position.
            PlaceItems(1, false, text1, text2, text3, steps, step1, step2, step3, step4, step5, step6);
            // The upload button sits just left of the Other combo, which is anchored bottom right.
            buttonUpload.PlaceLeftTo(buttonCombo, 2);
        }

        /// <summary>
        /// These properties look items up by id on each access and hold no state of their own.
        /// </summary>
        private B1Button ButtonStart => Buttons[Button.Start];

        private B1Button ButtonStop => Buttons[Button.Stop];

        private B1Button ButtonUpload => Buttons[Button.Upload];

        private B1StaticText StaticStep1 => StaticTexts[StaticText.Step1];

        private B1StaticText StaticStep2 => StaticTexts[StaticText.Step2];

        private B1StaticText StaticStep3 => StaticTexts[StaticText.Step3];

        private B1StaticText StaticStep4 => StaticTexts[StaticText.Step4];

        private B1StaticText StaticStep5 => StaticTexts[StaticText.Step5];

        private B1StaticText StaticStep6 => StaticTexts[StaticText.Step6];

        private B1UserDatasource UserDatasourceOther => UserDatasources[Userdatasource.Other];

        /// <summary>
        /// The constructor does all setup, so each call creates and shows a fresh form.
        /// </summary>
        public static PerformanceProfilingForm OpenForm()
        {
            return new PerformanceProfilingForm();
        }

        /// <summary>
        /// Drives UpdateButtonsAndText; it changes only when Start or Stop is pressed.
        /// </summary>
        private enum ProfilingStep
        {
            NotStarted,
            Started,
            Stopped
        }

        private struct Button
        {
            public const string Start = "BOY_B1";
            public const string Stop = "BOY_B2";
            public const string Upload = "BOY_B3";
            public const string Ok = "BOY_B4";
        }

        private struct ButtonCombo
        {
            public const string Other = "BOY_OP1";
        }

        private struct StaticText
        {
            public const string Text1 = "BOY_S1";
            public const string Text2 = "BOY_S2";
            public const string Text3 = "BOY_S3";
            public const string Steps = "BOY_S4";
            public const string Step1 = "BOY_S5";
            public const string Step2 = "BOY_S6";
            public const string Step3 = "BOY_S7";
            public const string Step4 = "BOY_S8";
            public const string Step5 = "BOY_S9";
            public const string Step6 = "BOY_S10";
        }

        private struct Userdatasource
        {
            public const string Other = "BOY_U1";
        }
    }
}
