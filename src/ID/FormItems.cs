/*
 * Maps a few form type strings to the UID of that form's key edit field and holds a catalog of
 * string constants, grouped by form and then by control kind such as edit text, static text,
 * button, folder, combo box, check box or matrix. GetPrimaryKeyItemUidFromFormType is the only
 * method. It reads five of the nested EditText constants, so changing those values changes what it
 * returns. No type here holds state: every member is a const string or a nested struct, callers
 * reach a value through its type path such as FormItems.Items.EditText.ItemCode, and no order of
 * calls applies.
 */
namespace SBO.ID
{
    /// <summary>
    /// FormItems is a container only. It has no instance fields, and every const in it and in its
    /// nested structs is implicitly static, so creating a FormItems value gives nothing. C# copies
    /// const values into the code that uses them when that code is built, so a changed value
    /// reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public struct FormItems
    {
        /// <summary>
        /// Returns a UID for five exact form type strings and null for every other input, including
        /// null and the empty string, because a string switch goes to default when no case matches.
        /// Matching is exact and case-sensitive, so "134 " with a trailing space returns null. For
        /// example, "134" goes to BusinessPartners.EditText.Code and returns "5", and "150" goes to
        /// Items.EditText.ItemCode and also returns "5", so the result on its own does not tell
        /// which form was asked for.
        /// </summary>
        public static string GetPrimaryKeyItemUidFromFormType(string formType)
        {
            // The switch does no lookup of its own. Supporting another form type means adding a
            // case that points at that form's constant, and until then callers get null for it.
            switch (formType)
            {
                // "651" resolves to Activities.EditText.Number, which is "5", the same string the
                // next two cases return for other forms.
                case "651":
                   return FormItems.Activities.EditText.Number;
                case "134":
                    return FormItems.BusinessPartners.EditText.Code;
                // "60100" resolves to EmployeeMasterData.EditText.EmployeeNo, giving "33".
                case "60100":
                    return FormItems.EmployeeMasterData.EditText.EmployeeNo;
                case "150":
                    return FormItems.Items.EditText.ItemCode;
                // "320" goes through Opportunity rather than the obsolete SalesOpportunity. Both
                // hold "74" for Number, so the result is the same either way, but this path avoids
                // referencing the obsolete type.
                case "320":
                    return FormItems.Opportunity.EditText.Number;
                // Any unlisted value, such as "139", lands here. Returning null instead of
                // throwing leaves the decision to the caller, which must check for null before
                // using the result.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Holds only a two-button group, Start "10" and Stop "11". It has no EditText struct, so
        /// the key-field method has no case for it.
        /// </summary>
        public struct AddonManager
        {
            public struct Button
            {
                public const string Start = "10";
                public const string Stop = "11";
            }
        }

        /// <summary>
        /// Splitting by control kind matters because one value can stand for different controls:
        /// BpName "10" here is also DiscountGroups.EditText.BpCode. The kind struct is part of the
        /// lookup path, not just a label. Number is what the key-field method returns for "651".
        /// </summary>
        public struct Activities
        {
            /// <summary>
            /// The values are not in numeric order; for example, Remarks "53" comes before Content
            /// "25". Each value is read by name, so a new field needs its own string and is not
            /// derived from its position in the list.
            /// </summary>
            public struct EditText
            {
                public const string Number = "5";
                public const string BpCode = "9";
                public const string BpName = "10";
                public const string BpType = "11";
                public const string Telephone = "15";
                public const string Remarks = "53";
                public const string Content = "25";
                public const string Duration = "78";
                public const string Reminder = "86";
                public const string LinkedDocumentNumber = "45";
                public const string PreviousActivity = "148";
                public const string SourceObjectType = "143";
                public const string SourceObjectNumber = "145";
                public const string Street = "135";
                public const string City = "136";
                public const string Room = "141";
            }

            /// <summary>
            /// Browse and Delete are "55" and "57" here, while BusinessPartners uses "1320002083"
            /// and "1320002085". These pairs therefore have to be read from each form's own Button
            /// struct and cannot be assumed across forms.
            /// </summary>
            public struct Button
            {
                public const string Browse = "55";
                public const string Delete = "57";
            }

            /// <summary>
            /// Nothing in this file links a folder to the matrix it contains. Folder.Attachments
            /// and MatrixAttachments belong together only because they sit in the same form struct.
            /// </summary>
            public struct Folder
            {
                public const string Attachments = "51";
                public const string General = "65";
            }

            /// <summary>
            /// The matrix id is a member named _UID here. Other forms name the same role Uid or
            /// Lines, so code that reaches matrices on several forms has to use each form's own
            /// member name.
            /// </summary>
            public struct MatrixAttachments
            {
                public const string _UID = "90";
            }
        }

        /// <summary>
        /// This is the largest group in the catalog. Its EditText.Code "5" is what the key-field
        /// method returns for "134". EditText and StaticText hold separate values under the same
        /// field names, for example Name is "7" as edit text and "8" as static text.
        /// </summary>
        public struct BusinessPartners
        {
            /// <summary>
            /// Many edit fields have a StaticText partner whose value is one higher: Code "5" and
            /// "6", Tel1 "43" and "44", Remarks "108" and "109". The pattern breaks in places:
            /// MobilePhone is "51" here and "48" in StaticText, and Password is "185" here and
            /// "184" there. One value therefore can't be computed from the other.
            /// </summary>
            public struct EditText
            {
                public const string Code = "5";
                public const string Name = "7";
                public const string WebSite = "394";
                public const string Password = "185";
                public const string ForeignName = "128";
                public const string FederalTaxId = "41";
                public const string AccountBalance = "26";
                public const string Deliveries = "29";
                public const string Orders = "31";
                public const string Oppotunities = "149";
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
                public const string InterestOnArraysProcent = "97";
                public const string TotalDiscount = "83";
                public const string CreditLimit = "85";
                public const string CommitmentLimit = "87";
            }
            /// <summary>
            /// AutomaticPosting is the ten-digit "1250002075", while every other value in this
            /// struct has at most three digits. All of them are plain strings, so the length
            /// changes nothing about how they are declared or read.
            /// </summary>
            public struct StaticText
            {
                public const string Code = "6";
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
                public const string AccountsReceivable = "64";
                public const string TaxStatus = "71";
                public const string Priority = "72";
                public const string PaymentTerms = "78";
                public const string BankCountry = "80";
                public const string PriceList= "82";
                public const string TotalDiscountPercentage = "84";
                public const string CreditLimit = "86";
                public const string CommitmentLimit = "88";
                public const string BankAccount = "90";
                public const string WithholdingTaxPercentage = "93";
                public const string InterestOnArrearsPercentage = "98";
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
            /// <summary>
            /// Several combo boxes sit one away from their StaticText partner: Group "16" and "17",
            /// Currency "11" and "12", PriceList "81" and "82". ShippingType is "102" against
            /// "101", and PaymentTerms is "75" against "78". Each pair has to be read from both
            /// structs rather than worked out from either.
            /// </summary>
            public struct ComboBox
            {
                public const string Type = "40";
                public const string Group = "16";
                public const string Currency = "11";
                public const string CurrencyDisplay = "38";
                public const string ShippingType = "102";
                public const string Project = "222";
                public const string SalesEmployee = "52";
                public const string PaymentTerms = "75";
                public const string PriceList = "81";
                public const string DunningTerm = "331";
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
            /// The two set-as-default buttons use short values, while Browse and Delete are
            /// ten-digit values two apart. That two-apart spacing recurs on many forms here, but
            /// InventoryOpeningBalance uses "234000004" and "234000010", so each pair is listed
            /// rather than derived.
            /// </summary>
            public struct Button
            {
                public const string ContactPersonSetAsDefault = "115";
                public const string AddressSetAsDefault = "70";
                public const string Browse = "1320002083";
                public const string Delete = "1320002085";
            }
            /// <summary>
            /// Attachments "1320002081" is one below the MatrixAttachments _UID "1320002082" and
            /// two below Browse "1320002083". These values sit close together, but nothing in this
            /// file depends on how far apart they are.
            /// </summary>
            public struct Folder
            {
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
            /// Only the matrix id "136" is given. Unlike MatrixContactPersons there is no Columns
            /// struct, so this catalog offers no column UIDs for this matrix.
            /// </summary>
            public struct MatrixProperties
            {
                public const string _UID = "136";
            }
            /// <summary>
            /// Its single column "0" is the same string as the Hash column of many other matrices.
            /// A column value only identifies a cell together with its own matrix id, here "112".
            /// </summary>
            public struct MatrixContactPersonsList
            {
                public const string _UID = "112";
                public struct Columns
                {
                    public const string NameColumn = "0";
                }
            }
            /// <summary>
            /// The columns mix short ids such as "1" with nine-digit ones such as FirstName
            /// "480000057". In declared order FirstName, MiddleName and LastName are 57, 61 and 59,
            /// so code should not assume that declaration order follows numeric order.
            /// </summary>
            public struct MatrixContactPersons
            {
                public const string _UID = "107";
                public struct Columns
                {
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
            /// Only the matrix id "217" is defined; no columns are listed for it.
            /// </summary>
            public struct MatrixPaymentMethods
            {
                public const string _UID = "217";
            }
            /// <summary>
            /// The columns run "1" to "9" in declared order, from Name to FederalTaxId. Unlike
            /// MatrixContactPersons, where the ids jump, a value here does match its position.
            /// </summary>
            public struct MatrixAddressValues
            {
                public const string _UID = "178";
                public struct Columns
                {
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
            public struct MatrixAttachments
            {
                public const string _UID = "1320002082";
            }
        }
        /// <summary>
        /// This struct has only a from/to pair of edit fields. CustomerReceivablesAging and
        /// VendorLiabilitiesAging have the same pair of names with other values ("10000004" and
        /// "10000006"), so code that fills a code range has to pick the struct for the form it is
        /// on.
        /// </summary>
        public struct BpReconciliation
        {
            public struct EditText
            {
                public const string FromBpCode = "120000008";
                public const string ToBpCode = "120000077";
            }
        }

        /// <summary>
        /// Its matrices sit under a Matrixes struct, each with a Uid member and its own Columns.
        /// The path is therefore BlanketAgreement.Matrixes.Details.Uid, not a MatrixX._UID member
        /// as on most forms.
        /// </summary>
        public struct BlanketAgreement
        {
            public struct EditText
            {
                public const string BpCode = "1250000006";
            }

            /// <summary>
            /// ReccTransactions "1320000072" is in a different number range from the other four
            /// folders, which run from "1250000025" to "1250000028" in declared order.
            /// </summary>
            public struct Folder
            {
                public const string General = "1250000025";
                public const string Details = "1250000026";
                public const string Documents = "1250000027";
                public const string Attachments = "1250000028";
                public const string ReccTransactions = "1320000072";
            }
            public struct Matrixes
            {
                /// <summary>
                /// Hash is "1250000000" in both matrices of this form. ItemNumber "1250000001" here
                /// is the same string as the Documents matrix's DocType, so a column value is
                /// ambiguous without its matrix Uid.
                /// </summary>
                public struct Details
                {
                    public const string Uid = "1250000045";
                    public struct Columns
                    {
                        public const string Hash = "1250000000";
                        public const string ItemNumber = "1250000001";
                        public const string ItemGroup = "1250000005";
                        public const string ItemName = "1250000003";
                    }
                }

                /// <summary>
                /// The column ids repeat those of Details with other names: "1250000003" is
                /// DocNumber here and ItemName there. ItemNumber here is "1250000007", not the
                /// "1250000001" used in Details.
                /// </summary>
                public struct Documents
                {
                    public const string Uid = "1250000046";
                    public struct Columns
                    {
                        public const string Hash = "1250000000";
                        public const string DocNumber = "1250000003";
                        public const string DocType = "1250000001";
                        public const string ItemNumber = "1250000007";
                    }
                }
            }
        }
        /// <summary>
        /// The misspelt name is kept with the Obsolete attribute, so references still build but are
        /// flagged. Every value matches ChooseFromList except that this struct lacks the New button
        /// "5", so moving a caller to ChooseFromList keeps the same strings.
        /// </summary>
        [System.Obsolete("Spelling error use ChooseFromList version (o and r swaped)")]
        public struct ChooseFormList
        {
            public struct Udo
            {
                public struct Button
                {
                    public const string Select = "1";
                    public const string Cancel = "2";
                    public const string Expand = "13";
                    public const string Collaps = "14";
                }
                public struct EditText
                {
                    public const string Find = "6";
                }
                public struct CheckBox
                {
                    public const string KeepVisible = "11";
                }
                public struct Matrix
                {
                    public const string Uid = "7";
                }
            }
        }
        /// <summary>
        /// Select "1" and Cancel "2" equal Common.ButtonOk and Common.ButtonCancel, so either path
        /// gives the same string. Collaps keeps its spelling, and callers refer to it by that name.
        /// </summary>
        public struct ChooseFromList
        {
            public struct Udo
            {
                public struct Button
                {
                    public const string Select = "1";
                    public const string Cancel = "2";
                    public const string New = "5";
                    public const string Expand = "13";
                    public const string Collaps = "14";
                }
                public struct EditText
                {
                    public const string Find = "6";
                }
                public struct CheckBox
                {
                    public const string KeepVisible = "11";
                }
                public struct Matrix
                {
                    public const string Uid = "7";
                }
            }
        }

        /// <summary>
        /// These constants sit directly in the struct with no kind subgroup.
        /// MessageBox.Button.Button1 and Button2 carry the same "1" and "2", so code using either
        /// name gets identical values.
        /// </summary>
        public struct Common
        {
            public const string ButtonOk = "1";
            public const string ButtonCancel = "2";
        }
        /// <summary>
        /// Its only field, BpCode "10", is also the string of Activities.EditText.BpName. This
        /// shows that a value is tied to its form and is not unique across the catalog.
        /// </summary>
        public struct DiscountGroups
        {
            public struct EditText
            {
                public const string BpCode = "10";
            }
        }
        /// <summary>
        /// One struct covers edit fields, combo boxes, check boxes, copy buttons, two line matrices
        /// and an address component, with no separate struct per document type. None of the cases
        /// in the key-field method returns a Documents constant.
        /// </summary>
        public struct Documents
        {
            /// <summary>
            /// ShipToAddress and BillPayToAddress are the consecutive values "10002101" and
            /// "10002102". The Combobox and EditText members with the same names are different
            /// controls with different values, so the kind struct decides which one is meant.
            /// </summary>
            public struct Button
            {
                public const string Browse = "1320002139";
                public const string Delete = "1320002141";
                public const string ShipToAddress = "10002101";
                public const string BillPayToAddress = "10002102";
            }
            public struct Folder
            {
                public const string Content = "112";
                public const string Logistics = "114";
                public const string Accounting = "138";
                public const string Attachment = "1320002137";
            }
            /// <summary>
            /// This struct has a _UID and a Columns struct like a matrix. Its columns are declared
            /// out of numeric order: Zipcode "10000013", Country "10000019", City "10000011".
            /// </summary>
            public struct AddressComponent
            {
                public const string _UID = "10000003";
                public struct Columns
                {
                    public const string Zipcode = "10000013";
                    public const string Country = "10000019";
                    public const string City = "10000011";
                }
            }
            /// <summary>
            /// This struct is spelled Combobox with a lower-case b, as in Picklist, while
            /// BusinessPartners, Items, ProductionOrder, ServiceCall and ExchangeRatesAndIndexes
            /// use ComboBox. Code shared across forms has to use each form's spelling.
            /// </summary>
            public struct Combobox
            {
                public const string DocumentType = "3";
                public const string ContactPerson = "85";
                public const string Currency = "70";
                public const string SummaryType = "75";
                public const string SalesEmployee = "20";
                public const string Project = "157";
                public const string PaymentTerms = "47";
                public const string PaymentMethod = "148";
                public const string Language = "216";
                public const string Series = "88";
                public const string ShippingType = "121";
                public const string Indicator = "120";
                public const string Status = "81";
                public const string ShipTo = "40";
                public const string BillPayTo = "226";
            }
            /// <summary>
            /// BpCode is "4" and Number "8" here, not the "5" that BusinessPartners.EditText.Code
            /// uses, so document forms cannot reuse that form's constants for the same field.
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
                public const string ShipToAddress = "92";
                public const string BillPayToAddress = "6";
            }
            /// <summary>
            /// This struct is spelled Checkbox, as in Items, while GeneralSettings,
            /// LastPricesReport and the choose-from-list structs use CheckBox.
            /// CreateOnlineQuotation "540002125" is far outside the three-digit range of the other
            /// check boxes.
            /// </summary>
            public struct Checkbox
            {
                public const string ProcurementDocument = "104";
                public const string SplitPurchaseOrder = "106";
                public const string NetProcedure = "125";
                public const string PrintPickingSheet = "126";
                public const string Approved = "136";
                public const string AllowPartialDelivery = "137";
                public const string BlockDunningLetters = "144";
                public const string PaymentBlock = "149";
                public const string MaximumCashDiscount = "151";
                public const string CreateOnlineQuotation = "540002125";
            }
            /// <summary>
            /// The copy buttons are kept apart from Button; CopyTo "10000329" and CopyFrom
            /// "10000330" are adjacent.
            /// </summary>
            public struct CopyButtons
            {
                public const string CopyTo = "10000329";
                public const string CopyFrom = "10000330";
            }

            /// <summary>
            /// This form uses singular names, MatrixAttachment and Folder.Attachment, unlike
            /// MatrixAttachments elsewhere. Its _UID "1320002138" falls between the folder
            /// "1320002137" and Browse "1320002139".
            /// </summary>
            public struct MatrixAttachment
            {
                public const string _UID = "1320002138";
            }
            /// <summary>
            /// This is the largest column set. Most columns are small numbers, but the OcrCode
            /// group runs downward, from OcrCode "2004" to OcrCode5 "2000". JournalEntry runs the
            /// other way, with OcrCode2 at "2001" and OcrCode5 at "2005", so column values have to
            /// be taken from each matrix and not copied between them.
            /// </summary>
            public struct MatrixItemLines
            {
                public const string _UID = "38";
                public struct Columns
                {
                    public const string DiscountPercentage = "15";
                    public const string Project = "31";
                    public const string SalesEmployee = "27";
                    public const string ProfitCenter = "30";
                    public const string WarehouseCode = "24";
                    public const string VatCode = "18";
                    public const string TaxCode = "160";
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string BpCatalogNumber = "2";
                    public const string ItemName = "3";
                    public const string Barcode = "4";
                    public const string LineStatus = "40";
                    public const string LineType = "257";
                    public const string Quantity = "11";
                    public const string OcrCode = "2004";
                    public const string OcrCode2 = "2003";
                    public const string OcrCode3 = "2002";
                    public const string OcrCode4 = "2001";
                    public const string OcrCode5 = "2000";
                    /// <summary>
                    /// DeliveredQty "10000312" and CogsOrcCo2 "10002039" are eight-digit values
                    /// among mostly short ids. Factor1 to Factor4 are the consecutive values "7" to
                    /// "10".
                    /// </summary>
                    public const string DeliveredQty = "10000312";
                    public const string CogsOrcCo2 = "10002039";
                    public const string TotalLc = "21";
                    public const string LineNum = "110";
                    public const string ItemsPerUnit = "213";
                    public const string GlAccount = "29";
                    public const string UnitPrice = "14";
                    public const string UnitPriceAfterDiscount = "17";
                    public const string Text = "258";
                    public const string OpenQuantity = "32";
                    public const string Factor1 = "7";
                    public const string Factor2 = "8";
                    public const string Factor3 = "9";
                    public const string Factor4 = "10";
                }
            }
            /// <summary>
            /// The matrix id "39" is next to MatrixItemLines "38". Both matrices use Hash "0", and
            /// Description "1" here is the same string as ItemCode in the item lines, so only the
            /// matrix id tells them apart.
            /// </summary>
            public struct MatrixServiceLines
            {
                public const string _UID = "39";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string GlAccount = "94";
                    public const string Description = "1";
                }
            }
        }
        /// <summary>
        /// EditText.EmployeeNo "33" is what the key-field method returns for "60100". The
        /// attachment controls are close together but not in folder order: Browse "139", Delete
        /// "141", matrix "142", folder "143".
        /// </summary>
        public struct EmployeeMasterData
        {
            public struct EditText
            {
                public const string EmployeeNo = "33";
            }
            public struct Folder
            {
                public const string Attachments = "143";
                public const string Address = "26";
            }
            public struct Button
            {
                public const string Browse = "139";
                public const string Delete = "141";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "142";
            }
        }
        /// <summary>
        /// There is no EditText struct, so the key-field method has no case for this form. The
        /// attachment controls take "1320000029", "1320000037", "1320000038" and "1320000040".
        /// </summary>
        public struct Campaign
        {
            public struct Folder
            {
                public const string Attachments = "1320000029";
            }
            public struct Button
            {
                public const string Browse = "1320000038";
                public const string Delete = "1320000040";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "1320000037";
            }
        }
        /// <summary>
        /// Its only field, BpCode "3", is the same string as InventoryTransfer.EditText.BpCode.
        /// </summary>
        public struct LandedCosts
        {
            public struct EditText
            {
                public const string BpCode = "3";
            }
        }
        /// <summary>
        /// Browse "83" is above Delete "81", the reverse of most forms here; ServiceContract has
        /// the same order, with "88" and "86".
        /// </summary>
        public struct CustomerEquipmentCard
        {
            public struct EditText
            {
                public const string BpCode = "48";
                public const string BpName = "49";
            }
            public struct Folder
            {
                public const string Attachments = "39";
                public const string Address = "106";
            }
            public struct Button
            {
                public const string Browse = "83";
                public const string Delete = "81";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "98";
            }
        }
        /// <summary>
        /// Its Type column "1880000002" is the same string as the Type column of
        /// ProductionOrder.MatrixComponents. Number and Description differ: "1" and "44" here, "4"
        /// and "3" there.
        /// </summary>
        public struct BillOfMaterial
        {
            public struct Matrix
            {
                public const string Uid = "3";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "1";
                    public const string Description = "44";
                    public const string Type = "1880000002";
                }
            }
        }
        /// <summary>
        /// The Contents folder "1320000081" is the same string as GoodsIssue's MatrixAttachments
        /// _UID, another case of one value meaning different controls on different forms.
        /// </summary>
        public struct InventoryTransfer
        {
            public struct EditText
            {
                public const string BpCode = "3";
            }
            /// <summary>
            /// The line matrix id is the member Lines, not Uid or _UID, as in GoodsIssue and
            /// GoodsReceipt. Its columns Hash "0", ItemCode "1" and ItemName "2" match those two
            /// forms.
            /// </summary>
            public struct Matrix
            {
                public const string Lines = "23";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string ItemName = "2";
                }
            }
            public struct Folder
            {
                public const string Attachments = "1320000082";
                public const string Contents = "1320000081";
            }
            public struct Button
            {
                public const string Browse = "1320000092";
                public const string Delete = "1320000094";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "1320000096";
            }
        }
        /// <summary>
        /// BinLocationCode "1470000031" is also ResourcesMasterData.Folder.Attachments. This form
        /// has only one edit field and one button.
        /// </summary>
        public struct BinLocationMasterData
        {
            public struct EditText
            {
                public const string BinLocationCode = "1470000031";
            }
            public struct Button
            {
                public const string AddFindOkButtonUid = "1470000004";
            }
        }
        /// <summary>
        /// The column ids are words such as "PrjCode" rather than digits, as in Banks and
        /// Countries, while Hash stays the digit string "2". All of them are plain strings, so code
        /// reading them needs no special case for either kind.
        /// </summary>
        public struct Projects
        {
            public struct Matrix
            {
                public const string Uid = "3";

                public struct Columns
                {
                    public const string ProjectCode = "PrjCode";
                    public const string ProjectName = "PrjName";
                    public const string Hash = "2";
                }

            }
        }
        /// <summary>
        /// The form has only a finish button, "49", declared directly in the form struct without a
        /// Button group, as Common does.
        /// </summary>
        public struct DrawDocumentWizard
        {
            public const string ButtonFinish = "49";
        }

        /// <summary>
        /// Every value here matches OutgoingPayment member for member, but the two are separate
        /// structs. A change to one has to be repeated in the other if the two forms are to stay
        /// the same. ProductionOrder also uses Browse "234000010", Delete "234000012" and matrix
        /// "234000009".
        /// </summary>
        public struct IncomingPayment
        {
            public struct Button
            {
                public const string Browse = "234000010";
                public const string Delete = "234000012";
            }
            public struct EditText
            {
                public const string BpCode = "5";
                public const string BpName = "32";
                public const string Number = "3";
                public const string PostingDate = "10";
                public const string DueDate = "121";
                public const string DocumentDate = "90";
                public const string Reference = "22";
                public const string TransactionNumber = "52";
                public const string Remarks = "26";
                public const string JournalRemarks = "59";
            }
            /// <summary>
            /// Customer, Supplier and Account are the consecutive values "56" to "58". Opportunity
            /// and ServiceCall use a struct named RadioButton for the same control kind.
            /// </summary>
            public struct OptionButton
            {
                public const string Customer = "56";
                public const string Supplier = "57";
                public const string Account = "58";
            }
            public struct Folder
            {
                public const string Attachments = "234000006";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "234000009";
            }
        }

        /// <summary>
        /// The values are the same as IncomingPayment's, member for member, including OptionButton
        /// and the attachment controls.
        /// </summary>
        public struct OutgoingPayment
        {
            public struct Button
            {
                public const string Browse = "234000010";
                public const string Delete = "234000012";
            }
            public struct EditText
            {
                public const string BpCode = "5";
                public const string BpName = "32";
                public const string Number = "3";
                public const string PostingDate = "10";
                public const string DueDate = "121";
                public const string DocumentDate = "90";
                public const string Reference = "22";
                public const string TransactionNumber = "52";
                public const string Remarks = "26";
                public const string JournalRemarks = "59";
            }
            public struct OptionButton
            {
                public const string Customer = "56";
                public const string Supplier = "57";
                public const string Account = "58";
            }
            public struct Folder
            {
                public const string Attachments = "234000006";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "234000009";
            }
        }
        /// <summary>
        /// Delete "234000010" is the same string as Browse on the payment forms, so the enclosing
        /// form struct decides which control a value means.
        /// </summary>
        public struct CheckForPayment
        {
            public struct Button
            {
                public const string Browse = "234000008";
                public const string Delete = "234000010";
            }
            public struct Folder
            {
                public const string Attachments = "234000006";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "234000007";
            }
        }
        /// <summary>
        /// The folder "234000001" and the matrix "234000002" come just below Browse "234000003".
        /// </summary>
        public struct Deposit
        {

            public struct Button
            {
                public const string Browse = "234000003";
                public const string Delete = "234000005";
            }
            public struct Folder
            {
                public const string Attachments = "234000001";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "234000002";
            }
        }

        /// <summary>
        /// CheckBox and Button have members with the same two names. Each button value is one above
        /// its check box: "234000081" and "234000082", "234000089" and "234000090".
        /// </summary>
        public struct GeneralSettings
        {
            public struct CheckBox
            {
                public const string UIApiQueryValidation = "234000081";
                public const string DIApiQueryValidation = "234000089";
            }

            public struct Button
            {
                public const string UIApiQueryValidation = "234000082";
                public const string DIApiQueryValidation = "234000090";
            }
        }
        /// <summary>
        /// This form shares its Folder and Matrix values with GoodsReceipt, and only GoodsIssue
        /// adds buttons and an attachments matrix. Its attachment controls run from Contents
        /// "1320000079" up to Delete "1320000084".
        /// </summary>
        public struct GoodsIssue
        {
            public struct Folder
            {
                public const string Attachments = "1320000080";
                public const string Contents = "1320000079";
            }
            public struct Matrix
            {
                public const string Lines = "13";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string ItemName = "2";
                }
            }
            public struct Button
            {
                public const string Browse = "1320000082";
                public const string Delete = "1320000084";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "1320000081";
            }
        }
        /// <summary>
        /// The Folder and Matrix values are the same as GoodsIssue's, but there is no Button or
        /// MatrixAttachments struct. Attachment code written for GoodsIssue has no constants to
        /// read here.
        /// </summary>
        public struct GoodsReceipt
        {
            public struct Folder
            {
                public const string Attachments = "1320000080";
                public const string Contents = "1320000079";
            }
            public struct Matrix
            {
                public const string Lines = "13";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemCode = "1";
                    public const string ItemName = "2";
                }
            }
        }
        /// <summary>
        /// The column values match InventoryPosting's, while the line matrices differ by one:
        /// "1470000021" here and "1470000022" there.
        /// </summary>
        public struct InventoryCounting
        {
            public struct Matrix
            {
                public const string Lines = "1470000021";
                public struct Columns
                {
                    public const string Hash = "1470000000";
                    public const string ItemCode = "1470000001";
                    public const string ItemName = "1470000003";
                }
            }
            public struct Folder
            {
                public const string Attachments = "256000001";
            }
            public struct Button
            {
                public const string Browse = "256000003";
                public const string Delete = "256000005";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "256000002";
            }
        }
        /// <summary>
        /// Browse "234000004" and Delete "234000010" are six apart, unlike the two-apart pairs on
        /// most forms, so one can't be derived from the other.
        /// </summary>
        public struct InventoryOpeningBalance
        {
            public struct Folder
            {
                public const string Attachments = "234000002";
            }
            public struct Button
            {
                public const string Browse = "234000004";
                public const string Delete = "234000010";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "234000003";
            }
        }
        /// <summary>
        /// The form has only attachment controls: folder "1320002069", matrix "1320002070", Browse
        /// "1320002071" and Delete "1320002073".
        /// </summary>
        public struct InventoryMasterData
        {
            public struct Folder
            {
                public const string Attachments = "1320002069";
            }
            public struct Button
            {
                public const string Browse = "1320002071";
                public const string Delete = "1320002073";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "1320002070";
            }
        }
        /// <summary>
        /// The folder, matrix and Browse values equal InventoryOpeningBalance's ("234000002" to
        /// "234000004"), but Delete is "234000006" here instead of "234000010".
        /// </summary>
        public struct InventoryPosting
        {
            public struct Matrix
            {
                public const string Lines = "1470000022";
                public struct Columns
                {
                    public const string Hash = "1470000000";
                    public const string ItemCode = "1470000001";
                    public const string ItemName = "1470000003";
                }
            }
            public struct Folder
            {
                public const string Attachments = "234000002";
            }
            public struct Button
            {
                public const string Browse = "234000004";
                public const string Delete = "234000006";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "234000003";
            }
        }
        /// <summary>
        /// Number "141" is not returned by any case of the key-field method. The attachment
        /// controls run from "234000007" to "234000011".
        /// </summary>
        public struct JournalEntry
        {
            public struct EditText
            {
                public const string Number = "141";
            }
            public struct Folder
            {
                public const string Attachments = "234000007";
            }
            public struct Button
            {
                public const string Browse = "234000009";
                public const string Delete = "234000011";
            }
            /// <summary>
            /// Debit "5" and Credit "6" are adjacent. OcrCode2 to OcrCode5 run from "2001" to
            /// "2005" with "2002" absent, and the member named ProficCenter is "2006".
            /// </summary>
            public struct MatrixLines
            {
                public const string Uid = "76";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string AcctCode = "1";
                    public const string AcctName = "2";
                    public const string Debit = "5";
                    public const string Credit = "6";
                    public const string GrossValue = "73";
                    public const string BaseAmount = "35";
                    public const string OcrCode2 = "2001";
                    public const string ProficCenter = "2006";
                    public const string OcrCode3 = "2003";
                    public const string OcrCode4 = "2004";
                    public const string OcrCode5 = "2005";
                    public const string PayBlock = "350001046";
                    public const string PayBlockRef = "350001048";
                }
            }
            public struct MatrixAttachments
            {
                public const string _UID = "234000008";
            }
        }
        /// <summary>
        /// Button1 to Button3 are "1" to "3", so Button1 and Button2 equal Common.ButtonOk and
        /// Common.ButtonCancel.
        /// </summary>
        public struct MessageBox
        {
            public struct Button
            {
                public const string Button1 = "1";
                public const string Button2 = "2";
                public const string Button3 = "3";
            }
        }
        /// <summary>
        /// WarehouseNumber "234000007" is a nine-digit id among the short ones. ItemName "10" is
        /// declared after it although it is numerically lower.
        /// </summary>
        public struct MrpForecast
        {
            public struct Matrix
            {
                public const string Uid = "11";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemNumber = "1";
                    public const string WarehouseNumber = "234000007";
                    public const string ItemName = "10";
                }
            }
        }
        /// <summary>
        /// This struct is marked Obsolete in favour of Opportunity. Opportunity's EditText has the
        /// same four names and values, so switching a reference keeps its string. Only Opportunity
        /// adds folders, buttons, a radio button and an attachments matrix.
        /// </summary>
        [System.Obsolete("Use opportunity instead")]
        public struct SalesOpportunity
        {
            public struct EditText
            {
                public const string BpCode = "9";
                public const string BpName = "11";
                public const string OpportunityName = "137";
                public const string Number = "74";
            }
        }
        /// <summary>
        /// EditText.Number "74" is what the key-field method returns for "320".
        /// </summary>
        public struct Opportunity
        {
            public struct EditText
            {
                public const string BpCode = "9";
                public const string BpName = "11";
                public const string OpportunityName = "137";
                public const string Number = "74";
            }
            /// <summary>
            /// OpTypePurchasing "234000003" is the same string as Deposit's Browse button, so the
            /// value only has meaning inside this form.
            /// </summary>
            public struct RadioButton 
            {
                public const string OpTypePurchasing = "234000003";
            }
            public struct Folder
            {
                public const string Attachments = "7";
                public const string Potential = "4";
            }
            public struct Button
            {
                public const string Browse = "173";
                public const string Delete = "175";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "172";
            }
        }

        /// <summary>
        /// The three matrices share column names, but each has its own values. Number is "8", "9"
        /// and "10", and Description is "7", "8" and "9", for Open, PickedDetailed and
        /// ReleasedDetailed. A column value must come from the matching matrix struct.
        /// </summary>
        public struct PickAndPack
        {
            public struct MatrixOpen
            {
                public const string Uid = "10";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "8";
                    public const string Description = "7";
                    public const string BpCatalogNo = "1320000108";
                    public const string Barcode = "1320000110";
                }
            }
            public struct MatrixPickedDetailed
            {
                public const string Uid = "19";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "9";
                    public const string Description = "8";
                    public const string BpCatalogNo = "1320000098";
                    public const string Barcode = "1320000100";
                }
            }
            public struct MatrixReleasedDetailed
            {
                public const string Uid = "17";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "10";
                    public const string Description = "9";
                    public const string BpCatalogNo = "1320000094";
                    public const string Barcode = "1320000096";
                }
            }
            /// <summary>
            /// GoBackIcon "9" shares its string with MatrixPickedDetailed's Number column. The
            /// three drawer buttons take "6" to "8" but are declared in the order 7, 6, 8.
            /// </summary>
            public struct Button
            {
                public const string GoBackIcon = "9";
                public const string ReleaseToPickList = "11";
                public const string Deliver = "13";
                public const string DrawerOpen = "7";
                public const string DrawerReleased = "6";
                public const string DrawerPicked = "8";
            }
        }
        /// <summary>
        /// Its edit fields sit one away from the static texts of the same name in some cases, such
        /// as PickNumber "6" and "5", but not in others, such as Picker "7" and "8". Each value is
        /// listed rather than derived.
        /// </summary>
        public struct Picklist
        {
            public struct Matrix
            {
                public const string Uid = "11";
                /// <summary>
                /// ItemCode "12" is above ItemName "11", the reverse of most item column pairs in
                /// this file.
                /// </summary>
                public struct Columns
                {
                    public const string ItemCode = "12";
                    public const string ItemName = "11";
                    public const string Hash = "0";
                }
            }
            public struct StaticText
            {
                public const string Remarks = "17";
                public const string PickNumber = "5";
                public const string PickDate = "10";
                public const string User = "19";
                public const string Picker = "8";
                public const string Status = "53";
            }
            public struct EditText
            {
                public const string Remarks = "17";
                public const string PickNumber = "6";
                public const string PickDate = "9";
                public const string Picker = "7";
            }
            public struct Combobox
            {
                public const string User = "20";
                public const string Status = "52";
            }
            public struct Button
            {
                public const string Find = "3";
                public const string Cancel = "4";
                public const string Deliver = "56";
                public const string PickAll = "57";
                public const string ClearAll = "58";

            }
        }
        /// <summary>
        /// The column ids are words that differ from their member names, for example BicSwiftCode
        /// is "SwiftNum" and AccountNo is "DfltAcct". Code has to use the constants and not the
        /// member names. The matrix Uid is "3", as in Projects and Countries.
        /// </summary>
        public struct Banks
        {

            public struct Matrix
            {
                public const string Uid = "3";
                public struct Columns
                {
                    public const string CountryCode = "CountryCod";
                    public const string BankCode = "BankCode";
                    public const string BankName = "BankName";
                    public const string BicSwiftCode = "SwiftNum";
                    public const string PostOffice = "PostOffice";
                    public const string AccountNo = "DfltAcct";
                    public const string Branch = "DfltBranch";
                    public const string NextCheckNo = "NextChckNo";
                }
            }
        }
        /// <summary>
        /// These are word-style column ids like Banks; for example, EU maps to "IsEC" and
        /// CodeForReports to "ReportCode". The matrix Uid is "3" here as well.
        /// </summary>
        public struct Countries
        {
            public struct Matrix
            {
                public const string Uid = "3";
                public struct Columns
                {
                    public const string Code = "Code";
                    public const string Name = "Name";
                    public const string CodeForReports = "ReportCode";
                    public const string AddressFormat = "AddrFormat";
                    public const string EU = "IsEC";
                    public const string NoOfDigitsForTaxId = "TaxIdDigts";
                    public const string NoOfDigitsForBankCode = "BnkCodDgts";
                    public const string NoOfDigitsForBranch = "BnkBchDgts";
                    public const string NoOfDigitsForAccountNo = "BnkActDgts";
                    public const string NoOfDigitsForControlNo = "BnkCtKDgts";
                    public const string DomesticBankAcctValidation = "ValDomAcct";
                    public const string IbanValidation = "ValIban";
                }
            }
        }
        /// <summary>
        /// Browse, Delete and MatrixAttachments equal the payment forms' "234000010", "234000012"
        /// and "234000009". Its attachments folder is "234000008" here, not the "234000006" used
        /// there.
        /// </summary>
        public struct ProductionOrder
        {
            public struct EditText
            {
                public const string ProductNumber = "6";
                public const string ProductDescription = "8";
                public const string PlannedQuantity = "12";
                public const string UoM = "76";
                public const string Warehouse = "78";
                public const string Number = "18";
                public const string OrderDate = "24";
                public const string DueDate = "26";
                public const string SalesOrder = "32";
                public const string Customer = "68";
                public const string Remarks = "3";
                public const string JournalRemark = "84";
            }
            public struct MatrixComponents
            {
                public const string _UID = "37";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string Number = "4";
                    public const string Description = "3";
                    public const string Type = "1880000002";
                }
            }
            public struct ComboBox
            {
                public const string Status = "10";
            }
            public struct StaticText
            {
                public const string Project = "540000152";
            }
            public struct Button
            {
                public const string Browse = "234000010";
                public const string Delete = "234000012";
            }
            public struct Folder
            {
                public const string Components = "35";
                public const string Attachments = "234000008";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "234000009";
            }
        }
        /// <summary>
        /// The folders Attachments "1470000031" and General "1470000025" are well below the buttons
        /// and the matrix, which run from "1470000133" to "1470000136".
        /// </summary>
        public struct ResourcesMasterData
        {
            public struct Folder
            {
                public const string Attachments = "1470000031";
                public const string General = "1470000025";
            }
            public struct Button
            {
                public const string Browse = "1470000134";
                public const string Delete = "1470000136";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "1470000133";
            }
        }
        /// <summary>
        /// SerialNumber is "54" here, while ServiceCall.EditText.SerialNumber is "85", so the two
        /// forms' serial fields have different values.
        /// </summary>
        public struct SerialNumberDetails
        {
            public struct EditText
            {
                public const string SerialNumber = "54";
            }
        }
        /// <summary>
        /// EditText.ItemCode "5" is what the key-field method returns for "150". This form has no
        /// Browse or Delete button and no attachments matrix; its only button is BarCodeButton.
        /// </summary>
        public struct Items
        {
            public struct Folder
            {
                public const string General = "163";
            }
            public struct EditText
            {
                public const string ItemCode = "5";
                public const string ItemName = "7";
                public const string ItemForeignName = "44";
                public const string BarCode = "107";
                public const string UnitPrice = "34";
                public const string ItemsPerPurchaseUnit = "22";
            }
            /// <summary>
            /// Some static texts sit one above their edit field (ItemNo "6" against ItemCode "5",
            /// Description "8" against ItemName "7"). BarCode is "106" here and "107" as edit text,
            /// and UnitPrice is "52" against "34".
            /// </summary>
            public struct StaticText
            {
                public const string ItemNo = "6";
                public const string Description = "8";
                public const string ForeignName = "45";
                public const string ItemType = "215";
                public const string ItemGroup = "40";
                public const string UoMGroup = "10002055";
                public const string PriceList = "25";
                public const string BarCode = "106";
                public const string UnitPrice = "52";
            }
            public struct ComboBox
            {
                public const string ItemType = "214";
                public const string ItemGroup = "39";
                public const string UoMGroup = "10002056";
                public const string PriceList = "24";
                public const string UnitPriceCurreny = "1470002295";
            }
            public struct Checkbox
            {
                public const string DoNotApplyDiscountGroups = "1470002294";
            }
            public struct Button
            {
                public const string BarCodeButton = "1470002287";
            }
        }
        /// <summary>
        /// The attachment controls span "234000001" to "234000005", while other fields range from
        /// two-digit ids to ten-digit ids such as "1320000198". None of these values is returned by
        /// the key-field method.
        /// </summary>
        public struct ServiceCall
        {
            public struct Folder
            {
                public const string Attachments = "234000005";
                public const string General = "146";
            }
            public struct Button
            {
                public const string Browse = "234000002";
                public const string Delete = "234000004";
            }
            /// <summary>
            /// CallId is "12" here and "11" in StaticText, and Technician is "93" against "94".
            /// Number "540000180" is a separate field from CallId.
            /// </summary>
            public struct EditText
            {
                public const string BpCode = "14";
                public const string BpName = "79";
                public const string Telephone = "107";
                public const string Subject = "6";
                public const string Remarks = "54";
                public const string Number = "540000180";
                public const string CallId = "12";
                public const string City = "1320000198";
                public const string Room = "1320000202";
                public const string Duration = "1320000186";
                public const string Technician = "93";
                public const string SerialNumber = "85";
                public const string CustomerReference = "234000007";
                public const string ManufacturerSerialNumber = "29";
                public const string ItemCode = "33";
                public const string ItemName = "65";
                public const string ItemGroup = "36";

            }
            public struct StaticText
            {
                public const string City = "1320000197";
                public const string Room = "1320000199";
                public const string State = "1320000203";
                public const string Country = "1320000205";
                public const string Technician = "94";
                public const string CallId = "11";
                public const string Priority = "43";
            }
            public struct ComboBox
            {
                public const string CallStatus = "38";
                public const string Priority = "42";
                public const string CallType = "44";
                public const string MeetingLocation = "1320000192";
                public const string AddressId = "1320000194";
                public const string State = "1320000204";
                public const string Country = "1320000206";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "234000001";
            }

            public struct RadioButton
            {
                public const string ServiceCallTypePurchasing = "234000153";
            }
        }
        /// <summary>
        /// Its attachments matrix is the only one in this file with a Columns struct, holding
        /// FileName "78".
        /// </summary>
        public struct ServiceContract
        {
            public struct EditText
            {
                public const string BpCode = "2";
                public const string BpName = "4";
                public const string ContractNumber = "10";
            }
            public struct Folder
            {
                public const string Items = "50";
                public const string Attachments = "47";
                public const string General = "48";
            }
            /// <summary>
            /// Hash is "1" in this matrix, not the "0" most matrices use, so the hash column can't
            /// be assumed across forms.
            /// </summary>
            public struct MatrixItems
            {
                public const string Uid = "94";
                public struct Columns
                {
                    public const string Hash = "1";
                    public const string ItemNumber = "2";
                    public const string ItemName = "4";
                }
            }
            public struct Button
            {

                public const string Browse = "88";
                public const string Delete = "86";
            }
            /// <summary>
            /// The matrix is "85", one below Delete "86", while Browse is "88".
            /// </summary>
            public struct MatrixAttachments
            {
                public const string _UID = "85";
                public struct Columns
                {
                    public const string FileName = "78";
                }
            }
        }
        /// <summary>
        /// The values sit close together: Description "33", Attachments "34", Browse "35", Delete
        /// "37" and matrix "38".
        /// </summary>
        public struct SolutionsKnowledgeBase
        {
            public struct Button
            {
                public const string Browse = "35";
                public const string Delete = "37";
            }
            public struct Folder
            {
                public const string Attachments = "34";
                public const string Description = "33";
            }
            public struct MatrixAttachments
            {
                public const string _UID = "38";
            }
        }
        /// <summary>
        /// The attachment controls take "234000005" to "234000009": folder, matrix, Browse and
        /// Delete.
        /// </summary>
        public struct TimeSheet
        {
            public struct Button
            {
                public const string Browse = "234000007";
                public const string Delete = "234000009";
            }
            public struct Folder
            {
                public const string Attachments = "234000005";
            }

            public struct MatrixAttachments
            {
                public const string _UID = "234000006";
            }
        }
        /// <summary>
        /// The from and to values are the same as VendorLiabilitiesAging's, "10000004" and
        /// "10000006", although the structs are separate.
        /// </summary>
        public struct CustomerReceivablesAging
        {
            public struct EditText
            {
                public const string FromBpCode = "10000004";
                public const string ToBpCode = "10000006";
            }
        }
        public struct VendorLiabilitiesAging
        {
            public struct EditText
            {
                public const string FromBpCode = "10000004";
                public const string ToBpCode = "10000006";
            }
        }
        /// <summary>
        /// BpCode appears both as a check box "22" and as an edit field "3"; the kind struct picks
        /// between them.
        /// </summary>
        public struct LastPricesReport
        {
            public struct CheckBox
            {
                public const string BpCode = "22";
            }
            public struct EditText
            {
                public const string BpCode = "3";
                public const string ItemCode = "4";
            }
        }
        /// <summary>
        /// Find "1470000051" sits among short ids, and the matrix columns Hash "0", ItemNumber "1"
        /// and ItemDescription "2" match the pattern of several other line matrices.
        /// </summary>
        public struct SpecialPricesForBusinessPartners
        {
            public struct EditText
            {
                public const string BpCode = "5";
                public const string Find = "1470000051";
            }
            public struct Matrix
            {
                public const string Uid = "14";
                public struct Columns
                {
                    public const string Hash = "0";
                    public const string ItemNumber = "1";
                    public const string ItemDescription = "2";
                }
            }
        }
        /// <summary>
        /// Its Matrix struct lists two matrix ids as members, Indexes "3" and ExchangeRates "4",
        /// instead of a single Uid. Folder.ExchangeRates "5" reuses that member name with another
        /// value, and the ComboBox year and month are "12" and "13".
        /// </summary>
        public struct ExchangeRatesAndIndexes
        {
            public struct Button
            {
                public const string AutoImport = "16";
                public const string AutoExport = "17";
                public const string SetRateForSelectionCriteria = "18";
                public const string ImportFromInternet = "19";
            }
            public struct ComboBox
            {
                public const string Year = "12";
                public const string Month = "13";
            }
            public struct Folder
            {
                public const string ExchangeRates = "5";
            }
            public struct Matrix
            {
                public const string Indexes = "3";
                public const string ExchangeRates = "4";
            }
        }
    }
}
