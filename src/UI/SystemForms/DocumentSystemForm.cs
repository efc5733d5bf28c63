/*
 * Gives typed access to folders, item and service line matrices, edit texts, combo boxes and check
 * boxes on a form whose type a subclass chooses. Each item is looked up in the inherited
 * collections by a string key from the nested Uids structs. Unlike the other system forms with a
 * fixed FormType, this class takes the form type through its protected constructor, so the same
 * keys are applied to whichever form the subclass names. The properties call the collection
 * indexers on every read and hold no state.
 */
using System;
using SBO.AddonLogic;
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// Abstract like the other system forms: SystemFormLoading is left for the concrete subclass to
    /// implement.
    /// </summary>
    public abstract class DocumentSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// Forwards the caller's form type unchanged to ModuleFormSystemForm; with no default,
        /// every subclass has to state which form it wraps.
        /// </summary>
        protected DocumentSystemForm(string formType)
            : base(formType)
        {
        }

        public B1Folder FolderAccounting { get { return Folders[Uids.Folder.Accounting]; } }
        public B1Folder FolderContent { get { return Folders[Uids.Folder.Content]; } }
        public B1Folder FolderLogistics { get { return Folders[Uids.Folder.Logistics]; } }
        /// <summary>
        /// Matrix keys come from the Uid constant of a per-matrix struct, the same layout
        /// BusinessPartnerSystemForm uses, so Columns constants can sit beside each matrix key.
        /// </summary>
        public B1Matrix MatrixItemLines { get { return Matrixes[Uids.Matrix.ItemLines.Uid]; } }
        public B1Matrix MatrixServiceLines { get { return Matrixes[Uids.Matrix.ServiceLines.Uid]; } }

        /// <summary>
        /// Edit text properties read EditTexts by Uids.EditText keys. EditTextBpCode uses "4", not
        /// the key BusinessPartnerSystemForm uses for its Code, because each class keeps its own
        /// Uids.
        /// </summary>
        public B1EditText EditTextBpCode { get { return EditTexts[Uids.EditText.BpCode]; } }
        public B1EditText EditTextBpName { get { return EditTexts[Uids.EditText.BpName]; } }
        public B1EditText EditTextComments { get { return EditTexts[Uids.EditText.Comments]; } }
        public B1EditText EditTextCustomerRefNumber { get { return EditTexts[Uids.EditText.CustomerRefNumber]; } }
        public B1EditText EditTextDeliveryDate { get { return EditTexts[Uids.EditText.DeliveryDate]; } }
        public B1EditText EditTextDocumentDiscountPercentage { get { return EditTexts[Uids.EditText.DocumentDiscountPercentage]; } }
        public B1EditText EditTextDueDate { get { return EditTexts[Uids.EditText.DueDate]; } }
        public B1EditText EditTextNumber { get { return EditTexts[Uids.EditText.Number]; } }
        public B1EditText EditTextPostingDate { get { return EditTexts[Uids.EditText.PostingDate]; } }

        public B1ComboBox ComboBoxContactPerson { get { return ComboBoxes[Uids.ComboBox.ContactPerson]; } }
        public B1ComboBox ComboBoxCurrency { get { return ComboBoxes[Uids.ComboBox.Currency]; } }
        public B1ComboBox ComboBoxDocumentType { get { return ComboBoxes[Uids.ComboBox.DocumentType]; } }
        public B1ComboBox ComboBoxIndicator { get { return ComboBoxes[Uids.ComboBox.Indicator]; } }
        public B1ComboBox ComboBoxLanguage { get { return ComboBoxes[Uids.ComboBox.Language]; } }
        public B1ComboBox ComboBoxPaymentMethod { get { return ComboBoxes[Uids.ComboBox.PaymentMethod]; } }
        public B1ComboBox ComboBoxPaymentTerms { get { return ComboBoxes[Uids.ComboBox.PaymentTerms]; } }

        /// <summary>
        /// Reads ComboBoxes with "157", the same value that EditTextProject below passes to
        /// EditTexts instead.
        /// </summary>
        [Obsolete("20171123 - SAP changed this to a EditText So use that instead")]
        public B1ComboBox ComboBoxProject { get { return ComboBoxes[Uids.ComboBox.Project]; } }

        public B1EditText EditTextProject { get { return EditTexts[Uids.EditText.Project]; } }

        public B1ComboBox ComboBoxSalesEmployee { get { return ComboBoxes[Uids.ComboBox.SalesEmployee]; } }
        public B1ComboBox ComboBoxSeries { get { return ComboBoxes[Uids.ComboBox.Series]; } }
        public B1ComboBox ComboBoxShippingType { get { return ComboBoxes[Uids.ComboBox.ShippingType]; } }
        public B1ComboBox ComboBoxStatus { get { return ComboBoxes[Uids.ComboBox.Status]; } }
        public B1ComboBox ComboBoxSummaryType { get { return ComboBoxes[Uids.ComboBox.SummaryType]; } }

        /// <summary>
        /// Check box properties read CheckBoxes by Uids.CheckBox keys. BlockDunningLetters and
        /// MaximumCashDiscount use different constants, "144" and "151", so their accessors must
        /// not be swapped.
        /// </summary>
        public B1CheckBox CheckBoxAllowPartialDelivery { get { return CheckBoxes[Uids.CheckBox.AllowPartialDelivery]; } }
        public B1CheckBox CheckBoxApproved { get { return CheckBoxes[Uids.CheckBox.Approved]; } }
        public B1CheckBox CheckBoxBlockDunningLetters { get { return CheckBoxes[Uids.CheckBox.BlockDunningLetters]; } } //Blok aanmaning
        public B1CheckBox CheckBoxCreateOnlineQuotation { get { return CheckBoxes[Uids.CheckBox.CreateOnlineQuotation]; } }
        public B1CheckBox CheckBoxMaximumCashDiscount { get { return CheckBoxes[Uids.CheckBox.MaximumCashDiscount]; } }
        public B1CheckBox CheckBoxNetProcedure { get { return CheckBoxes[Uids.CheckBox.NetProcedure]; } }
        public B1CheckBox CheckBoxPaymentBlock { get { return CheckBoxes[Uids.CheckBox.PaymentBlock]; } }
        public B1CheckBox CheckBoxPrintPickingSheet { get { return CheckBoxes[Uids.CheckBox.PrintPickingSheet]; } }
        public B1CheckBox CheckBoxProcurementDocument { get { return CheckBoxes[Uids.CheckBox.ProcurementDocument]; } }
        public B1CheckBox CheckBoxSplitPurchaseOrder { get { return CheckBoxes[Uids.CheckBox.SplitPurchaseOrder]; } }

        public struct Uids
        {
            /// <summary>
            ///     Fields: CheckedEx
            /// </summary>
            public struct CheckBox
            {
                public const string ProcurementDocument = "104";
                public const string SplitPurchaseOrder = "106";
                public const string NetProcedure = "125";
                public const string PrintPickingSheet = "126";
                public const string Approved = "136";
                public const string AllowPartialDelivery = "137";
                public const string BlockDunningLetters = "144"; //Yes sure it's 144 not 151!!
                public const string PaymentBlock = "149";
                public const string MaximumCashDiscount = "151";
                public const string CreateOnlineQuotation = "540002125";
            }

            /// <summary>
            ///     Fields: VisibleEx, EnabledEx
            /// </summary>
            public struct ComboBox
            {
                /// <summary>
                /// Combo box keys. Project is obsolete and shares its value with EditText.Project,
                /// so referring to it raises the obsolete warning, while EditTextProject reaches
                /// the same key without one.
                /// </summary>
                public const string DocumentType = "3";
                public const string ContactPerson = "85";
                public const string Currency = "70";
                public const string SummaryType = "75";
                public const string SalesEmployee = "20";
                [Obsolete("20171123 - SAP changed this to a EditText So use that instead")]
                public const string Project = "157";
                public const string PaymentTerms = "47";
                public const string PaymentMethod = "148";
                public const string Language = "216";
                public const string Series = "88";
                public const string ShippingType = "121";
                public const string Indicator = "120";
                public const string Status = "81";
            }

            public struct CopyButtons
            {
                public const string CopyTo = "10000329";
                public const string CopyFrom = "10000330";
            }

            /// <summary>
            ///     Fields: EditTextEx
            /// </summary>
            public struct EditText
            {
                public const string BpCode = "4";
                public const string Number = "8";
                public const string BpName = "54";
                public const string CustomerRefNumber = "14";
                public const string Comments = "16";
                public const string PostingDate = "10";
                public const string DueDate = "12";
                public const string DeliveryDate = "12";
                public const string DocumentDiscountPercentage = "24";
                public const string Project = "157";
            }

            /// <summary>
            /// Folder keys read by FolderContent, FolderLogistics and FolderAccounting.
            /// </summary>
            public struct Folder
            {
                public const string Content = "112";
                public const string Logistics = "114";
                public const string Accounting = "138";
            }

            /// <summary>
            ///     Fields: ColumnsEx
            /// </summary>
            public struct Matrix
            {
                /// <summary>
                ///     Fields: UidEX
                /// </summary>
                public struct ItemLines
                {
                    /// <summary>
                    /// Matrix key read by MatrixItemLines. The sibling Columns struct lists column
                    /// keys of this matrix, which no property here wraps.
                    /// </summary>
                    public const string Uid = "38";

                    /// <summary>
                    ///     Fields: UidEx
                    /// </summary>
                    public struct Columns
                    {
                        public const string DiscountPercentage = "15";
                        public const string Project = "31";
                        public const string SalesEmployee = "27";
                        public const string ProfitCenter = "30";
                        public const string WarehouseCode = "24";
                        public const string VatCode = "18";
                        /// <summary>
                        /// Hash is "0" here and in ServiceLines.Columns. Column keys apply to their
                        /// own matrix only, so the same string is valid in both.
                        /// </summary>
                        public const string Hash = "0";
                        public const string ItemCode = "1";
                        public const string BpCatalogNumber = "2";
                        public const string ItemName = "3";
                        public const string Barcode = "4";
                        public const string LineStatus = "40";
                        public const string LineType = "257";
                        public const string Quantity = "11";
                        /// <summary>
                        /// OcrCode through OcrCode5 use descending keys, "2004" down to "2000", so
                        /// the suffix number runs opposite to the key.
                        /// </summary>
                        public const string OcrCode = "2004";
                        public const string OcrCode2 = "2003";
                        public const string OcrCode3 = "2002";
                        public const string OcrCode4 = "2001";
                        public const string OcrCode5 = "2000";
                        public const string DeliveredQty = "10000312";
                        public const string CogsOrcCo2 = "10002039";
                    }
                }

                /// <summary>
                ///     Fields: UidEx
                /// </summary>
                public struct ServiceLines
                {
                    /// <summary>
                    /// Matrix key read by MatrixServiceLines. Its three columns include Description
                    /// with key "1", the same string ItemCode uses in ItemLines.
                    /// </summary>
                    public const string Uid = "39";

                    /// <summary>
                    ///     Fields: UidEx
                    /// </summary>
                    public struct Columns
                    {
                        public const string Hash = "0";
                        public const string GlAccount = "94";
                        public const string Description = "1";
                    }
                }
            }
        }
    }
}
