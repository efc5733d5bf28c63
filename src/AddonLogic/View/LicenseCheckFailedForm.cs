/*
 * Explains why the add-on license check failed by showing the reason text, the installation number
 * and a grid of possible solutions the user can click. InitializeForm builds or reloads the
 * layout, sets the title, then fills a data table inside Freeze. The license status adds its rows
 * first through GetErrorMessageAndAddSolutions, then the internet, database and SAP license checks
 * can add more. Each row pairs a caption with a hidden SolutionId. Pressing the link button on a
 * caption reads that id back, and ActionOnPossibleSolutions picks the action. The license
 * administration and portal buttons reach two of those actions directly.
 */
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Control.CopySystemInformation;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBOLicense;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.Click, B1EventTypes.ItemPressed, B1EventTypes.ColumnLinkPressed)]
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class LicenseCheckFailedForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_SBO_LICFAIL";

        private struct Button
        {
            public const string LicenseAdministration = "BOY_B01";
            public const string Portal = "BOY_B02";
        }

        private struct DataTable
        {
            public struct PossibleSolutions
            {
                public const string Uid = "BOY_D1";
                public struct Columns
                {
                    /// <summary>
                    /// The column uids are the table uid plus a letter, such as "BOY_D1A". The
                    /// SolutionId column is hidden by FormatGrid and holds the enum value as an
                    /// integer.
                    /// </summary>
                    public const string Solution = Uid + "A";
                    public const string SolutionId = Uid + "B";
                }
            }
        }

        private struct EditText
        {
            public const string Error = "BOY_E1";
            public const string InstallNo = "BOY_E2";
        }

        private struct Grid
        {
            public const string PossibleSolutions = "BOY_G1";
        }

        private struct StaticText
        {
            public const string Error = "BOY_S1";
            public const string PossibleSolutions = "BOY_S2";
            public const string InstallNoCaption = "BOY_S3";
        }

        private struct UserDataSource
        {
            public const string Error = "BOY_U1";
            public const string InstallNo = "BOY_U2";
        }

        private B1Grid GridPossibleSolutions => Grids[Grid.PossibleSolutions];

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Each event is checked against the two buttons and the column link in this order, and
            // only the first match is handled.
            if (pVal.IsItemPressed(Button.LicenseAdministration))
            {
                OpenLicenseForm();
            }
            else if (pVal.IsColumnLinkedButtonPressed(Grid.PossibleSolutions, DataTable.PossibleSolutions.Columns.Solution))
            {
                ActionOnPossibleSolutions(pVal);
            }
            else if (pVal.IsItemPressed(Button.Portal))
            {
                OpenPortalLicenseKey();
            }
        }

        private static void OpenLicenseForm()
        {
            // The listed statuses open the offline import form for the add-on's product
            // identifier. Any other status opens the license form, but only when the license has a
            // product identifier; otherwise it also opens offline import.
            switch (Addon.License.Status)
            {
                case SboLicenseStatus.DataUnavailable:
                case SboLicenseStatus.IdExchangeIdUnidentified:
                case SboLicenseStatus.TimeInvalid:
                case SboLicenseStatus.ProductIdentifierMissing:
                case SboLicenseStatus.Expired:
                case SboLicenseStatus.InvalidTimeData:
                case SboLicenseStatus.UnidentifiedAddonID:
                    ImportOfflineLicenseForm.OpenForm(Addon.AddonData.ProductIdentifier);
                    break;
                default:
                    if (Addon.License.ProductIdentifier == null)
                    {
                        ImportOfflineLicenseForm.OpenForm(Addon.AddonData.ProductIdentifier);
                        break;
                    }
                    LicenseForm.OpenForm();
                    break;
            }
        }

        /// <summary>
        /// These values are written as integers into the hidden column and cast back when a link is
        /// pressed, so a row's id must match a member for its action to run.
        /// </summary>
        private enum SolutionId
        {
            ContactElderixSupport = 1,
            GoToLicenseAdministration = 2,
            GoToOfflineLicense = 3,
            EnsureInternetConnectivity = 4,
            NoSapLicense = 5,
            ContactPartner = 6,
            MaxNumberOfDatabasesExceeded = 7
        }

        private LicenseCheckFailedForm()
            : base(SboTranslation.LicenseCheckFailed, BoFormBorderStyle.fbs_FixedNoTitle, 490, 230)
        {
            InitializeForm();
        }

        public static LicenseCheckFailedForm OpenForm() => new LicenseCheckFailedForm();

        private void DesignForm()
        {
            // When LoadedFromXml is true, nothing is built here. Otherwise the sources, table,
            // items and layout are created, and SaveToXML comes last.
            if (LoadedFromXml()) return;

            UserDatasources.Add(UserDataSource.Error, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(UserDataSource.InstallNo, BoDataType.dt_LONG_TEXT);

            var dtPossibleSolutions = DataTables.Add(DataTable.PossibleSolutions.Uid);
            dtPossibleSolutions.Columns.Add(DataTable.PossibleSolutions.Columns.Solution, BoFieldsType.ft_Text, 254);
            dtPossibleSolutions.Columns.Add(DataTable.PossibleSolutions.Columns.SolutionId, BoFieldsType.ft_ShortNumber, 254);

            var stIssue = StaticTexts.Add(StaticText.Error, SboTranslation.Issue);
            var stSolutions = StaticTexts.Add(StaticText.PossibleSolutions, SboTranslation.PossibleSolutions);
            var stInstallNo = StaticTexts.Add(StaticText.InstallNoCaption, SboTranslation.InstallNo);

            var txtInstallNo = EditTexts.Add(EditText.InstallNo, SboTranslation.InstallNo, UserDataSource.InstallNo, width: 370);
            var txtArea = EditTexts.AddTextArea(EditText.Error, SboTranslation.Issue, UserDataSource.Error, 370, 50, true);
            // Both the issue text and the install number are disabled, so they are read-only.
            txtArea.Enabled = false;
            txtInstallNo.Enabled = false;

            Buttons.AddOk();
            var btnLicenseAdministration = Buttons.AddBottomRight(Button.LicenseAdministration, SboTranslation.LicenseAdministration, 120);
            // The portal button sits to the left of the license administration button, which is
            // placed at the bottom right.
            Buttons.Add(Button.Portal, SboTranslation.PartnerPortal, 120).PlaceLeftTo(btnLicenseAdministration);

            // The grid is 367 by 90 and uses ms_None, so rows are not selected when clicked.
            var grdSolutions = Grids.Add(Grid.PossibleSolutions, dtPossibleSolutions, 367, 90, BoMatrixSelect.ms_None);

            stIssue.Move(5, 5);
            txtArea.PlaceRightTo(stIssue);
            grdSolutions.PlaceBelow(txtArea, 1);
            // Each caption is placed to the left of its field after the field is positioned,
            // because placement is relative to an item that already has its place.
            stSolutions.PlaceLeftTo(grdSolutions, 15);
            txtInstallNo.PlaceBelow(grdSolutions, -2);
            stInstallNo.PlaceLeftTo(txtInstallNo, 15);

            SetTabOrder(txtArea);
            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        private void FormatGrid()
        {
            GridPossibleSolutions.RowHeaders.Width = 20;

            var solutionColumn = GridPossibleSolutions.EditTextColumns[DataTable.PossibleSolutions.Columns.Solution];
            // The linked object type gives the column a link button. Its press arrives as a
            // ColumnLinkPressed event, which EventItem routes to ActionOnPossibleSolutions.
            solutionColumn.LinkedObjectType = "143";
            solutionColumn.Editable = false;
            solutionColumn.TitleObject.Caption = SboTranslation.Solution;
            solutionColumn.Width = 329;

            // The id column stays in the data table for lookups but is hidden from the user.
            GridPossibleSolutions.Columns[DataTable.PossibleSolutions.Columns.SolutionId].Visible = false;
        }

        private void AddPossibleSolution(B1DataTable dt, string caption, SolutionId solution)
        {
            // Appends one row and writes to the last index. On an empty table, Count becomes 1 and
            // the values go to row 0; a second call writes to row 1.
            dt.Rows.Add(1);
            dt.SetValue(DataTable.PossibleSolutions.Columns.Solution, dt.Rows.Count - 1, caption);
            dt.SetValue(DataTable.PossibleSolutions.Columns.SolutionId, dt.Rows.Count - 1, (int)solution);
        }

        private void InitializeForm()
        {
            DesignForm();
            // The formatted title is followed by the product identifier in square brackets.
            Title = string.Format(SboTranslation.LicenseCheckForAddonFailed, Addon.AddonData.AddonHumanName) + " [" + Addon.AddonData.ProductIdentifier + "]";

            var dt = DataTables[DataTable.PossibleSolutions.Uid];
            using (Freeze())
            {
                FormatGrid();

                // The install number is shown as the installation id and the system id joined by
                // an underscore, matching the id used for offline licenses.
                UserDatasources[UserDataSource.InstallNo].ValueAsString = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;

                // This call comes before the later checks, so the status-based rows are listed
                // first. Its return value fills the issue text.
                UserDatasources[UserDataSource.Error].ValueAsString = GetErrorMessageAndAddSolutions(dt);

                var internetController = new InternetConnectivityController();
                // These rows are added whatever the status. For example, an expired license with
                // no internet gets the ContactPartner row, then the EnsureInternetConnectivity
                // row.
                if (!internetController.IsInternetAvailable())
                {
                    AddPossibleSolution(dt, "No internet detected. Resolve or retrieve license via other machine", SolutionId.EnsureInternetConnectivity);
                }
                if (!Addon.License.DbValid)
                {
                    AddPossibleSolution(dt, "Max number of databases exceeded. Please contact SAP Partner in order for them to administer valid databases on the Elderix portal.", SolutionId.MaxNumberOfDatabasesExceeded);
                }
                if (Addon.CurrentInstallationId + "_BOY_" + Addon.CurrentSystemId == "-1")
                {
                    AddPossibleSolution(dt, "No SAP License", SolutionId.NoSapLicense);
                }

                // The form is centred after all rows are added, while still inside Freeze.
                Centrer();
            }
        }

        private void ActionOnPossibleSolutions(B1ItemEvent pVal)
        {
            // The grid row is translated to a data table row before the hidden id is read, so the
            // id comes from the data table row that matches the pressed grid row.
            var rowIndex = GridPossibleSolutions.GetDataTableRowIndex(pVal.Row);
            var solution = (SolutionId)GridPossibleSolutions.DataTable.GetValueAsInteger(DataTable.PossibleSolutions.Columns.SolutionId, rowIndex);

            // Every SolutionId member has its own case, so default is reached only for an integer
            // outside them.
            switch (solution)
            {
                case SolutionId.MaxNumberOfDatabasesExceeded:
                    ExternalLauncher.Run("https://www.vendor.example/Link/MaxDatabases");
                    break;
                case SolutionId.EnsureInternetConnectivity:
                    Notification.MessageBox("Please ensure internet connectivity. If lack of internet connectivity is intentional, please retrieve an offline lincese from the Elderix Portal.");
                    break;
                case SolutionId.ContactElderixSupport:
                    Notification.MessageBox("Please contact Elderix Support.");
                    break;
                case SolutionId.NoSapLicense:
                    Notification.MessageBox("No active SAP License was found (Required in order to run the add-on). Contact you SAP Partner in order to get a license");
                    break;
                case SolutionId.ContactPartner:
                    Notification.MessageBox("Please contact your SAP partner.");
                    break;
                case SolutionId.GoToLicenseAdministration:
                    // This uses the same status-based routing as the button, so it can open the
                    // offline import form instead of the license form.
                    OpenLicenseForm();
                    break;
                case SolutionId.GoToOfflineLicense:
                    OpenPortalLicenseKey();
                    break;
                default:
                    Notification.MessageBox("No additional help available. Please contact your SAP Partner");
                    break;
            }
        }

        private static void OpenPortalLicenseKey()
        {
            ExternalLauncher.Run("https://license.vendor.example/LicenseKey");
        }

        private string GetErrorMessageAndAddSolutions(B1DataTable dt)
        {
            // Statuses not listed here add no row but still return the reason text. LicenseMissing
            // and NoLicenseLeft both lead to license administration with different captions, and
            // IdExchangeIdUnidentified and TimeInvalid share one caption.
            switch (Addon.License.Status)
            {
                case SboLicenseStatus.DataUnavailable:
                case SboLicenseStatus.ProductIdentifierMissing:
                case SboLicenseStatus.UnidentifiedAddonID:
                    AddPossibleSolution(dt, "Contact Elderix Support", SolutionId.ContactElderixSupport);
                    break;
                case SboLicenseStatus.LicenseMissing:
                    AddPossibleSolution(dt, "Assign a license via the license administration", SolutionId.GoToLicenseAdministration);
                    break;
                case SboLicenseStatus.NoLicenseLeft:
                    AddPossibleSolution(dt, "Reduce number of license assignments in the license administration", SolutionId.GoToLicenseAdministration);
                    break;
                case SboLicenseStatus.IdExchangeIdUnidentified: // fall through
                case SboLicenseStatus.TimeInvalid:
                    AddPossibleSolution(dt, "Retrieve correct offline license for addon " + Addon.AddonData.AddonHumanName, SolutionId.GoToOfflineLicense);
                    break;
                case SboLicenseStatus.Expired:
                    AddPossibleSolution(dt, "Please contact your SAP partner to purchase a license", SolutionId.ContactPartner);
                    break;
                case SboLicenseStatus.DbInvalid:
                    AddPossibleSolution(dt, "Please contact your SAP partner to renew your license", SolutionId.ContactPartner);
                    break;
                case SboLicenseStatus.InvalidTimeData:
                    AddPossibleSolution(dt, "Retrieve offline license for addon " + Addon.AddonData.AddonHumanName, SolutionId.GoToOfflineLicense);
                    break;
            }

            // The reason text comes from the license in every case, independent of which rows were
            // added.
            return Addon.License.InvalidReasonText;
        }
    }
}
