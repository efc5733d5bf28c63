/*
 * Gives typed access to the items of the form whose type is "134". Each property calls the indexer
 * of an inherited collection (EditTexts, StaticTexts, ComboBoxes, Buttons, Matrixes or Folders) on
 * every read, passing a string key from the nested Uids structs, and keeps no state of its own.
 * The constructor fixes the form type that reaches the base. The inherited
 * ReinflateFromExistingForm copies an existing form's TypeEx and InnerForm, calls
 * SetupFormItemCollections and only then calls the abstract SystemFormLoading, so a concrete
 * subclass's SystemFormLoading runs after that setup. Uids also holds matrix column keys that no
 * property here wraps.
 */
using System;
using SBO.AddonLogic;
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// Left abstract because SystemFormLoading, declared abstract in ModuleFormSystemForm, is not
    /// implemented here, so a concrete subclass must supply it and inherits every accessor below.
    /// </summary>
    public abstract class BusinessPartnerSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// Public and const, so other code can use the same value the constructor passes to the
        /// base without needing an instance.
        /// </summary>
        public const string FormType = "134"; //Business Partner

        /// <summary>
        /// Protected and parameterless, so subclasses cannot choose another form type: FormType is
        /// the only value that reaches the base constructor.
        /// </summary>
        protected BusinessPartnerSystemForm()
            : base(FormType)
        {
        }

        /// <summary>
        /// Each edit text property is named after its constant in Uids.EditText and reads EditTexts
        /// with it. Changing a constant's value therefore changes which item the property returns,
        /// with no other edit needed.
        /// </summary>
        public B1EditText EditTextAccountBalance { get { return EditTexts[Uids.EditText.AccountBalance]; } }
        public B1EditText EditTextCode { get { return EditTexts[Uids.EditText.Code]; } }
        public B1EditText EditTextCommitmentLimit { get { return EditTexts[Uids.EditText.CommitmentLimit]; } }
        /// <summary>
        /// An edit text here, whereas DocumentSystemForm exposes its contact person as a combo box;
        /// the two classes keep separate Uids, so their keys are not interchangeable.
        /// </summary>
        public B1EditText EditTextContactPerson { get { return EditTexts[Uids.EditText.ContactPerson]; } }
        public B1EditText EditTextCreditLimit { get { return EditTexts[Uids.EditText.CreditLimit]; } }
        public B1EditText EditTextDeliveries { get { return EditTexts[Uids.EditText.Deliveries]; } }
        public B1EditText EditTextEmail { get { return EditTexts[Uids.EditText.Email]; } }
        public B1EditText EditTextFactoringIndicatorCode { get { return EditTexts[Uids.EditText.FactoringIndicatorCode]; } }
        public B1EditText EditTextFactoringIndicatorName { get { return EditTexts[Uids.EditText.FactoringIndicatorName]; } }
        public B1EditText EditTextFax { get { return EditTexts[Uids.EditText.Fax]; } }
        public B1EditText EditTextFederalTaxId { get { return EditTexts[Uids.EditText.FederalTaxId]; } }
        public B1EditText EditTextForeignName { get { return EditTexts[Uids.EditText.ForeignName]; } }
        public B1EditText EditTextIdNo2 { get { return EditTexts[Uids.EditText.IdNo2]; } }
        /// <summary>
        /// Keyed by InterestOnArraysProcent, the first entry under the Properties folder heading in
        /// Uids.EditText. The static text property with a similar name,
        /// StaticTextInterestOnArrearsPercentage, uses a differently named constant, so search for
        /// both names when changing either one.
        /// </summary>
        public B1EditText EditTextInterestOnArraysProcent { get { return EditTexts[Uids.EditText.InterestOnArraysProcent]; } }
        public B1EditText EditTextMobilePhone { get { return EditTexts[Uids.EditText.MobilePhone]; } }
        public B1EditText EditTextName { get { return EditTexts[Uids.EditText.Name]; } }
#pragma warning disable 618
        [Obsolete("Use Opportunities instead (spelling error)")]
        public B1EditText EditTextOppotunities { get { return EditTexts[Uids.EditText.Oppotunities]; } }
#pragma warning restore 618
        public B1EditText EditTextOpportunities { get { return EditTexts[Uids.EditText.Opportunities]; } }
        public B1EditText EditTextOrders { get { return EditTexts[Uids.EditText.Orders]; } }
        public B1EditText EditTextPassword { get { return EditTexts[Uids.EditText.Password]; } }
        public B1EditText EditTextRemarks { get { return EditTexts[Uids.EditText.Remarks]; } }
        public B1EditText EditTextTel1 { get { return EditTexts[Uids.EditText.Tel1]; } }
        public B1EditText EditTextTel2 { get { return EditTexts[Uids.EditText.Tel2]; } }
        public B1EditText EditTextTotalDiscount { get { return EditTexts[Uids.EditText.TotalDiscount]; } }
        public B1EditText EditTextUnifiedFederalTaxId { get { return EditTexts[Uids.EditText.UnifiedFederalTaxId]; } }
        public B1EditText EditTextWebSite { get { return EditTexts[Uids.EditText.WebSite]; } }

        /// <summary>
        /// Static text properties follow the same pattern against StaticTexts and Uids.StaticText.
        /// They cover more items than the edit text group, including banking, dunning and tax
        /// entries that have no edit text property in this class.
        /// </summary>
        public B1StaticText StaticTextAccountBalance { get { return StaticTexts[Uids.StaticText.AccountBalance]; } }
        public B1StaticText StaticTextAccountsReceivable { get { return StaticTexts[Uids.StaticText.AccountsReceivable]; } }
        public B1StaticText StaticTextAutomaticPosting { get { return StaticTexts[Uids.StaticText.AutomaticPosting]; } }
        public B1StaticText StaticTextAverageDelay { get { return StaticTexts[Uids.StaticText.AverageDelay]; } }
        public B1StaticText StaticTextBankAccount { get { return StaticTexts[Uids.StaticText.BankAccount]; } }
        public B1StaticText StaticTextBankBranch { get { return StaticTexts[Uids.StaticText.BankBranch]; } }
        public B1StaticText StaticTextBankCode { get { return StaticTexts[Uids.StaticText.BankCode]; } }
        public B1StaticText StaticTextBankCountry { get { return StaticTexts[Uids.StaticText.BankCountry]; } }
        public B1StaticText StaticTextBpChannelCode { get { return StaticTexts[Uids.StaticText.BpChannelCode]; } }
        public B1StaticText StaticTextBpProject { get { return StaticTexts[Uids.StaticText.BpProject]; } }
        public B1StaticText StaticTextBusinessPartnerType { get { return StaticTexts[Uids.StaticText.BusinessPartnerType]; } }
        public B1StaticText StaticTextCode { get { return StaticTexts[Uids.StaticText.Code]; } }
        public B1StaticText StaticTextCommitmentLimit { get { return StaticTexts[Uids.StaticText.CommitmentLimit]; } }
        public B1StaticText StaticTextConsolidatingBp { get { return StaticTexts[Uids.StaticText.ConsolidatingBp]; } }
        public B1StaticText StaticTextContactPerson { get { return StaticTexts[Uids.StaticText.ContactPerson]; } }
        public B1StaticText StaticTextControlAccounts { get { return StaticTexts[Uids.StaticText.ControlAccounts]; } }
        public B1StaticText StaticTextCreditCardExpirationDate { get { return StaticTexts[Uids.StaticText.CreditCardExpirationDate]; } }
        public B1StaticText StaticTextCreditCardNo { get { return StaticTexts[Uids.StaticText.CreditCardNo]; } }
        public B1StaticText StaticTextCreditCardType { get { return StaticTexts[Uids.StaticText.CreditCardType]; } }
        public B1StaticText StaticTextCreditLimit { get { return StaticTexts[Uids.StaticText.CreditLimit]; } }
        public B1StaticText StaticTextCurrency { get { return StaticTexts[Uids.StaticText.Currency]; } }
        public B1StaticText StaticTextDeliveries { get { return StaticTexts[Uids.StaticText.Deliveries]; } }
        public B1StaticText StaticTextDunningDate { get { return StaticTexts[Uids.StaticText.DunningDate]; } }
        public B1StaticText StaticTextDunningLevel { get { return StaticTexts[Uids.StaticText.DunningLevel]; } }
        public B1StaticText StaticTextDunningTerm { get { return StaticTexts[Uids.StaticText.DunningTerm]; } }
        public B1StaticText StaticTextEMail { get { return StaticTexts[Uids.StaticText.EMail]; } }
        public B1StaticText StaticTextFactoringIndicator { get { return StaticTexts[Uids.StaticText.FactoringIndicator]; } }
        public B1StaticText StaticTextFax { get { return StaticTexts[Uids.StaticText.Fax]; } }
        public B1StaticText StaticTextFederalTaxId { get { return StaticTexts[Uids.StaticText.FederalTaxId]; } }
        public B1StaticText StaticTextForeignName { get { return StaticTexts[Uids.StaticText.ForeignName]; } }
        public B1StaticText StaticTextGroup { get { return StaticTexts[Uids.StaticText.Group]; } }
        public B1StaticText StaticTextHolidays { get { return StaticTexts[Uids.StaticText.Holidays]; } }
        public B1StaticText StaticTextHouseBankAccount { get { return StaticTexts[Uids.StaticText.HouseBankAccount]; } }
        public B1StaticText StaticTextHouseBankBank { get { return StaticTexts[Uids.StaticText.HouseBankBank]; } }
        public B1StaticText StaticTextHouseBankBranch { get { return StaticTexts[Uids.StaticText.HouseBankBranch]; } }
        public B1StaticText StaticTextIdNo2 { get { return StaticTexts[Uids.StaticText.IdNo2]; } }
        public B1StaticText StaticTextInterestOnArrearsPercentage { get { return StaticTexts[Uids.StaticText.InterestOnArrearsPercentage]; } }
        public B1StaticText StaticTextLanguage { get { return StaticTexts[Uids.StaticText.Language]; } }
        public B1StaticText StaticTextMobilePhone { get { return StaticTexts[Uids.StaticText.MobilePhone]; } }
        public B1StaticText StaticTextName { get { return StaticTexts[Uids.StaticText.Name]; } }
        public B1StaticText StaticTextOpportunities { get { return StaticTexts[Uids.StaticText.Opportunities]; } }
        public B1StaticText StaticTextOrders { get { return StaticTexts[Uids.StaticText.Orders]; } }
        public B1StaticText StaticTextPassword { get { return StaticTexts[Uids.StaticText.Password]; } }
        public B1StaticText StaticTextPaymentTerms { get { return StaticTexts[Uids.StaticText.PaymentTerms]; } }
        public B1StaticText StaticTextPriceList { get { return StaticTexts[Uids.StaticText.PriceList]; } }
        public B1StaticText StaticTextPriority { get { return StaticTexts[Uids.StaticText.Priority]; } }
        public B1StaticText StaticTextRemarks { get { return StaticTexts[Uids.StaticText.Remarks]; } }
        public B1StaticText StaticTextSalesEmployee { get { return StaticTexts[Uids.StaticText.SalesEmployee]; } }
        public B1StaticText StaticTextShippingType { get { return StaticTexts[Uids.StaticText.ShippingType]; } }
        public B1StaticText StaticTextTaxCode { get { return StaticTexts[Uids.StaticText.TaxCode]; } }
        public B1StaticText StaticTextTaxExemptNo { get { return StaticTexts[Uids.StaticText.TaxExemptNo]; } }
        public B1StaticText StaticTextTaxGroup { get { return StaticTexts[Uids.StaticText.TaxGroup]; } }
        public B1StaticText StaticTextTaxStatus { get { return StaticTexts[Uids.StaticText.TaxStatus]; } }
        public B1StaticText StaticTextTechnician { get { return StaticTexts[Uids.StaticText.Technician]; } }
        public B1StaticText StaticTextTel1 { get { return StaticTexts[Uids.StaticText.Tel1]; } }
        public B1StaticText StaticTextTel2 { get { return StaticTexts[Uids.StaticText.Tel2]; } }
        public B1StaticText StaticTextTerritory { get { return StaticTexts[Uids.StaticText.Territory]; } }
        /// <summary>
        /// Uses TotalDiscountPercentage, while the edit text property uses TotalDiscount. The two
        /// constants are distinct keys in different structs, so each name must be kept in step with
        /// its own struct.
        /// </summary>
        public B1StaticText StaticTextTotalDiscountPercentage { get { return StaticTexts[Uids.StaticText.TotalDiscountPercentage]; } }
        public B1StaticText StaticTextUnifiedFederalTaxId { get { return StaticTexts[Uids.StaticText.UnifiedFederalTaxId]; } }
        public B1StaticText StaticTextWebSite { get { return StaticTexts[Uids.StaticText.WebSite]; } }
        public B1StaticText StaticTextWithholdingTaxPercentage { get { return StaticTexts[Uids.StaticText.WithholdingTaxPercentage]; } }

        /// <summary>
        /// Combo box properties read ComboBoxes by Uids.ComboBox keys. ComboBoxCurrency ("11") and
        /// ComboBoxCurrencyDisplay ("38") use separate constants, so they address two different
        /// items.
        /// </summary>
        public B1ComboBox ComboBoxBankAccount { get { return ComboBoxes[Uids.ComboBox.BankAccount]; } }
        public B1ComboBox ComboBoxBankBank { get { return ComboBoxes[Uids.ComboBox.BankBank]; } }
        public B1ComboBox ComboBoxBankCountry { get { return ComboBoxes[Uids.ComboBox.BankCountry]; } }
        public B1ComboBox ComboBoxCreditCardType { get { return ComboBoxes[Uids.ComboBox.CreditCardType]; } }
        public B1ComboBox ComboBoxCurrency { get { return ComboBoxes[Uids.ComboBox.Currency]; } }
        public B1ComboBox ComboBoxCurrencyDisplay { get { return ComboBoxes[Uids.ComboBox.CurrencyDisplay]; } }
        public B1ComboBox ComboBoxDunningTerm { get { return ComboBoxes[Uids.ComboBox.DunningTerm]; } }
        public B1ComboBox ComboBoxGroup { get { return ComboBoxes[Uids.ComboBox.Group]; } }
        public B1ComboBox ComboBoxHolidays { get { return ComboBoxes[Uids.ComboBox.Holidays]; } }
        public B1ComboBox ComboBoxLanguage { get { return ComboBoxes[Uids.ComboBox.Language]; } }
        public B1ComboBox ComboBoxPaymentTerms { get { return ComboBoxes[Uids.ComboBox.PaymentTerms]; } }
        public B1ComboBox ComboBoxPriceList { get { return ComboBoxes[Uids.ComboBox.PriceList]; } }
        public B1ComboBox ComboBoxPriority { get { return ComboBoxes[Uids.ComboBox.Priority]; } }
        public B1ComboBox ComboBoxProject { get { return ComboBoxes[Uids.ComboBox.Project]; } }
        public B1ComboBox ComboBoxSalesEmployee { get { return ComboBoxes[Uids.ComboBox.SalesEmployee]; } }
        public B1ComboBox ComboBoxShippingType { get { return ComboBoxes[Uids.ComboBox.ShippingType]; } }
        public B1ComboBox ComboBoxTaxStatus { get { return ComboBoxes[Uids.ComboBox.TaxStatus]; } }
        public B1ComboBox ComboBoxType { get { return ComboBoxes[Uids.ComboBox.Type]; } }

        /// <summary>
        /// The two set-as-default buttons take their keys from Uids.Button, while the two below use
        /// literal keys that appear in no constant.
        /// </summary>
        public B1Button ButtonAddressSetAsDefault { get { return Buttons[Uids.Button.AddressSetAsDefault]; } }
        public B1Button ButtonContactPersonSetAsDefault { get { return Buttons[Uids.Button.ContactPersonSetAsDefault]; } }
        /// <summary>
        /// Looked up by the literal "1" rather than a Uids constant, as ButtonCancel is with "2",
        /// so a change to either key is made here and not in Uids.
        /// </summary>
        public B1Button ButtonAddOkFind { get { return Buttons["1"]; } }
        public B1Button ButtonCancel { get { return Buttons["2"]; } }

        /// <summary>
        /// Matrix keys sit one level deeper, as the Uid constant of a nested struct per matrix, so
        /// each struct can also carry a Columns struct. Only Addresses and ContactPersons define
        /// columns.
        /// </summary>
        public B1Matrix MatrixContactPersons { get { return Matrixes[Uids.Matrix.ContactPersons.Uid]; } }
        public B1Matrix MatrixAddresses { get { return Matrixes[Uids.Matrix.Addresses.Uid]; } }
        public B1Matrix MatrixPaymentMethods { get { return Matrixes[Uids.Matrix.PaymentMethods.Uid]; } }
        public B1Matrix MatrixProperties { get { return Matrixes[Uids.Matrix.Properties.Uid]; } }

        /// <summary>
        /// Folder properties read Folders by Uids.Folder keys. The folder names match the section
        /// headings used inside Uids, which group item constants by folder.
        /// </summary>
        public B1Folder FolderAccounting { get { return Folders[Uids.Folder.Accounting]; } }
        public B1Folder FolderAddresses { get { return Folders[Uids.Folder.Addresses]; } }
        public B1Folder FolderAttachments { get { return Folders[Uids.Folder.Attachments]; } }
        public B1Folder FolderContactPersons { get { return Folders[Uids.Folder.ContactPersons]; } }
        public B1Folder FolderGeneral { get { return Folders[Uids.Folder.General]; } }
        public B1Folder FolderPaymentRun { get { return Folders[Uids.Folder.PaymentRun]; } }
        public B1Folder FolderPaymentTerms { get { return Folders[Uids.Folder.PaymentTerms]; } }
        public B1Folder FolderProperties { get { return Folders[Uids.Folder.Properties]; } }
        public B1Folder FolderRemarks { get { return Folders[Uids.Folder.Remarks]; } }

        /// <summary>
        /// Used only as a container for nested structs of const strings. It declares no instance
        /// fields; everything in it is a compile-time constant, read by the properties above and
        /// available to other code as Uids.Kind.Name.
        /// </summary>
        public struct Uids
        {
            /// <summary>
            ///     Fields: VisibleEx, EnabledEx
            /// </summary>
            public struct Button
            {
                /// <summary>
                /// These are C# const values, so they are compiled into any code that reads them.
                /// After changing one here, other assemblies that use it must be rebuilt to pick up
                /// the new value.
                /// </summary>
                public const string ContactPersonSetAsDefault = "115";
                public const string AddressSetAsDefault = "70";
            }

            /// <summary>
            ///     Fields: VisibleEx, EnabledEx
            /// </summary>
            public struct ComboBox
            {
                //General folder
                public const string Type = "40";
                /// <summary>
                /// Constants under the General folder heading. The folder comments only group the
                /// entries; nothing in this class checks that an item really sits on that folder.
                /// </summary>
                public const string Group = "16";
                public const string Currency = "11";
                public const string CurrencyDisplay = "38";
                public const string ShippingType = "102";
                public const string Project = "222";
                public const string SalesEmployee = "52";

                //Payment terms folder
                public const string PaymentTerms = "75";

                //Properties folder
                public const string PriceList = "81";

                //Payment Run folder
                public const string DunningTerm = "331";
                /// <summary>
                /// From here to the end of the struct, every constant follows the Payment Run
                /// folder heading, since no later heading appears. Language and TaxStatus are
                /// listed in this block too.
                /// </summary>
                public const string CreditCardType = "153";
                public const string Priority = "179";
                public const string Holidays = "283";
                public const string BankCountry = "215";
                public const string BankBank = "209";
                public const string BankAccount = "124";
                public const string Language = "430";
                public const string TaxStatus = "76";
            }

            /// <summary>
            ///     Fields: EditTextEx
            /// </summary>
            public struct EditText
            {
                //General folder
                public const string Code = "5";
                /// <summary>
                /// Edit text keys. Names shared with other structs do not share values; for
                /// example, Name is "7" here and StaticText.Name is "8". So an item kind cannot
                /// borrow another kind's constant even where the names match.
                /// </summary>
                public const string Name = "7";
                public const string WebSite = "394";
                public const string Password = "185";
                public const string ForeignName = "128";
                public const string FederalTaxId = "41";
                public const string AccountBalance = "26";
                public const string Deliveries = "29";
                public const string Orders = "31";
                /// <summary>
                /// Holds the same value as Opportunities, "149", so code that refers to the
                /// misspelt name still reaches the same item, while the attribute warns at each
                /// use.
                /// </summary>
                [Obsolete("Use Opportunities instead (spelling error)")]
                public const string Oppotunities = "149";
                /// <summary>
                /// The value that both EditTextOpportunities and the obsolete EditTextOppotunities
                /// read. Changing it alone would leave Oppotunities at "149" and split the two
                /// properties apart, so change both together.
                /// </summary>
                public const string Opportunities = "149";
                public const string Tel1 = "43";
                public const string Tel2 = "45";
                public const string MobilePhone = "51";
                public const string Fax = "47";
                public const string Email = "60";
                public const string FactoringIndicatorCode = "39";
                public const string FactoringIndicatorName = "49";
                public const string ContactPerson = "117";
                public const string IdNo2 = "113";
                public const string UnifiedFederalTaxId = "73";
                public const string Remarks = "108";

                //Properties folder
                public const string InterestOnArraysProcent = "97";
                /// <summary>
                /// Properties folder keys read by EditTextTotalDiscount, EditTextCreditLimit and
                /// EditTextCommitmentLimit, following InterestOnArraysProcent at the head of this
                /// block.
                /// </summary>
                public const string TotalDiscount = "83";
                public const string CreditLimit = "85";
                public const string CommitmentLimit = "87";
            }

            /// <summary>
            ///     Fields: NameEx
            /// </summary>
            public struct Folder
            {
                /// <summary>
                /// Folder keys, each read by one Folder property. The order in which they are
                /// listed has no effect; only the values matter.
                /// </summary>
                public const string General = "3";
                public const string ContactPersons = "13";
                public const string Addresses = "15";
                public const string PaymentTerms = "156";
                public const string PaymentRun = "214";
                public const string Accounting = "4";
                public const string Properties = "10";
                public const string Remarks = "9";
                public const string Attachments = "1320002081";
            }

            /// <summary>
            ///     Fields: ColumnsEx
            /// </summary>
            public struct Matrix
            {
                /// <summary>
                ///     Fields: UidEx
                /// </summary>
                public struct Addresses
                {
                    /// <summary>
                    /// Matrix key passed by MatrixAddresses. The sibling Columns struct holds
                    /// column keys that apply to this matrix only, so the same string can name
                    /// different columns in different matrices; for example, "1" is Name here and
                    /// Id in ContactPersons.Columns.
                    /// </summary>
                    public const string Uid = "178";

                    /// <summary>
                    ///     Fields: UidEx
                    /// </summary>
                    public struct Columns
                    {
                        /// <summary>
                        /// Column keys that run consecutively from "1" to "9"; no accessor property
                        /// in this class wraps them.
                        /// </summary>
                        public const string Name = "1";
                        public const string Street = "2";
                        public const string Block = "3";
                        public const string City = "4";
                        public const string ZipCode = "5";
                        public const string County = "6";
                        public const string State = "7";
                        public const string Country = "8";
                        public const string FederalTaxId = "9";
                    }
                }

                public struct ContactPersons
                {
                    /// <summary>
                    /// Matrix key read by MatrixContactPersons.
                    /// </summary>
                    public const string Uid = "107";

                    /// <summary>
                    ///     Fields: Name
                    /// </summary>
                    public struct Columns
                    {
                        /// <summary>
                        /// Contact person column keys. FirstName, MiddleName and LastName use
                        /// nine-digit keys while the rest are short, and the entries are not in
                        /// numeric order, which has no effect.
                        /// </summary>
                        public const string Id = "1";
                        public const string FirstName = "480000057";
                        public const string Title = "51";
                        public const string MiddleName = "480000061";
                        public const string Position = "13";
                        public const string LastName = "480000059";
                        public const string Address = "3";
                        public const string Telephone1 = "4";
                        public const string Telephone2 = "14";
                        public const string MobilePhone = "6";
                        public const string Fax = "7";
                        public const string Pager = "9";
                        public const string Remarks1 = "10";
                        public const string Remarks2 = "11";
                        public const string Email = "8";
                        public const string Password = "12";
                    }
                }

                /// <summary>
                /// Holds only a Uid, with no Columns struct, so MatrixPaymentMethods and
                /// MatrixProperties, the two matrices without columns, are reached by matrix key
                /// alone.
                /// </summary>
                public struct PaymentMethods
                {
                    public const string Uid = "217";
                }

                public struct Properties
                {
                    public const string Uid = "136";
                }
            }

            /// <summary>
            ///     Fields: CaptionEx
            /// </summary>
            public struct StaticText
            {
                //General folder
                public const string Code = "6";
                /// <summary>
                /// Static text keys read by the StaticText properties. Several share a name with an
                /// EditText or ComboBox constant but have their own value; for example, Code is "6"
                /// here and "5" in EditText.
                /// </summary>
                public const string Name = "8";
                public const string Currency = "12";
                public const string Group = "17";
                public const string FactoringIndicator = "22";
                public const string AccountBalance = "27";
                public const string Deliveries = "30";
                public const string Orders = "32";

                public const string FederalTaxId = "42";
                public const string Tel1 = "44";
                public const string Tel2 = "46";
                public const string MobilePhone = "48";
                public const string Fax = "50";

                public const string SalesEmployee = "59";
                public const string EMail = "61";

                public const string UnifiedFederalTaxId = "62";

                //Accounting folder
                public const string AccountsReceivable = "64";

                /// <summary>
                /// TaxStatus and Priority follow the Accounting folder heading here, while the
                /// ComboBox constants with the same names sit under the Payment Run heading there.
                /// The headings in the two structs are independent.
                /// </summary>
                public const string TaxStatus = "71";
                public const string Priority = "72";

                //Payment Terms folder
                public const string PaymentTerms = "78";

                /// <summary>
                /// BankCountry's key falls under the Payment Terms heading here, while
                /// ComboBox.BankCountry is under Payment Run.
                /// </summary>
                public const string BankCountry = "80";

                //Properties folder
                public const string PriceList = "82";

                public const string TotalDiscountPercentage = "84"; //%
                public const string CreditLimit = "86";
                public const string CommitmentLimit = "88";

                //Payment Run folder
                public const string BankAccount = "90";

                /// <summary>
                /// From here to the end of the struct, entries are sorted by ascending numeric
                /// value, from "93" up to "1250002075". They all sit under the Payment Run heading
                /// only because no later heading appears.
                /// </summary>
                public const string WithholdingTaxPercentage = "93"; //%
                public const string InterestOnArrearsPercentage = "98"; //%
                public const string ShippingType = "101";
                public const string Remarks = "109";
                public const string IdNo2 = "114";
                public const string ContactPerson = "118";
                public const string BankBranch = "120";
                public const string BankCode = "122";
                public const string ConsolidatingBp = "126";
                public const string ForeignName = "129";
                public const string AverageDelay = "144";
                public const string Opportunities = "148";
                public const string CreditCardType = "150";
                public const string CreditCardNo = "151";
                public const string CreditCardExpirationDate = "152";
                public const string TaxGroup = "182";
                public const string Password = "184";
                public const string TaxExemptNo = "189";
                public const string DunningLevel = "194";
                public const string DunningDate = "197";
                public const string HouseBankBank = "208";
                public const string HouseBankAccount = "216";
                public const string HouseBankBranch = "220";
                public const string BpProject = "223";
                public const string Holidays = "284";
                public const string ControlAccounts = "292";
                public const string DunningTerm = "330";
                public const string BpChannelCode = "333";
                public const string Technician = "336";
                public const string Territory = "343";
                public const string TaxCode = "353";
                public const string BusinessPartnerType = "358";
                public const string WebSite = "395";
                public const string Language = "431";
                public const string AutomaticPosting = "1250002075";
            }
        }
    }
}
