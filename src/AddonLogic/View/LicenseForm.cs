/*
 * Shows the add-on license (product, allowed version, validity or maintenance period,
 * installation/system identifier, last online check) and a grid with one checkbox column per
 * licensed product, where users are assigned to the main product and its components. The
 * constructor runs InitializeForm, which fills the header fields and then builds the grid columns
 * and one "assigned/total" counter per product. These per-product parts depend on the license, so
 * they are added after DesignForm on every opening. _assignedUserFieldUdsDictionary links each
 * product identifier to its counter's user datasource and is shared by loading, click handling and
 * saving. EventItem keeps the counters current on each checkbox click and can reject a click that
 * exceeds a product's user limit. On OK every product is validated before any assignment is saved
 * through UserAssignmentController.
 */
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBOLicense;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

#pragma warning disable CS1591 // Es fehlt ein XML-Kommentar für öffentlich sichtbaren Typ oder Element

namespace SBO.AddonLogic.View
{
    /// <summary>
    /// EventItem only receives the event types listed here; the Enter key in the search field needs
    /// KeyDown, and the user link needs ColumnLinkPressed.
    /// </summary>
    [B1Form(FormType, B1EventTypes.Click, B1EventTypes.ItemPressed, B1EventTypes.KeyDown, B1EventTypes.FormResize, B1EventTypes.ComboSelect, B1EventTypes.ColumnLinkPressed)]
    public class LicenseForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_SBO_LICENSEEX";

        #region UI-Elements
        /// <summary>
        /// Grid data table UID and its fixed columns. Each product's checkbox column is added later
        /// and uses the product identifier itself as its UID.
        /// </summary>
        private struct DataTable
        {
            public struct AssignedUsers
            {
                public const string Uid = "BOY_DT01";

                public struct Columns
                {
                    public const string User = "BOY_DT0101";
                    public const string Username = "BOY_DT0102";
                    /// <summary>
                    /// Hidden column that holds the value passed to the Users form when a username
                    /// link is pressed.
                    /// </summary>
                    public const string UserId = "BOY_DT0103";
                }
            }

        }

        /// <summary>
        /// Item UIDs that EventItem compares against; LineSearch must match the UID given to
        /// DesignLineSearch in DesignForm.
        /// </summary>
        internal struct Button
        {
            public const string OfflineLicense = "BOY_B01";
            public const string LineSearch = "BOY_B02";
        }

        /// <summary>
        /// UserDataSources.LineSearch is bound by the line search controls and not read directly in
        /// this class.
        /// </summary>
        private struct UserDataSources
        {
            public const string ProductName = "BOY_U01";
            public const string ValidFromTo = "BOY_U02";
            public const string MaxUsers = "BOY_U03";
            public const string AllowedVersion = "BOY_U04";
            public const string CustomerIdentifier = "BOY_U05";
            public const string LineSearch = "BOY_U06";
        }

        public struct EditText
        {
            public const string ValidFromTo = "BOY_E01";
            public const string Product = "BOY_E02";
            public const string MaxUsers = "BOY_E03";
            public const string CurrentlyAssignedUsers = "BOY_E04";
            public const string AllowedVersion = "BOY_E05";
            public const string CustomerIdentifier = "BOY_E06";
            public const string LineSearch = "BOY_E07";
        }

        internal struct StaticText
        {
            public const string ProductIdentifier = "BOY_S01";
            public const string ValidFromTo = "BOY_S02";
            public const string AllowedVersion = "BOY_S03";
            public const string CustomerIdentifier = "BOY_S04";
            public const string LastUpdated = "BOY_S05";
            public const string LineSearch = "BOY_S06";
            public const string AssignedUsers = "BOY_S07";
        }

        internal struct Grid
        {
            public const string AssignedUsers = "BOY_G01";
        }

        /// <summary>
        /// These properties look the item up by UID on every access, so they only work after
        /// DesignForm (or the loaded XML) has created the item.
        /// </summary>
        private B1StaticText StaticLastUpdated { get { return StaticTexts[StaticText.LastUpdated]; } }

        private B1StaticText StaticValidFromTo { get { return StaticTexts[StaticText.ValidFromTo]; } }

        private B1Grid GridAssignedUsers { get { return Grids[Grid.AssignedUsers]; } }
        private B1Button SearchButton { get { return Buttons[Button.LineSearch]; } }
        private B1DataTable DataTableAssignedUsers { get { return DataTables[DataTable.AssignedUsers.Uid]; } }
        #endregion

        private B1UserDatasource UdsCustomerIdentifier => UserDatasources[UserDataSources.CustomerIdentifier];
        private B1UserDatasource UdsProductName => UserDatasources[UserDataSources.ProductName];
        private B1UserDatasource UdsMaxUsers => UserDatasources[UserDataSources.MaxUsers];
        private B1UserDatasource UdsAllowedVersion => UserDatasources[UserDataSources.AllowedVersion];
        private B1UserDatasource UdsValidFromTo => UserDatasources[UserDataSources.ValidFromTo];

        /// <summary>
        /// Maps each product identifier to the UID of the user datasource behind its
        /// "assigned/total" counter. It is filled by AddAssignedUserComponents and read whenever a
        /// counter is rewritten; a missing key makes those lookups throw.
        /// </summary>
        private readonly Dictionary<string, string> _assignedUserFieldUdsDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Private, so instances come from OpenForm, which also appends environment information to
        /// the title.
        /// </summary>
        private LicenseForm()
            : base(SboTranslation.LicenseAdministration, BoFormBorderStyle.fbs_Sizable, 750, 510)
        {
            InitializeForm();
        }

        public static LicenseForm OpenForm()
        {
            var form = new LicenseForm();
            form.AddEnviromentInformationToTitle();
            return form;
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Runs for every item event before the event-specific branches below.
            pVal.DisableGridColumnSelect(FormType, Grid.AssignedUsers);

            // A username link opens the user record instead of the default target. The event is
            // cancelled, and the UserId of the clicked row is passed as the key.
            if (pVal.IsColumnLinkedButtonPressed(Grid.AssignedUsers, DataTable.AssignedUsers.Columns.Username))
            {
                pVal.BubbleEvent = false;
                var userId = DataTableAssignedUsers.GetValueAsString(DataTable.AssignedUsers.Columns.UserId, pVal.Row);
                Connection.SboApplication.OpenForm(BoFormObjectEnum.fo_Users, string.Empty, userId);
            }
            else if (pVal.IsItemPressed(Button.LineSearch))
            {
                // The search covers only the name and username columns, and a match selects the
                // whole row. Freeze suppresses redrawing while rows are searched.
                using (Freeze())
                {
                    var includeColumns = new List<string>
                    {
                        DataTable.AssignedUsers.Columns.User,
                        DataTable.AssignedUsers.Columns.Username
                    };

                    var fields = new LineSearchParameters(Grid.AssignedUsers, EditText.LineSearch, string.Empty, includeColumns);

                    var c = new LineSearchController();
                    c.DoLineSearch(this, fields, LineSearchSelectionType.RowSelection);
                }
            }
            else if (pVal.BeforeAction && pVal.ItemUID == EditText.LineSearch &&
                pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                // Enter (character 13) in the search field is cancelled and turned into a click on
                // the search button, so it goes down the same line search path as a mouse press.
                pVal.BubbleEvent = false;
                SearchButton.Click();
            }
            else if (pVal.IsClick(Grid.AssignedUsers, EventState.BeforeAction) && pVal.Row != -1)
            {
                using (Freeze())
                {
                    UpdateAssignedUserCount(pVal);
                }
            }
            else if (pVal.IsItemPressed(B1Form.Button.OK, EventState.BeforeAction) && pVal.IsFormModeUpdate)
            {
                // Saving happens only in update mode. If validation sets BubbleEvent to false, the
                // OK press is cancelled and the form stays open.
                ValidateAndSaveUserAssignments(pVal);
            }
            else if (pVal.IsFormResized(this))
            {
                GridAssignedUsers.AutoResizeColumns();
            }
            else if (pVal.IsItemPressed(Button.OfflineLicense))
            {
                ImportOfflineLicenseForm.OpenForm(Addon.AddonData.ProductIdentifier);
            }
        }

        /// <summary>
        /// Works in two passes. The first pass reads and checks every product and stops at the
        /// first product over its limit. The second pass saves only if no check failed, so a failed
        /// check writes no product's assignments. The main product uses license.NumberOfUsers and
        /// each component uses its own NumberOfUsers.
        /// </summary>
        private void ValidateAndSaveUserAssignments(B1ItemEvent pVal)
        {
            var license = Addon.License;
            var productIdentifiers = new List<string> { Addon.AddonData.ProductIdentifier };
            // The main product comes first, followed by every component identifier; each one is
            // also a grid column UID.
            productIdentifiers.AddRange(Addon.License.Components.Select(x => x.Value.ProductIdentifier));

            var userAssignmentCollections = new Dictionary<string, UserAssignmentCollection>();
            var index = 1;
            foreach (var productIdentifier in productIdentifiers)
            {
                Notification.StatusbarWarning(SboTranslation.ValidatingUserAssignmentXofY, index, productIdentifiers.Count);
                index++;
                var userAssignments = GetUserAssignments(productIdentifier);

                var maxAllowedUser = productIdentifier == Addon.AddonData.ProductIdentifier
                    ? license.NumberOfUsers
                    : license.Components[productIdentifier].NumberOfUsers;

                if (userAssignments.GetAssigmentCount() > maxAllowedUser)
                {
                    Notification.StatusbarError(SboTranslation.MoreUsersAreAssignedToThanTheValidNumberOfUsers);
                    pVal.BubbleEvent = false;
                    // Stops at the first product over its limit. BubbleEvent is now false, so the
                    // save pass below is skipped completely.
                    break;
                }
                userAssignmentCollections.Add(productIdentifier, userAssignments);
                // Refreshes the counter from the grid, e.g. 3 checked rows with a limit of 5 shows
                // "3/5".
                UserDatasources[_assignedUserFieldUdsDictionary[productIdentifier]].ValueAsString
                    = string.Format("{0}/{1}", GetAssignedUsers(productIdentifier), maxAllowedUser);
            }

            if (pVal.BubbleEvent)
            {
                var index2 = 1;
                foreach (var productIdentifierCollection in userAssignmentCollections)
                {
                    Notification.StatusbarWarning(SboTranslation.SavingUserAssignmentXofY, index2, userAssignmentCollections.Count);
                    index2++;
                    UserAssignmentController.UpdateUserAssignments(productIdentifierCollection.Key, productIdentifierCollection.Value);
                }
                // Runs the license check delegate only when LicenseSystemCheck returns one; then
                // the user is asked to restart.
                Addon.LicenseSystemCheck()?.Invoke();
                Notification.MessageBox(SboTranslation.LicenseAssignmentsUpdatedPleaseRestart);
                Notification.StatusbarClear();
            }
        }

        /// <summary>
        /// Builds one UserAssignment per grid row, in row order, from the username and the
        /// product's checkbox cell. Every row is included whether or not it is checked.
        /// </summary>
        private UserAssignmentCollection GetUserAssignments(string productIdentifier)
        {
            var userAssignments = new UserAssignmentCollection();
            var dataTable = DataTableAssignedUsers;
            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                var assigned = dataTable.GetValueAsString(productIdentifier, i) == "Y";
                var username = dataTable.GetValueAsString(DataTable.AssignedUsers.Columns.Username, i);
                userAssignments.Add(new UserAssignment(username, assigned));
            }
            return userAssignments;
        }

        /// <summary>
        /// Ignores the row header and the text columns, so only product checkbox columns are
        /// processed. When a component column is clicked, the main product is handled first with
        /// the silent flag, then the clicked column is processed normally.
        /// </summary>
        private void UpdateAssignedUserCount(B1ItemEvent pVal)
        {
            if (pVal.ColUID == "RowsHeader" ||
                pVal.ColUID == DataTable.AssignedUsers.Columns.Username ||
                pVal.ColUID == DataTable.AssignedUsers.Columns.User)
            {
                return;
            }

            var license = Addon.License;

            if (pVal.ColUID != Addon.AddonData.ProductIdentifier)
            {
                // Ticking a component also ticks the main product for that row if the main product
                // still has a free user. If the main product is full, this call returns without an
                // error and without blocking the component click.
                UpdateAssignedUserCount(Addon.AddonData.ProductIdentifier, pVal, true);
            }

            UpdateAssignedUserCount(pVal.ColUID, pVal, false);

            GridAssignedUsers.AutoResizeColumns();
        }

        /// <summary>
        /// Computes the counter as it will be after the pending click, because the cell still holds
        /// its pre-click value. Example with limit 5 and 4 checked: clicking an unchecked cell
        /// gives 4 &lt; 5 and shows "5/5"; another unchecked click then finds 5 &gt;= 5, shows an
        /// error and cancels. Unchecking a checked cell in the clicked column shows one less. With
        /// the flag set, failures are silent so only the clicked column can cancel the event.
        /// </summary>
        private void UpdateAssignedUserCount(string productIdentifier, B1ItemEvent pVal, bool updateOfMainLicenseViaComponentScenario)
        {
            var license = Addon.License;

            var maxAllwowedUser = productIdentifier == Addon.AddonData.ProductIdentifier
                        ? license.NumberOfUsers
                        : license.Components[productIdentifier].NumberOfUsers;

            var assignedUsers = GetAssignedUsers(productIdentifier);

            if (DataTableAssignedUsers.GetValueAsString(productIdentifier, pVal.Row) != B1Form.CheckBox.DataValueChecked)
            {
                if (assignedUsers >= maxAllwowedUser)
                {
                    if (!updateOfMainLicenseViaComponentScenario)
                    {
                        Notification.StatusbarError(SboTranslation.AllLicensesAreAlreadyAssigned);
                        pVal.BubbleEvent = false;
                    }
                    return;
                }
                else
                {
                    // Only the implicitly updated main product cell is written here; the clicked
                    // cell is toggled by the grid itself after the event.
                    if (productIdentifier != pVal.ColUID)
                    {
                        DataTableAssignedUsers.SetValue(productIdentifier, pVal.Row, B1Form.CheckBox.DataValueChecked);
                    }
                    assignedUsers += 1;
                }
            }
            else
            {
                // A checked main product cell reached through a component click stays checked, so
                // its count is only rewritten unchanged.
                if (productIdentifier == pVal.ColUID)
                {
                    assignedUsers -= 1;
                }
            }
            UserDatasources[_assignedUserFieldUdsDictionary[productIdentifier]].ValueAsString
                    = string.Format("{0}/{1}", assignedUsers, maxAllwowedUser);
        }

        /// <summary>
        /// Counts the rows whose cell in the given product column equals the checked data value; 0
        /// for an empty grid.
        /// </summary>
        private int GetAssignedUsers(string colUid)
        {
            var assignedUsers = 0;
            var dataTable = DataTables[DataTable.AssignedUsers.Uid];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(colUid, i) == B1Form.CheckBox.DataValueChecked)
                {
                    assignedUsers += 1;
                }
            }
            return assignedUsers;
        }

        /// <summary>
        /// Creates the fixed items and layout. When LoadedFromXml returns true the whole build is
        /// skipped, and on a fresh build the result is handed to SaveToXML at the end. Items built
        /// here must not depend on the license, because that data is filled in afterwards by
        /// InitializeForm.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml()) return;

            UserDatasources.Add(UserDataSources.ProductName, BoDataType.dt_LONG_TEXT, 100);
            // 254 characters matches the truncation of the installation/system identifier in
            // InitializeForm.
            UserDatasources.Add(UserDataSources.CustomerIdentifier, BoDataType.dt_LONG_TEXT, 254);
            UserDatasources.Add(UserDataSources.AllowedVersion, BoDataType.dt_LONG_TEXT, 100);
            UserDatasources.Add(UserDataSources.MaxUsers, BoDataType.dt_SHORT_NUMBER);
            UserDatasources.Add(UserDataSources.ValidFromTo, BoDataType.dt_LONG_TEXT, 100);

            var dataTable = DataTables.Add(DataTable.AssignedUsers.Uid);

            var gridAssignedUsers = Grids.Add(Grid.AssignedUsers, dataTable, 720, 330, BoMatrixSelect.ms_Auto);

            var productIdentifierCaption = StaticTexts.Add(StaticText.ProductIdentifier, SboTranslation.Product, 170);
            var customerIdentifierCaption = StaticTexts.Add(StaticText.CustomerIdentifier, SboTranslation.InstallNoSystemNo, 170);
            var allowedVersionCaption = StaticTexts.Add(StaticText.AllowedVersion, SboTranslation.MaxAllowedVersion, 170);
            var validFromToCaption = StaticTexts.Add(StaticText.ValidFromTo, SboTranslation.MaintenanceFromTo, 170);
            var lastOnlineCheckCaption = StaticTexts.Add(StaticText.LastUpdated, SboTranslation.LastOnlineCheck, 160);
            lastOnlineCheckCaption.AdjustWidthAndHeightForFontSizeFactor();
            var assignedUsersCaption = StaticTexts.Add(StaticText.AssignedUsers, SboTranslation.AssignedUsers, 170);

            var productIdentifierText = EditTexts.Add(EditText.Product, SboTranslation.Product, UserDataSources.ProductName, 170);
            // The header fields are display-only; their values come from the license in
            // InitializeForm.
            productIdentifierText.Enabled = false;
            var allowedVersionText = EditTexts.Add(EditText.AllowedVersion, SboTranslation.MaxAllowedVersion, UserDataSources.AllowedVersion, 170);
            allowedVersionText.Enabled = false;
            var validFromToText = EditTexts.Add(EditText.ValidFromTo, SboTranslation.MaintenanceFromTo, UserDataSources.ValidFromTo, 170);
            validFromToText.Enabled = false;
            var customerIdentifierText = EditTexts.Add(EditText.CustomerIdentifier, SboTranslation.InstallNoSystemNo, UserDataSources.CustomerIdentifier, 170);
            customerIdentifierText.Enabled = false;

            productIdentifierCaption.Move(5, 5);
            productIdentifierText.PlaceBelow(productIdentifierCaption);
            assignedUsersCaption.PlaceBelow(productIdentifierText, 10);

            allowedVersionText.PlaceRightTo(productIdentifierText, 10);
            allowedVersionCaption.PlaceAboveEx(allowedVersionText);

            validFromToText.PlaceRightTo(allowedVersionText, 10);
            validFromToCaption.PlaceAboveEx(validFromToText);

            customerIdentifierText.PlaceRightTo(validFromToText, 10);
            customerIdentifierCaption.PlaceAboveEx(customerIdentifierText);

            // The grid is placed below the first row of header fields; AdjustWindowHeight later
            // shrinks it to make room for the counters.
            gridAssignedUsers.PlaceBelow(productIdentifierText, 25);

            Buttons.AddOk();
            Buttons.AddCancel();

            // These literal UIDs equal StaticText.LineSearch, EditText.LineSearch,
            // Button.LineSearch and UserDataSources.LineSearch, which EventItem uses to recognise
            // the search events.
            new LineSearchController().DesignLineSearch(this,
                new LineSearchFields("BOY_S06","BOY_E07", "BOY_B02", "BOY_U06", Grid.AssignedUsers));

            var importOfflineLicenseButton = Buttons.AddBottomRight(Button.OfflineLicense, SboTranslation.ImportOfflineLicense, 120);
            lastOnlineCheckCaption.PlaceLeftTo(importOfflineLicenseButton);
            // The caption sits to the left of the offline license button and is then moved 2 down.
            lastOnlineCheckCaption.Move(0, 2);

            Buttons.AddHelpButton(EditText.AllowedVersion);
            Buttons.AddHelpButton(EditText.ValidFromTo);

            SaveToXML();
        }

        /// <summary>
        /// A temporary license only shows a message and returns before DesignForm, so none of the
        /// items or data below is set up. Otherwise the order matters: grid columns must exist
        /// before DisplayUserData writes to them, and the counters must be registered in the
        /// dictionary before FormatGridAndDisplayUserData fills them.
        /// </summary>
        private void InitializeForm()
        {
            var license = Addon.License;

            if (license.IsLicenseTemporary)
            {
                Notification.MessageBox(SboTranslation.LicenseIsStillBeingEvaluated);
                return;
            }

            DesignForm();

            B1Anchors.Add(EditTexts[EditText.CustomerIdentifier], B1AnchorStyles.Top | B1AnchorStyles.Left);
            B1Anchors.Add(StaticTexts[StaticText.CustomerIdentifier], B1AnchorStyles.Top | B1AnchorStyles.Left);
            B1Anchors.Add(StaticTexts[StaticText.LastUpdated], B1AnchorStyles.Bottom | B1AnchorStyles.Right);
            B1Anchors.Add(Buttons[Button.OfflineLicense], B1AnchorStyles.Bottom | B1AnchorStyles.Right);
            B1Anchors.Add(Buttons[B1Form.Button.OK], B1AnchorStyles.Bottom | B1AnchorStyles.Left);
            B1Anchors.Add(Buttons[B1Form.Button.Cancel], B1AnchorStyles.Bottom | B1AnchorStyles.Left);

            // Customer ID on Contract
            var licenseIdentifier = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;
            // Cut to 254 characters, the size given to the customer identifier datasource in
            // DesignForm.
            if (licenseIdentifier.Length > 254)
            {
                licenseIdentifier = licenseIdentifier.Substring(0, 254);
            }
            UdsCustomerIdentifier.ValueAsString = licenseIdentifier;

            UdsProductName.ValueAsString = license.ProductName;
            UdsMaxUsers.ValueAsInteger = license.NumberOfUsers;

            // Without a version the license has no version limit. The second field then shows
            // either the subscription type or the license validity dates, and its caption changes
            // to match.
            if (license.Version == null)
            {
                UdsAllowedVersion.ValueAsString = SboTranslation.NoRestrictions;
                if (license.LicenseType == "SUBSCRIPTION")
                {
                    StaticValidFromTo.Caption = SboTranslation.LicenseType;
                    UdsValidFromTo.ValueAsString = "Subscription";
                }
                else
                {
                    StaticValidFromTo.Caption = SboTranslation.ValidFrom;
                    UdsValidFromTo.ValueAsString = license.ValidFrom.ToShortDateString() + " - " + license.ValidTo.ToShortDateString();
                }
            }
            else
            {
                switch (Addon.AddonVersionCheckStrategy)
                {
                    default:
                        UdsAllowedVersion.ValueAsString = license.Version.ToString(2) + ".*";
                        break;
                    case AddonVersionCheckStrategyEnum.CheckMajorMinorBuild:
                        UdsAllowedVersion.ValueAsString = license.Version.ToString(3) + ".*";
                        break;
                    case AddonVersionCheckStrategyEnum.CheckMajorMinorBuildRevision:
                        UdsAllowedVersion.ValueAsString = license.Version.ToString(4);
                        break;
                }
                UdsValidFromTo.ValueAsString = license.AdditionalData.MaintenanceFrom.ToShortDateString() + " - " + license.AdditionalData.MaintenanceTo.ToShortDateString();
            }
            StaticLastUpdated.Caption = SboTranslation.LastOnlineCheck + ": " + LicenseChecker.GetLastUpdatedFromServer(Addon.AddonData.ProductIdentifier).ToShortDateString();

            // These steps create items and fill rows in bulk, so redrawing is frozen until all of
            // them are done.
            using (Freeze())
            {
                AddColumnsToGrid();
                AddAndPlaceAssignedUserComponents();
                AddSupportForHebrewLanguage();

                FormatGridAndDisplayUserData();
            }
        }
        
        /// <summary>
        /// Adds the text columns, then one checkbox column per product, named by its product
        /// identifier. The main product comes first and components follow in descending SortOrder.
        /// </summary>
        private void AddColumnsToGrid()
        {
            var license = Addon.License;
            DataTableAssignedUsers.Columns.Add(DataTable.AssignedUsers.Columns.User, BoFieldsType.ft_AlphaNumeric, 254);
            DataTableAssignedUsers.Columns.Add(DataTable.AssignedUsers.Columns.Username, BoFieldsType.ft_AlphaNumeric, 254);
            DataTableAssignedUsers.Columns.Add(DataTable.AssignedUsers.Columns.UserId, BoFieldsType.ft_AlphaNumeric, 254);
            DataTableAssignedUsers.Columns.Add(Addon.AddonData.ProductIdentifier, BoFieldsType.ft_AlphaNumeric, 254);
            foreach (var component in license.Components.OrderByDescending(x => x.Value.SortOrder))
            {
                DataTableAssignedUsers.Columns.Add(component.Value.ProductIdentifier, BoFieldsType.ft_AlphaNumeric, 254);
            }
        }

        /// <summary>
        /// Each product adds two items to assignedUserElements: a label at an even index and its
        /// counter at the next odd index. Products are in the same order as the grid columns.
        /// </summary>
        private void AddAndPlaceAssignedUserComponents()
        {
            #region Add and Place Dynamic Components
            var license = Addon.License;

            AdjustWindowHeight(license.Components.Count + 1);

            var assignedUserElements = new List<B1Item>();

            AddAssignedUserComponents(Addon.AddonData.ProductIdentifier, license.ProductName, assignedUserElements);
            foreach (var additionalComponent in license.Components.OrderByDescending(x => x.Value.SortOrder))
            {
                var component = additionalComponent.Value;
                AddAssignedUserComponents(component.ProductIdentifier, component.ProductName, assignedUserElements);
            }

            PlaceItems(6, false, 10, 3, assignedUserElements.ToArray());

            foreach (var assignedUserElement in assignedUserElements)
            {
                B1Anchors.Add(assignedUserElement, B1AnchorStyles.Left);
            }

            // At most three "Assigned/Total" headers, one above each of the first three counters
            // (indices 1, 3 and 5). Example: four products give three headers; two products give
            // two.
            var countOfHeadersColumnsToAdd = (license.Components.Count + 1) <= 3 ? (license.Components.Count + 1) : 3;
            for (var i = 0; i < countOfHeadersColumnsToAdd; i++)
            {
                var assignedUsers = StaticTexts.Add(string.Format("Head{0}", i), "Assigned/Total");
                assignedUsers.AdjustWidthAndHeightForFontSizeFactor();
                assignedUsers.PlaceAboveEx(assignedUserElements[i + i + 1]);
                B1Anchors.Add(assignedUsers, B1AnchorStyles.Left);
            }
            #endregion
        }

        /// <summary>
        /// Uses one line for every three products, rounded up, and 15 height units per line.
        /// Example: four products give ceil(4/3) = 2 lines, so the grid loses 30 and the form gains
        /// 30. The grid is then anchored on all four sides so it follows later resizes.
        /// </summary>
        private void AdjustWindowHeight(int itemsCount)
        {
            var numberOfLines = (int)Math.Ceiling((itemsCount / 3d));
            var diffGridHeight = 15 * numberOfLines;

            GridAssignedUsers.Height -= diffGridHeight;

            Height = Height + diffGridHeight;

            B1Anchors.Add(Grids[Grid.AssignedUsers], B1AnchorStyles.Top | B1AnchorStyles.Bottom | B1AnchorStyles.Left | B1AnchorStyles.Right);
        }

        /// <summary>
        /// UIDs are numbered from the current dictionary size, so the first product gets BOY_UD0,
        /// BOY_ST0 and BOY_ET0, the next one 1, and so on. Adding the same product identifier twice
        /// throws at the dictionary Add.
        /// </summary>
        private void AddAssignedUserComponents(string productIdentifier, string productName, List<B1Item> items)
        {
            var count = _assignedUserFieldUdsDictionary.Count;
            var udsUid = string.Format("BOY_UD{0}", count);
            var staticUid = string.Format("BOY_ST{0}", count);
            var editUid = string.Format("BOY_ET{0}", count);
            _assignedUserFieldUdsDictionary.Add(productIdentifier, udsUid);

            UserDatasources.Add(udsUid, BoDataType.dt_LONG_TEXT, 10);
            var staticText = StaticTexts.Add(staticUid, productName, 110);
            staticText.AdjustWidthAndHeightForFontSizeFactor();
            if (Addon.AddonData.ProductIdentifier == productIdentifier)
            {
                // Only the main product's label is placed explicitly, below the grid; the later
                // items are arranged by PlaceItems.
                staticText.PlaceBelow(Grid.AssignedUsers, 25);
            }
            items.Add(staticText);
            var aboveText = EditTexts.Add(editUid, productName, udsUid, 80);
            aboveText.AdjustWidthAndHeightForFontSizeFactor();
            aboveText.RightJustified = true;
            // The counter is read-only and only changes through code that writes its datasource.
            aboveText.Enabled = false;
            items.Add(aboveText);

        }

        /// <summary>
        /// The main product must be loaded first, because only its DisplayUserData call adds grid
        /// rows. Each product's counter is set to its checked count over its limit after that
        /// product's rows are loaded.
        /// </summary>
        private void FormatGridAndDisplayUserData()
        {
            var colUser = GridAssignedUsers.EditTextColumns[DataTable.AssignedUsers.Columns.User];
            colUser.SetInfo( 215, SboTranslation.Name);
            colUser.Editable = false;

            var colUserId = GridAssignedUsers.EditTextColumns[DataTable.AssignedUsers.Columns.UserId];
            colUserId.SetInfo( 215, SboTranslation.Username);
            // UserId stays in the data table for the link handler but is hidden from the user.
            colUserId.Visible = false;

            var colSelected = GridAssignedUsers.EditTextColumns[DataTable.AssignedUsers.Columns.Username];
            colSelected.SetInfo( 215, SboTranslation.Username);
            colSelected.Editable = false;
            colSelected.LinkedObjectType = "143";

            Notification.StatusbarWarning(SboTranslation.LoadingUserAssignments);

            var license = Addon.License;
            var colLicense = GridAssignedUsers.CheckBoxColumns[Addon.AddonData.ProductIdentifier];
            DisplayUserData(Addon.AddonData.ProductIdentifier);
            UserDatasources[_assignedUserFieldUdsDictionary[Addon.AddonData.ProductIdentifier]].ValueAsString
                = string.Format("{0}/{1}", GetAssignedUsers(Addon.AddonData.ProductIdentifier), license.NumberOfUsers);
            colLicense.SetInfo(75, license.ProductName ?? "");

            foreach (var additionalComponent in license.Components)
            {
                var colPurchasedCost = GridAssignedUsers.CheckBoxColumns[additionalComponent.Value.ProductIdentifier];
                var component = additionalComponent.Value;
                DisplayUserData(component.ProductIdentifier);
                UserDatasources[_assignedUserFieldUdsDictionary[component.ProductIdentifier]].ValueAsString
                    = string.Format("{0}/{1}", GetAssignedUsers(component.ProductIdentifier), component.NumberOfUsers);
                colPurchasedCost.SetInfo(75, additionalComponent.Value.ProductName ?? "");
            }
            try
            {
                foreach (B1GridRow row in GridAssignedUsers.Rows)
                {
                    // Colors are set by 1-based row number, so the first row (number 1) is white
                    // and the second is white smoke.
                    int rowNumber = row.GridRowIndex + 1;
                    Color rowColor = rowNumber % 2 == 0 ? Color.WhiteSmoke : Color.White; // Alternating colors

                    GridAssignedUsers.SetRowBackColor(rowNumber, rowColor);
                }
            }
            catch (Exception)
            {
                // No row color cefore 9.1 and 9.2
            }

            GridAssignedUsers.AutoResizeColumns();
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Reloads the product's assignments from UserAssignmentController and writes them into the
        /// grid by position. Entry i always goes to row i and overwrites its name, user id and
        /// username, so every product's list is expected to list the users in the same order as the
        /// main product's. Rows are only created for the main product, one per assignment.
        /// </summary>
        private void DisplayUserData(string productIdentifier)
        {
            UserAssignmentController.Refresh(productIdentifier);
            var assignments = UserAssignmentController.GetUserAssignments(productIdentifier);

            var dataTable = DataTableAssignedUsers;

            if (Addon.AddonData.ProductIdentifier == productIdentifier)
            {
                dataTable.Rows.Add(assignments.Count);
            }

            for (var i = 0; i < assignments.Count; i++)
            {
                var assignment = assignments[i];
                dataTable.SetValue(DataTable.AssignedUsers.Columns.User, i, assignment.Name);
                dataTable.SetValue(DataTable.AssignedUsers.Columns.UserId, i, assignment.UserId);
                dataTable.SetValue(DataTable.AssignedUsers.Columns.Username, i, assignment.Username);
                dataTable.SetValue(productIdentifier, i, assignment.Assigned ? B1Form.CheckBox.DataValueChecked : B1Form.CheckBox.DataValueUnchecked);
            }
        }
    }
}
