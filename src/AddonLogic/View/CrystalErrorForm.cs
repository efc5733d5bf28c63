/*
 * Builds and fills a floating troubleshooting window shown when a Crystal Report fails to launch.
 * OpenForm stores the caller's AdditionalInformation in a static field and constructs the form,
 * whose items DesignForm creates. Inside a freeze, it sets the title, runs file and database
 * connection checks, colors each checklist line green or red or leaves it blue, and writes the
 * exception text and a built parameter summary into two user datasources. EventItem later routes
 * button presses to helpers that open other forms, launch external targets, start the SAP preview
 * with the stored file path, or compose a support email from the stored error text.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.Businesslogic;
using System.Diagnostics;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View
{
    /// <summary>
    /// Ties FormType to item-pressed events; EventItem is where those presses arrive.
    /// </summary>
    [B1Form(CrystalErrorForm.FormType, B1EventTypes.ItemPressed)]
    public class CrystalErrorForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Static, so it holds whatever the most recent OpenForm call stored. EventItem reads it
        /// for the configuration button, so an older open window acts on the newest caller's
        /// callback.
        /// </summary>
        private static AdditionalInformation _additionalInformation;
        public const string FormType = "BOY_SBO_CRYSTALE";

        /// <summary>
        /// Private so that instances only come from OpenForm. DesignForm is handed to
        /// InitializeComponents to build the items that OpenForm then looks up by id.
        /// </summary>
        private CrystalErrorForm() : base(SboTranslation.IssueLaunchingCrystalReport, BoFormBorderStyle.fbs_Floating, 770,
            620,
            null, false)
        {
            this.InitializeComponents(DesignForm);
        }

        /// <summary>
        /// Convenience overload with an empty expected version and source. The version lines are
        /// left blank and the title falls back to the add-on name. The defaults (verify database
        /// on, loaded from file) make the verify line red, with its button hidden unless the
        /// product identifier check matches.
        /// </summary>
        public static void OpenForm(Exception exception, string pathToCrystal)
        {
            OpenForm(exception, pathToCrystal,
                new AdditionalInformation(string.Empty, string.Empty));
        }

        public static CrystalErrorForm OpenForm(Exception exception, string pathToCrystal, AdditionalInformation additionalInformation)
        {
            // Stored before the form exists so that a later press on the configuration button can
            // reach the callback.
            _additionalInformation = additionalInformation;
            var crystalErrorForm = new CrystalErrorForm();

            // Freeze returns a disposable, so whatever it sets up ends with the block, also when a
            // lookup inside throws.
            using (crystalErrorForm.Freeze())
            {
                // ToString gives the exception type, message and stack trace; a null exception
                // throws here.
                var error = exception.ToString();

                if (!string.IsNullOrEmpty(additionalInformation.Source))
                {
                    crystalErrorForm.Title = additionalInformation.Source + " " + SboTranslation.TriedToLaunchACrystalReportButEncounteredAProblem;
                }
                else
                {
                    crystalErrorForm.Title = Addon.AddonData.AddonHumanName + SboTranslation.TriedToLaunchACrystalReportButEncounteredAProblem;
                }

                crystalErrorForm.AddEnviromentInformationToTitle();

                // This is UserdataSource.CrystalFilePath, which OpenSapPreviewForm reads back when
                // the preview test runs.
                crystalErrorForm.UserDatasources["BOY_U1"].ValueAsString = pathToCrystal;

                // BOY_S2 is StaticText.FileReference. When the report is not loaded from a file
                // there is no configured path to show, so the line is hidden instead.
                if (additionalInformation.IsCrystalLoadedFromFile)
                {
                    crystalErrorForm.StaticTexts["BOY_S2"].Caption = "File-path in configuration: " + pathToCrystal;
                }
                else
                {
                    crystalErrorForm.StaticTexts["BOY_S2"].Visible = false;
                }

                var fileExist = crystalErrorForm.StaticTexts[StaticText.FileExist];
                // There are three cases. Loaded from file and present gives green; not loaded from
                // file hides the line; loaded from file but missing or unreachable gives red.
                // File.Exists returns false rather than throwing for empty or invalid paths.
                if (additionalInformation.IsCrystalLoadedFromFile && System.IO.File.Exists(pathToCrystal))
                {
                    fileExist.Caption = "- Crystal Report file found and accessible";
                    fileExist.ForeColorEx = System.Drawing.Color.Green;
                }
                else if (!additionalInformation.IsCrystalLoadedFromFile)
                {
                    fileExist.Visible = false;
                }
                else
                {
                    fileExist.Caption = "- Crystal Report file could not be found. Please correct path in Crystal Report configuration";
                    fileExist.ForeColorEx = System.Drawing.Color.Red;
                }

                var canConnectStaticText = crystalErrorForm.StaticTexts[StaticText.CanConnectToDatabase];
                // The connection test runs each time the form opens, using the stored database
                // information. Only its CanConnect flag picks the caption and color.
                var canConnect = DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation());
                if (canConnect.CanConnect)
                {
                    canConnectStaticText.Caption = "- Database connection information is entered and work";
                    canConnectStaticText.ForeColorEx = System.Drawing.Color.Green;
                }
                else
                {
                    canConnectStaticText.Caption = "- Database connection information is missing or incorrect. Please provide information";
                    canConnectStaticText.ForeColorEx = System.Drawing.Color.Red;
                }

                var verifyDatabaseWasUsedStaticText = crystalErrorForm.StaticTexts[StaticText.VerifyDatabaseWasUsed];
                var verifyDatabaseWasUsedButton = crystalErrorForm.Buttons[Button.VerifyDatabaseWasUsed];
                // With the option off the line is green. With it on, the caption and red color
                // depend on the product identifier, and only the last branch also hides the button
                // that opens the setting.
                if (!additionalInformation.VerifyDatabaseWasUsed)
                {
                    verifyDatabaseWasUsedStaticText.Caption =
                        "- 'Do not perform a 'Verify Database' on report load' option is not turned on";
                    verifyDatabaseWasUsedStaticText.ForeColorEx = System.Drawing.Color.Green;
                }
                else if (Addon.AddonData.ProductIdentifier == "BOY_USABILITY") {
                    verifyDatabaseWasUsedStaticText.Caption =
                        "- 'Do not perform a 'Verify Database' on report load' option is not turned on. Try turning it On";
                    verifyDatabaseWasUsedStaticText.ForeColorEx = System.Drawing.Color.Red;
                }
                else
                {
                    verifyDatabaseWasUsedStaticText.Caption =
                        "- 'Verify Database' option is turned on. Build add-on without this option";
                    verifyDatabaseWasUsedStaticText.ForeColorEx = System.Drawing.Color.Red;
                    verifyDatabaseWasUsedButton.Visible = false;
                }

                //Expected Crystal
                if (!string.IsNullOrEmpty(additionalInformation.ExpectedCrystalVersion))
                {
                    // Runs only when an expected version is given. Otherwise BOY_S11 and the
                    // installed-version line keep the empty captions from DesignForm, and BOY_S7
                    // stays blue.
                    crystalErrorForm.StaticTexts["BOY_S11"].Caption = "Expected: " +
                                                                      additionalInformation.ExpectedCrystalVersion;

                    if (additionalInformation.InstalledCrystalVersions?.Count > 0)
                    {
                        crystalErrorForm.StaticTexts[StaticText.InstalledCrystalVersion].Caption =
                            "Installed: " +
                            string.Join(", ", additionalInformation.InstalledCrystalVersions);

                        // BOY_S7 is the correct-version checklist line. An installed version
                        // counts as matching when it is a substring of the expected text: expected
                        // 13.0.20 with installed 13.0 gives green, while installed 14.0 alone
                        // gives red.
                        crystalErrorForm.StaticTexts["BOY_S7"].ForeColorEx =
                            additionalInformation.InstalledCrystalVersions.Any(x =>
                                additionalInformation.ExpectedCrystalVersion.Contains(x))
                                ? System.Drawing.Color.Green :
                                System.Drawing.Color.Red;
                    }
                    else
                    {
                        // A null or empty installed list is treated as a mismatch.
                        crystalErrorForm.StaticTexts["BOY_S7"].ForeColorEx = System.Drawing.Color.Red;
                        crystalErrorForm.StaticTexts[StaticText.InstalledCrystalVersion].Caption =
                            "Installed: UNKNOWN";
                    }
                }

                // The correct-datasource line turns red when any connection type is exactly the
                // SAP Business One string; otherwise it keeps its blue from DesignForm.
                if (additionalInformation.IsASapBusinessOneCrystalReportDatasourceUsed)
                {
                    crystalErrorForm.StaticTexts[StaticText.CorrectDatasource].ForeColorEx = System.Drawing.Color.Red;
                }

                if (additionalInformation?.OpenCrystalReportConfiguration == null)
                {
                    // With no callback the button has nothing to do, so it is moved off screen
                    // rather than made invisible.
                    crystalErrorForm.Buttons[Button.OpenCrystalConfiguration].MoveOffScreen();
                }

                // Collected from up to three optional sections, each prefixed with a newline. With
                // none present, the Extra Info area stays empty.
                string extraInfo = "";
                if (additionalInformation.GivenCrystalParametersAndThierValue != null)
                {
                    var givenCrystalParameters= new System.Text.StringBuilder();
                    givenCrystalParameters.AppendLine("Given parameters to Report (and used value):");
                    foreach (var parameter in additionalInformation.GivenCrystalParametersAndThierValue)
                    {
                        // Example: a given entry DocKey with value 5 adds the line - DocKey = "5".
                        // Values go through string.Format, so a null value shows as empty quotes.
                        givenCrystalParameters.AppendLine(string.Format("- {0} = \"{1}\"", parameter.Key, parameter.Value));
                    }
                    extraInfo += Environment.NewLine + givenCrystalParameters;
                }

                if (additionalInformation.ExpectedParametersAndTheirType != null)
                {
                    System.Text.StringBuilder expectedCrystalParameters = new System.Text.StringBuilder();
                    expectedCrystalParameters.AppendLine("Expected parameters from Report (and their type):");
                    foreach (var parameter in additionalInformation.ExpectedParametersAndTheirType)
                    {
                        expectedCrystalParameters.AppendLine("- " + parameter.Key + " (Type: \"" + parameter.Value + "\")" );
                    }
                    extraInfo += Environment.NewLine + expectedCrystalParameters;
                }

                if (additionalInformation.DatabaseTypesUsedInCrystalReport?.Count > 0)
                {
                    // Example: types ODBC and SAP Business One produce a line of asterisks, a
                    // blank line, the heading, then the lines - ODBC and - SAP Business One.
                    extraInfo += Environment.NewLine + "************" + Environment.NewLine + Environment.NewLine + "Used Crystal Report Database Connection Types: " + Environment.NewLine + "- " + string.Join(Environment.NewLine + "- " ,  additionalInformation.DatabaseTypesUsedInCrystalReport);
                }


                // Without a file path the preview test has nothing to load, because
                // OpenSapPreviewForm passes the stored path. Its checklist line BOY_S5, tip
                // BOY_S15 and button BOY_B2 are therefore hidden.
                if (!additionalInformation.IsCrystalLoadedFromFile)
                {
                    crystalErrorForm.StaticTexts["BOY_S15"].Visible = false;
                    crystalErrorForm.StaticTexts["BOY_S5"].Visible = false;
                    crystalErrorForm.Buttons["BOY_B2"].Visible = false;
                }

                crystalErrorForm.StaticTexts[StaticText.DatabaseType].Caption = "Database type: " + Addon.CurrentDatabaseType;

                // BOY_5 is UserdataSource.ErrorMessage, which ContactPartner later copies into the
                // support email. BOY_U2 feeds the Extra Info area.
                crystalErrorForm.UserDatasources["BOY_5"].ValueAsString = error;
                crystalErrorForm.UserDatasources["BOY_U2"].ValueAsString = extraInfo;
            }

            return crystalErrorForm;
        }

        /// <summary>
        /// Creates the datasources, texts and buttons, then positions them. Most placement is
        /// relative (PlaceBelow, PlaceRightTo), so each item must exist and be placed before
        /// anything placed against it. Reordering these steps shifts everything below.
        /// </summary>
        private void DesignForm()
        {
            // The file path is held as short text of 254 characters; the error and extra info use
            // long text.
            this.UserDatasources.Add(UserdataSource.CrystalFilePath, BoDataType.dt_SHORT_TEXT, 254);
            this.UserDatasources.Add(UserdataSource.ErrorMessage, BoDataType.dt_LONG_TEXT);
            this.UserDatasources.Add(UserdataSource.ExtraInfo, BoDataType.dt_LONG_TEXT);

            // Explanatory lines and tips get width 690, while checklist lines get 530, leaving
            // room for the buttons placed to their right.
            var checklistStaticText = this.StaticTexts.Add(StaticText.TroubleshootChecklist, "Please check the troubleshooting checklist below. You need to resolve any issues in [RED] and check items [BLUE] before you continue.", 690);
            var fileReferenceStaticText = this.StaticTexts.Add(StaticText.FileReference, "", 690);
            // Gray marks the explanatory lines under each checklist item; the blue below marks
            // items to check, matching the checklist's own legend.
            var grayColor = System.Drawing.Color.FromArgb(120, 120, 120);
            fileReferenceStaticText.ForeColorEx = grayColor;
            var expectedCrystalStaticText = this.StaticTexts.Add(StaticText.ExpectedCrystalVersion, "", 690);
            expectedCrystalStaticText.ForeColorEx = grayColor;
            var installedCrystalVersion = this.StaticTexts.Add(StaticText.InstalledCrystalVersion, "", 690);
            installedCrystalVersion.ForeColorEx = grayColor;
            var databaseType = this.StaticTexts.Add(StaticText.DatabaseType, "", 690);
            databaseType.ForeColorEx = grayColor;
            var recommendedDatasource = this.StaticTexts.Add(StaticText.RecommendedDatasource, "This is the recommended datasource as other sources normally lead to issues/are not supported", 690);
            recommendedDatasource.ForeColorEx = grayColor;
            var sampleReportTip = this.StaticTexts.Add(StaticText.SampleReportTip, "This test if the issue lies in the Crystal runtime or the report itself", 690);
            sampleReportTip.ForeColorEx = grayColor;
            var previewTip = this.StaticTexts.Add(StaticText.PreviewTip, "This test if the issue is an add-on issue or a general issue", 690);
            previewTip.ForeColorEx = grayColor;

            var franchieseMediumBlue = System.Drawing.Color.FromArgb(0, 114, 188);

            // Captions left empty here (verify, file existence, connection) are filled and colored
            // by OpenForm.
            var verifyDatabaseWasUsedStaticText = this.StaticTexts.Add(StaticText.VerifyDatabaseWasUsed, "", 530);
            verifyDatabaseWasUsedStaticText.TextStyle = BoTextStyle.ts_BOLD;
            var verifyDatabaseWasUsedTip = this.StaticTexts.Add(StaticText.VerifyDatabaseWasUsedTip, "Not using 'Verify Database' can help with various issues and is recommended to turn off", 690);
            verifyDatabaseWasUsedTip.ForeColorEx = grayColor;

            var fileExistStaticText = this.StaticTexts.Add(StaticText.FileExist, "", 530);
            fileExistStaticText.TextStyle = BoTextStyle.ts_BOLD;
            var canConnectStaticText = this.StaticTexts.Add(StaticText.CanConnectToDatabase, "", 530);
            canConnectStaticText.TextStyle = BoTextStyle.ts_BOLD;
            var canCrystalRunInSapPreviewStaticText = this.StaticTexts.Add(StaticText.CanCrystalRunInSapPreview, "- Check if Crystal Report can run with SAP Crystal Preview (If not it is a general Crystal issue)", 530);
            canCrystalRunInSapPreviewStaticText.ForeColorEx = franchieseMediumBlue;
            canCrystalRunInSapPreviewStaticText.TextStyle = BoTextStyle.ts_BOLD;
            var canRunSimpleReportStaticText = this.StaticTexts.Add(StaticText.CanRunSimpleReport, "- Create a simple Sample Report and test using it (A simple test is provided in the Add-on installation)", 530);
            canRunSimpleReportStaticText.ForeColorEx = franchieseMediumBlue;
            canRunSimpleReportStaticText.TextStyle = BoTextStyle.ts_BOLD;
            var correctDatasource = this.StaticTexts.Add(StaticText.CorrectDatasource, "- Change the datasource in the Crystal to Type: 'OLE DB (ADO)' on MSSQL / 'ODBC (RDO)' on HANA", 530);
            correctDatasource.ForeColorEx = franchieseMediumBlue;
            correctDatasource.TextStyle = BoTextStyle.ts_BOLD;
            var correctVersion = this.StaticTexts.Add(StaticText.CorrectCrystalVersion, "- Make sure the machine have the correct Crystal Report version installed (See install guide)", 530);
            correctVersion.ForeColorEx = franchieseMediumBlue;
            correctVersion.TextStyle = BoTextStyle.ts_BOLD;
            var contactSapPartnerStaticText = this.StaticTexts.Add(StaticText.ContactSapPartner, "- Contact your SAP Partner and include Screenshot of this window + the used Crystal Report File", 530);
            contactSapPartnerStaticText.ForeColorEx = franchieseMediumBlue;
            contactSapPartnerStaticText.TextStyle = BoTextStyle.ts_BOLD;
            // Drawn as blue underlined text, and EventItem reacts to presses on its id like a
            // button.
            var moreHelp = this.StaticTexts.Add(StaticText.MoreHelp, "Still having issues? Check out these online resources");
            moreHelp.FontSize = 14;
            moreHelp.TextStyle = BoTextStyle.ts_UNDERLINE;
            moreHelp.ForeColorEx = System.Drawing.Color.Blue;
            moreHelp.Height = 25;
            moreHelp.Width = 400;
            moreHelp.RightJustified = true;
            

            //Buttons
            var checkDatabaseInformationButton = this.Buttons.Add(Button.CheckDatabaseInformation, SboTranslation.CheckDatabaseInformation, 180, 14);
            var testWithSapPreviewButton = this.Buttons.Add(Button.TestWithSapPreview, "Test with SAP Crystal Preview", 180, 14);
            var changDatasourceButton = this.Buttons.Add(Button.ChangeDatasource, "Show me a video how to do it", 180, 14);
            var installOnCorrectVersionButton = this.Buttons.Add(Button.CheckInAddRemovePrograms, "Check in Add/Remove programs", 180, 14);
            var contactPartnerButton = this.Buttons.Add(Button.ContactPartner, "Contact Partner", 180, 14);
            var verifyDatabaseWasUsedButton = this.Buttons.Add(Button.VerifyDatabaseWasUsed, "Change setting and Learn More", 180, 14);
            var openCrystalConfigurationButton = this.Buttons.Add(Button.OpenCrystalConfiguration, "Open Configuration", 180, 14);

            //EditText
            var errorMessageEditText = this.EditTexts.AddTextArea(EditText.ErrorMessage, SboTranslation.ErrorMessage, UserdataSource.ErrorMessage, 430, 210, true);
            errorMessageEditText.Enabled = false;

            var parameterInfo = this.EditTexts.AddTextArea("BOY_E1", "Extra Info", UserdataSource.ExtraInfo, 300, 210, true);
            parameterInfo.Enabled = false;

            // Anchor for the relative layout: most other items are placed, directly or through a
            // chain, below or to the right of this line.
            checklistStaticText.Move(5, 5);

            fileExistStaticText.PlaceBelow(checklistStaticText, 10);
            fileReferenceStaticText.PlaceBelow(fileExistStaticText);
            // Each gray tip is placed under its checklist line and then shifted with Move(7, 0).
            fileReferenceStaticText.Move(7, 0);
            openCrystalConfigurationButton.PlaceRightTo(fileExistStaticText);

            canConnectStaticText.PlaceBelow(fileExistStaticText, 20);
            databaseType.PlaceBelow(canConnectStaticText);
            databaseType.Move(7, 0);
            checkDatabaseInformationButton.PlaceRightTo(canConnectStaticText);

            verifyDatabaseWasUsedStaticText.PlaceBelow(canConnectStaticText, 23);
            verifyDatabaseWasUsedTip.PlaceBelow(verifyDatabaseWasUsedStaticText);
            verifyDatabaseWasUsedTip.Move(7, 0);
            verifyDatabaseWasUsedButton.PlaceRightTo(verifyDatabaseWasUsedStaticText);
            

            canCrystalRunInSapPreviewStaticText.PlaceBelow(verifyDatabaseWasUsedStaticText, 23);
            previewTip.PlaceBelow(canCrystalRunInSapPreviewStaticText);
            previewTip.Move(7, 0);
            testWithSapPreviewButton.PlaceRightTo(canCrystalRunInSapPreviewStaticText);

            canRunSimpleReportStaticText.PlaceBelow(canCrystalRunInSapPreviewStaticText, 23);
            sampleReportTip.PlaceBelow(canRunSimpleReportStaticText);
            sampleReportTip.Move(7, 0);
            correctDatasource.PlaceBelow(canRunSimpleReportStaticText, 23);
            recommendedDatasource.PlaceBelow(correctDatasource);
            recommendedDatasource.Move(7, 0);
            changDatasourceButton.PlaceRightTo(correctDatasource);

            correctVersion.PlaceBelow(correctDatasource, 23);
            expectedCrystalStaticText.PlaceBelow(correctVersion);
            expectedCrystalStaticText.Move(7, 0);
            
            installedCrystalVersion.PlaceBelow(expectedCrystalStaticText);
            installOnCorrectVersionButton.PlaceRightTo(correctVersion);
            // The larger gap of 38 clears both version lines stacked under correctVersion.
            contactSapPartnerStaticText.PlaceBelow(correctVersion, 38);
            contactPartnerButton.PlaceRightTo(contactSapPartnerStaticText);

            // The two text areas go below the last checklist line, side by side.
            errorMessageEditText.PlaceBelow(contactSapPartnerStaticText, 23);
            parameterInfo.PlaceRightTo(errorMessageEditText, 1);

            // Pins the link to the bottom-right corner and depends on the Height 25 and Width 400
            // set above: it sits 5 above the client bottom and 35 from the right edge.
            moreHelp.Top = InnerForm.ClientHeight - 5 - moreHelp.Height;
            moreHelp.Left = InnerForm.Width - moreHelp.Width - 35;

            //OK
            this.Buttons.AddOk();
            this.AddSupportForHebrewLanguage();

            SaveToXML();
        }

        /// <summary>
        /// Base handling runs first, then at most one branch matches the pressed item id. Most
        /// branches set BubbleEvent to false so the press stops here.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.CheckDatabaseInformation))
            {
                this.CheckDatabaseInformation(pVal);
            }
            else if (pVal.IsItemPressed(Button.TestWithSapPreview))
            {
                this.OpenSapPreviewForm(pVal);
            }
            else if (pVal.IsItemPressed(Button.ChangeDatasource))
            {
                pVal.BubbleEvent = false;
                ExternalLauncher.Run("https://www.addon-vendor.example/Link/ChangeCrystalDatasource");
            }
            else if (pVal.IsItemPressed(Button.CheckInAddRemovePrograms))
            {
                pVal.BubbleEvent = false;
                // appwiz.cpl is the Windows Programs and Features panel, where installed Crystal
                // runtimes can be compared to the expected version.
                ExternalLauncher.Run("appwiz.cpl");
            }
            else if (pVal.IsItemPressed(Button.ContactPartner))
            {
                pVal.BubbleEvent = false;
                this.ContactPartner();
            }
            else if (pVal.IsItemPressed(Button.VerifyDatabaseWasUsed))
            {
                pVal.BubbleEvent = false;
                // The help link opens first. Then the main configuration menu is activated and an
                // item on the now-active form is clicked; any failure in those two steps, such as
                // a missing menu or item, only raises a status bar warning.
                ExternalLauncher.Run("https://www.addon-vendor.example/Link/CrystalDoNotverifyDatabase");
                try
                {
                    B1MenuItem.ActivateMenuItem("BOY_B1UP_CONFIG");
                    B1Form.ActiveForm.Items["BOY_14_4"]
                        .Click();
                }
                catch (Exception e)
                {
                    Notification.StatusbarWarning(
                        "Could not open B1UP Main Configuration: " + e.Message);
                }
            }
            else if (pVal.IsItemPressed(StaticText.MoreHelp))
            {
                ExternalLauncher.Run("https://www.addon-vendor.example/Link/CrystalProblems");
            }
            else if (pVal.IsItemPressed(Button.OpenCrystalConfiguration))
            {
                // Reads the static field, so it runs the callback from the latest OpenForm call; a
                // null callback does nothing.
                _additionalInformation.OpenCrystalReportConfiguration?.Invoke();   
            }
        }

        /// <summary>
        /// Builds a mailto link addressed to the partner email. %0A is the URL-encoded line break
        /// used throughout, and every &amp; in subject and body becomes "and" so it cannot end the
        /// body parameter early.
        /// </summary>
        private void ContactPartner()
        {
            var partnerInformation = PartnerInformationController.GetPartnerInformation();

            var sb = new System.Text.StringBuilder();
            // Environment facts block, embedded later in the body after the placeholder lines.
            sb.AppendFormat("SAP Version + Patchlevel: {0} ({1})", SboVersion.Major, SboVersion.Raw);
            sb.AppendFormat($"%0A");
            sb.AppendFormat("Add-on Version: {0}", Addon.AddonData.AddOnVersionHuman);
            sb.AppendFormat("%0A");
            sb.AppendFormat("Localization: {0}", Addon.CurrentDatabaseLocalization);
            sb.AppendFormat("%0A");
            sb.AppendFormat("Install no.: {0}", Addon.CurrentInstallationId);
            sb.AppendFormat("%0A");
            sb.AppendFormat("Database type: {0}", Addon.CurrentDatabaseType);
            sb.AppendFormat("%0A");
            sb.AppendFormat("User: {0}", Addon.CurrentUsername);
            sb.AppendFormat("%0A");

            var emailMessageSb = new System.Text.StringBuilder();
            emailMessageSb.AppendFormat("<Provide what you have tested and facts on the issue + attach Crystal Report used>");
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("<Provide screen-shot of error message and of the Crystal Report Definition>");
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("{0}", sb);
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("*** ");
            emailMessageSb.AppendFormat("%0A");
            emailMessageSb.AppendFormat("%0A");
            // The error text from BOY_5 has its newlines turned into %0A so it keeps its lines in
            // the mail client.
            emailMessageSb.AppendFormat("{0}",UserDatasources["BOY_5"].ValueAsString.Replace(Environment.NewLine, "%0A"));

            var topicSb = new System.Text.StringBuilder();
            topicSb.AppendFormat("Crystal Report issue");
            // Process.Start with a mailto string hands it to the default mail handler.
            Process.Start(string.Format("mailto:{0}?subject={1}&body={2}", partnerInformation.Email, topicSb.Replace("&", "and"), emailMessageSb.Replace("&", "and")));
        }

        private void CheckDatabaseInformation(B1ItemEvent pVal)
        {
            // Stops the press and opens the database information form used to fix the connection
            // check.
            pVal.BubbleEvent = false;
            DatabaseInformationInternalForm.OpenForm();
        }

        private void OpenSapPreviewForm(B1ItemEvent pVal)
        {
            pVal.BubbleEvent = false;
            // Declining the prompt does nothing. Accepting activates menu 4873 and assumes the
            // form it opens becomes the active one, then fills its edit field 410000004 with the
            // stored file path and clicks its button 410000001.
            if (Notification.Prompt(
                "This will launch the SAP External Crystal Report preview tool. " + Environment.NewLine +
                Environment.NewLine +
                "If your Crystal Report does not work in this tool that normally means that there is a general Crystal Issue and you need to resolve this before the report will work in the add-on." +
                Environment.NewLine + Environment.NewLine +
                "If your Crystal Report does work in the preview then please check you add-on configuration for incorrect parameters, missing parameters, SQL errors ect." +
                Environment.NewLine + Environment.NewLine + " Continue with test?"))
            {
                B1MenuItem.ActivateMenuItem("4873");
                var openReportForm = B1Form.ActiveForm;
                openReportForm.EditTexts["410000004"].ValueAsString = UserDatasources[UserdataSource.CrystalFilePath].ValueAsString;
                openReportForm.Buttons["410000001"].Click();
            }
        }

        /// <summary>
        /// Item ids for the buttons. Several ids also appear as literals in OpenForm and DesignForm
        /// (BOY_B2, BOY_S2, BOY_S5, BOY_S7, BOY_S11, BOY_S15, BOY_5, BOY_U1, BOY_U2, BOY_E1), so a
        /// change here must be repeated there.
        /// </summary>
        private struct Button
        {
            public const string CheckDatabaseInformation = "BOY_B1";
            public const string TestWithSapPreview = "BOY_B2";
            public const string ChangeDatasource = "BOY_B3";
            public const string CheckInAddRemovePrograms = "BOY_B4";
            public const string ContactPartner = "BOY_B6";
            public const string VerifyDatabaseWasUsed = "BOY_B7";
            public const string OpenCrystalConfiguration = "BOY_B8";
        }

        private struct EditText
        {
            public const string ErrorMessage = "BOY_2";
            public const string ParameterInfo = "BOY_E1";
        }

        private struct StaticText
        {
            public const string TroubleshootChecklist = "BOY_S1";
            public const string FileReference = "BOY_S2";
            public const string FileExist = "BOY_S3";
            public const string CanConnectToDatabase = "BOY_S4";
            public const string CanCrystalRunInSapPreview = "BOY_S5";
            public const string CanRunSimpleReport = "BOY_S6";
            public const string CorrectCrystalVersion = "BOY_S7";
            public const string CorrectDatasource = "BOY_S8";
            public const string ContactSapPartner = "BOY_S10";
            public const string ExpectedCrystalVersion = "BOY_S11";
            public const string DatabaseType = "BOY_S12";
            public const string RecommendedDatasource = "BOY_S13";
            public const string SampleReportTip = "BOY_S14";
            public const string PreviewTip = "BOY_S15";
            public const string VerifyDatabaseWasUsed = "BOY_S16";
            public const string VerifyDatabaseWasUsedTip = "BOY_S17";
            public const string InstalledCrystalVersion = "BOY_S18";
            public const string MoreHelp = "BOY_S19";
        }

        /// <summary>
        /// Datasource ids, separate from item ids. ErrorMessage and CrystalFilePath are read back
        /// by ContactPartner and OpenSapPreviewForm.
        /// </summary>
        private struct UserdataSource
        {
            public const string CrystalFilePath = "BOY_U1";
            public const string ErrorMessage = "BOY_5";
            public const string ExtraInfo = "BOY_U2";
        }
    }
}
