/*
 * Loads the company's master settings from the company database tables with one SQL query and
 * exposes them as one object, grouped into nested classes such as address, bank, paths, number
 * formats, date and time formats and hidden functions. GetFromDatabase builds the query, reads the
 * single record by column alias, assembles the nested objects and passes them to the private
 * constructor. The result is cached in a static field. GetCompanyInfo loads it on first use,
 * Refresh reloads it at once, and ClearCache drops it so that the next GetCompanyInfo reloads it.
 * Every caller receives the same cached instance, so the few public setters change what all
 * callers see.
 */
using System;
using SBO.DataAccess;
using System.Text;


namespace SBO.Businesslogic
{
   /// <summary>
   /// Instances are created only by GetFromDatabase through the private constructor, and callers
   /// reach them through GetCompanyInfo.
   /// </summary>
   public  class B1CompanyInfo
   {

        /// <summary>
        /// Holds the company's own postal address. AddressFull and Country come from the main
        /// settings table T0 and the other parts come from T1. All values are fixed once the
        /// constructor has run.
        /// </summary>
        public class CompanyInfoAddress
           {
            /// <summary>
            /// State and building come last in the parameter list, after zipCode, unlike the
            /// property order; GetFromDatabase passes them in exactly this order, and because all
            /// ten are strings a swap would still compile.
            /// </summary>
            public CompanyInfoAddress(string addressFull, string block, string city, string country, string county, string street, string streetNo, string zipCode,string state,string building)
            {
                AddressFull = addressFull;

                this.State = state;

                Block = block;
                City = city;
                Country = country;
                County = county;
                Street = street;
                StreetNo = streetNo;
                ZipCode = zipCode;
                Building = building;
            }

            public string State
            {
                get; private set;
            }

            public string AddressFull
            {
                get; private set;
            }
            public string Block
            {
                get; private set;
            }
            public string City
            {
                get; private set;
            }
            public string Country
            {
                get; private set;
            }
            public string County
            {
                get; private set;
            }
            public string Street
            {
                get; private set;
            }
            public string StreetNo
            {
                get; private set;
            }
            public string ZipCode
            {
                get; private set;
            }
            public string Building
            {
                get; private set;
            }
        }  
   
        /// <summary>
        /// Describes the company's default bank. Code, branch and account come straight from T0,
        /// name and SWIFT come from an ODSC lookup, and IBAN and the address come from a DSC1
        /// lookup keyed on those T0 values.
        /// </summary>
        public class CompanyInfoBank
        {
            /// <summary>
            /// The parameter order (code, name, branch, account, iban, swift) differs from the
            /// assignment order below; callers must follow the parameter order, since swapped
            /// strings compile without error.
            /// </summary>
            public CompanyInfoBank(string code, string name, string branch, string account, string iban, string swift, CompanyInfoBankAddress address)
            {
                Account = account;
                Branch = branch;
                Code = code;
                Iban = iban;
                Name = name;
                Swift = swift;
                Address = address;
            }

            public string Account
            {
                get; private set;
            }

            public string Branch
            {
                get; private set;
            }

            public string Code
            {
                get; private set;
            }

            public string Iban
            {
                get; private set;
            }

            public string Name
            {
                get; private set;
            }

            public string Swift
            {
                get; private set;
            }

            public CompanyInfoBankAddress Address
            {
                get; private set;
            }
        }  
    
        /// <summary>
        /// The street, block, city, county, state and zip code come from the DSC1 row that matches
        /// the default bank's country, code, branch and account. Country comes from T0.BankCountr
        /// and not from DSC1.
        /// </summary>
        public class CompanyInfoBankAddress
        {
            public CompanyInfoBankAddress(string block, string city, string country, string county, string state, string street, string zipCode)
            {
                Block = block;
                City = city;
                Country = country;
                County = county;
                State = state;
                Street = street;
                ZipCode = zipCode;
            }   

            public string Block
            {
                get; private set;
            }   

            public string City
            {
                get; private set;
            }   

            public string Country
            {
                get; private set;
            }   

            public string County
            {
                get; private set;
            }   

            public string State
            {
                get; private set;
            }   

            public string Street
            {
                get; private set;
            }   

            public string ZipCode
            {
                get; private set;
            }
        }  
    
        /// <summary>
        /// Holds folder settings as plain strings. Xml and Excel come from T0 and the other four
        /// come from T2. Each is '' when the column is NULL.
        /// </summary>
        public class CompanyInfoPaths
        {
            public CompanyInfoPaths(string attachments, string bitmap, string excel, string extension, string word, string xml)
            {
                Attachments = attachments;
                Bitmap = bitmap;
                Excel = excel;
                Extension = extension;
                Word = word;
                Xml = xml;
            }

            public string Attachments
            {
                get; private set;
            }

            public string Bitmap
            {
                get; private set;
            }

            public string Excel
            {
                get; private set;
            }

            public string Extension
            {
                get; private set;
            }

            public string Word
            {
                get; private set;
            }

            public string Xml
            {
                get; private set;
            }
        }   
  
        /// <summary>
        /// Holds the three pay-in form settings read as text from T0, with '' for NULL.
        /// </summary>
        public class CompanyInfoPayInForm
        {
            public CompanyInfoPayInForm(string groupNumber, string number, string type)
            {
                GroupNumber = groupNumber;
                Number = number;
                Type = type;
            }
            public string GroupNumber
            {
                get; private set;
            }
            public string Number
            {
                get; private set;
            }
            public string Type
            {
                get; private set;
            }
        }
   
        /// <summary>
        /// Turns the stored date and time format codes into .NET format strings. Its properties
        /// have no setter, so they cannot change after construction.
        /// </summary>
        public class CompanyInfoDateAndTime
        {
            public CompanyInfoDateAndTime(CompanyInfoDateFormat dateFormat, string dateSeparator, CompanyInfoTimeFormat timeFormat)
            {
                DateFormat = dateFormat;
                DateSeparator = dateSeparator;
                TimeFormat = timeFormat;
            }

            public CompanyInfoDateFormat DateFormat { get; }

            public string DateSeparator { get; }

            public CompanyInfoTimeFormat TimeFormat { get; }

            /// <summary>
            /// Builds the pattern by placing DateSeparator between the parts in the order the enum
            /// value names; for example DD_MM_CCYY with separator "." gives "dd.MM.yyyy", and
            /// MM_DD_YY with "/" gives "MM/dd/yy".
            /// </summary>
            public string GetDotNetDateFormatString()
            {
                switch (DateFormat)
                {
                    case CompanyInfoDateFormat.DD_MM_YY:
                        return "dd" + DateSeparator + "MM" + DateSeparator + "yy";
                    case CompanyInfoDateFormat.DD_MM_CCYY:
                        return "dd" + DateSeparator + "MM" + DateSeparator + "yyyy";
                    case CompanyInfoDateFormat.MM_DD_YY:
                        return "MM" + DateSeparator + "dd" + DateSeparator + "yy";
                    case CompanyInfoDateFormat.MM_DD_CCYY:
                        return "MM" + DateSeparator + "dd" + DateSeparator + "yyyy";
                    case CompanyInfoDateFormat.CCYY_MM_DD:
                        return "yyyy" + DateSeparator + "MM" + DateSeparator + "dd";
                    // "MMM" is the .NET specifier for the abbreviated month name in the formatting
                    // culture, so with "-" this yields a result like "05-Mar-2024".
                    case CompanyInfoDateFormat.DD_Month_YYYY:
                        return "dd" + DateSeparator + "MMM" + DateSeparator + "yyyy";
                    // GetFromDatabase casts the stored integer to the enum without a range check,
                    // so any number without a case here falls through to the same year-first
                    // pattern as CCYY_MM_DD.
                    default:
                        return "yyyy" + DateSeparator + "MM" + DateSeparator + "dd";
                }
            }
            /// <summary>
            /// Only Format12H selects "hh:mm", which has no AM/PM designator, so 15:30 renders as
            /// "03:30"; every other TimeFormat value, including unlisted numbers, gives 24-hour
            /// "HH:mm".
            /// </summary>
            public string GetDotNetTimeFormatString()
            {
                if (TimeFormat == CompanyInfoTimeFormat.Format12H)
                {
                    return "hh:mm";
                }
                return "HH:mm";
            }
        }
   
       /// <summary>
       /// Groups integer precision settings with the separator strings and the currency-position
       /// flag. The integers come from T0 columns that the query does not wrap in ISNULL, so how a
       /// NULL turns into an int depends on GetValueAsInteger.
       /// </summary>
       public class CompanyInfoDecimalAndSeparators
        {
            public CompanyInfoDecimalAndSeparators(int amountsAccuracy, int pricesAccuracy, int ratesAccuracy, int quantitiesAccuracy, int percentAccuracy, int unitsAccuracy, int decimalsInQueryAccuracy, string decimalSeperator, string thousandsSeparator, bool displayCurrencyOnTheRight)
            {
                AmountsAccuracy = amountsAccuracy;
                PricesAccuracy = pricesAccuracy;
                RatesAccuracy = ratesAccuracy;
                QuantitiesAccuracy = quantitiesAccuracy;
                PercentAccuracy = percentAccuracy;
                UnitsAccuracy = unitsAccuracy;
                DecimalsInQueryAccuracy = decimalsInQueryAccuracy;
                DecimalSeperator = decimalSeperator;
                ThousandsSeparator = thousandsSeparator;
                DisplayCurrencyOnTheRight = displayCurrencyOnTheRight;
            }

            public int AmountsAccuracy
            {
                get; private set;
            }

            public int PricesAccuracy
            {
                get; private set;
            }

            public int RatesAccuracy
            {
                get; private set;
            }

            public int QuantitiesAccuracy
            {
                get; private set;
            }

            public int PercentAccuracy
            {
                get; private set;
            }

            public int UnitsAccuracy
            {
                get; private set;
            }

            public int DecimalsInQueryAccuracy
            {
                get; private set;
            }

            public string DecimalSeperator
            {
                get; private set;
            }

            public string ThousandsSeparator
            {
                get; private set;
            }
            public bool DisplayCurrencyOnTheRight
            {
                get; private set;
            }
        }    
    
        /// <summary>
        /// The payment term numbers are 0 when the column is NULL, through ISNULL in the query.
        /// Unlike most settings these have public setters, so a change made on the cached instance
        /// is seen by every later caller until the next reload.
        /// </summary>
        public class CompanyInfoBusinessPartnerSettings
        {
            public CompanyInfoBusinessPartnerSettings(int defaultPaymentTermForCustomer, int defaultPaymentTermForVendor)
            {
                DefaultPaymentTermForCustomer = defaultPaymentTermForCustomer;
                DefaultPaymentTermForVendor = defaultPaymentTermForVendor;
            }

            public int DefaultPaymentTermForCustomer
            {
                get; set;
            }

            public int DefaultPaymentTermForVendor
            {
                get; set;
            }
        }
 
        /// <summary>
        /// Holds four default tax group codes, each '' when NULL. The public setters behave as in
        /// the business partner settings: changes live on the shared cached object until Refresh or
        /// ClearCache replaces it.
        /// </summary>
        public class CompanyInfoGlAccountDetermination
        {
            public CompanyInfoGlAccountDetermination(string defaultSalesTaxGroupItems, string defaultSalesTaxGroupService, string defaultPurchaseTaxGroupItems, string defaultPurchaseTaxGroupService)
            {
                DefaultSalesTaxGroupItems = defaultSalesTaxGroupItems;
                DefaultSalesTaxGroupService = defaultSalesTaxGroupService;
                DefaultPurchaseTaxGroupItems = defaultPurchaseTaxGroupItems;
                DefaultPurchaseTaxGroupService = defaultPurchaseTaxGroupService;
            }

            public string DefaultSalesTaxGroupItems
            {
                get; set;
            }

            public string DefaultSalesTaxGroupService
            {
                get; set;
            }

            public string DefaultPurchaseTaxGroupItems
            {
                get; set;
            }

            public string DefaultPurchaseTaxGroupService
            {
                get; set;
            }
        }
     
        /// <summary>
        /// Each flag comes from a separate OHFC row picked by a fixed AbsEntry number in the query,
        /// and GetValueAsBoolean converts the Hidden column.
        /// </summary>
        public class CompanyInfoHiddenFunctions
        {
            public CompanyInfoHiddenFunctions(bool isBudgetHidden, bool isPaymentWizardHidden, bool isDunningWizardHidden, bool isCostAccountingHidden, bool isSerialNumbersAndBatchesHidden, bool isProductionHidden, bool isMrpHidden, bool isUnitOfMeasureHidden)
            {
                IsBudgetHidden = isBudgetHidden;
                IsPaymentWizardHidden = isPaymentWizardHidden;
                IsDunningWizardHidden = isDunningWizardHidden;
                IsCostAccountingHidden = isCostAccountingHidden;
                IsSerialNumbersAndBatchesHidden = isSerialNumbersAndBatchesHidden;
                IsProductionHidden = isProductionHidden;
                IsMrpHidden = isMrpHidden;
                IsUnitOfMeasureHidden = isUnitOfMeasureHidden;
            }

            public bool IsBudgetHidden
            {
                get; private set;
            }

            public bool IsPaymentWizardHidden
            {
                get; private set;
            }

            public bool IsDunningWizardHidden
            {
                get; private set;
            }

            public bool IsCostAccountingHidden
            {
                get; private set;
            }

            public bool IsSerialNumbersAndBatchesHidden
            {
                get; private set;
            }

            public bool IsProductionHidden
            {
                get; private set;
            }

            public bool IsMrpHidden
            {
                get; private set;
            }

            public bool IsUnitOfMeasureHidden
            {
                get; private set;
            }
        }   
    
        /// <summary>
        /// Arguments are positional and mostly adjacent strings, so a swap still compiles.
        /// GetFromDatabase passes the CCMask value as maskCreditCardNumber and the PrjMngmnt value
        /// as projectManagmentEnabled.
        /// </summary>
        private B1CompanyInfo(string name, string phone1, string phone2, string fax, string email, string manager, string localCurrency, string systemCurrency, string federalTaxId,
            string federalTaxId2, string federalTaxId3, string additionalId, string taxOffice, string website, string printHeader, string holidayCode, bool multiLanguageSupport, string logo, int defaultSalesEmployee,
            int defaultLanguage,bool directRate, CompanyInfoPayInForm payInForm, CompanyInfoAddress address, CompanyInfoPaths paths, CompanyInfoBank bank, CompanyInfoDecimalAndSeparators decimalAndSeparators,
            CompanyInfoBusinessPartnerSettings companyInfoBusinessPartnerSettings, CompanyInfoGlAccountDetermination companyInfoGlAccountDetermination, CompanyInfoHiddenFunctions hiddenFunctions,
            CompanyInfoDateAndTime dateAndTime, bool multiBranchEnabled, bool maskCreditCardNumber, bool projectManagmentEnabled)
        {
            Name = name;
            Phone1 = phone1;
            Phone2 = phone2;
            Fax = fax;
            Email = email;
            Manager = manager;
            LocalCurrency = localCurrency;
            SystemCurrency = systemCurrency;
            FederalTaxId = federalTaxId;
            FederalTaxId2 = federalTaxId2;
            FederalTaxId3 = federalTaxId3;
            AdditionalId = additionalId;
            TaxOffice = taxOffice;
            Website = website;
            PrintHeader = printHeader;
            HolidayCode = holidayCode;
            MultiLanguageSupport = multiLanguageSupport;
            Logo = logo;
            DefaultSalesEmployee = defaultSalesEmployee;
            DefaultLanguage = defaultLanguage;
            DirectRate = directRate;
            PayInForm = payInForm;
            Address = address;
            Paths = paths;
            Bank = bank;
            DecimalAndSeparators = decimalAndSeparators;
            DateAndTime = dateAndTime;
            BusinessPartnerSettings = companyInfoBusinessPartnerSettings;
            GlAccountDetermination = companyInfoGlAccountDetermination;
            HiddenFunctions = hiddenFunctions;
            MultiBranchEnabled = multiBranchEnabled;
            MaskCreditCardNumber = maskCreditCardNumber;
            ProjectManagmentEnabled = projectManagmentEnabled;
        }

        public string Name
        {
            get; private set;
        }

        public string Phone1
        {
            get; private set;
        }

        public string Phone2
        {
            get; private set;
        }

        public string Fax
        {
            get; private set;
        }

        public string Email
        {
            get; private set;
        }

        public string Manager
        {
            get; private set;
        }

        public string LocalCurrency
        {
            get; private set;
        }

        public string SystemCurrency
        {
            get; private set;
        }

        public string FederalTaxId
        {
            get; private set;
        }

        public string FederalTaxId2
        {
            get; private set;
        }

        public string FederalTaxId3
        {
            get; private set;
        }

        public string AdditionalId
        {
            get; private set;
        }

        public string TaxOffice
        {
            get; private set;
        }

        public string Website
        {
            get; private set;
        }

        public string PrintHeader
        {
            get; private set;
        }

        public string HolidayCode
        {
            get; private set;
        }

        public bool MultiLanguageSupport
        {
            get; private set;
        }

        public string Logo
        {
            get; private set;
        }

        /// <summary>
        /// These three setters, like those of MultiBranchEnabled and MaskCreditCardNumber, write to
        /// the shared cached instance; Refresh or ClearCache discards such changes because they
        /// build or fetch a new object.
        /// </summary>
        public int DefaultSalesEmployee { get; set; }

        public int DefaultLanguage { get; set; }

        public bool DirectRate { get; set; }

        public CompanyInfoPayInForm PayInForm
        {
            get; private set;
        }

        public CompanyInfoAddress Address
        {
            get; private set;
        }

        public CompanyInfoPaths Paths
        {
            get; private set;
        }

        public CompanyInfoBank Bank
        {
            get; private set;
        }

        public CompanyInfoDecimalAndSeparators DecimalAndSeparators
        {
            get; private set;
        }

        #region Business Partner - general

        public CompanyInfoBusinessPartnerSettings BusinessPartnerSettings
        {
            get; private set;
        }
        #endregion

        public CompanyInfoGlAccountDetermination GlAccountDetermination
        {
            get; private set;
        }

        #region Hidden Functions

        public CompanyInfoHiddenFunctions HiddenFunctions
        {
            get; private set;
        }

        #endregion
 

        public CompanyInfoDateAndTime DateAndTime
        {
            get; private set;
        }

        public bool MultiBranchEnabled { get; set; }

        public bool MaskCreditCardNumber { get; set; }

        /// <summary>
        /// This property has no setter, so only the constructor can assign it.
        /// </summary>
        public bool ProjectManagmentEnabled { get; }
                       
        /// <summary>
        /// Loads lazily. The first call, and the first call after ClearCache, runs the query, and
        /// later calls return the same object without touching the database.
        /// </summary>
        public static B1CompanyInfo GetCompanyInfo()
        {
            if (_cachedCompanyInfo == null)
            {
                _cachedCompanyInfo = GetFromDatabase();
            }
            return _cachedCompanyInfo;
        }
        
        /// <summary>
        /// Replaces the cache with a freshly loaded object. References obtained earlier keep the
        /// old values because they point to the previous instance. If GetFromDatabase throws, the
        /// assignment does not happen and the old cache stays.
        /// </summary>
        public static void Refresh()
        {
            _cachedCompanyInfo = GetFromDatabase();
        }
        
        /// <summary>
        /// Each column alias in the SQL must match the string passed to the matching GetValueAs
        /// call below. A mismatch is not caught at compile time, so renaming an alias means
        /// changing both places.
        /// </summary>
        private static B1CompanyInfo GetFromDatabase()
        {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("SELECT  ");
                    // Text columns are wrapped in ISNULL so that NULL arrives as '', and the
                    // payment terms arrive as 0. Columns without ISNULL, such as PrjMngmnt,
                    // DfltSlp, the accuracy and separator columns, Language, DateFormat, DateSep,
                    // TimeFormat and DirectRate, pass NULL through to the reader methods.
                    sb.Append("ISNULL(T0.CompnyName,'') AS Name, ");
                    sb.Append("ISNULL(T0.CompnyAddr,'') AS AddressFull, ");
                    sb.Append("ISNULL(T1.Street,'') AS AddressStreet, ");
                    sb.Append("ISNULL(T1.StreetNo,'') AS AddressStreetNo, ");
                    sb.Append("ISNULL(T1.Block,'') AS AddressBlock, ");
                    sb.Append("ISNULL(T1.City,'') AS AddressCity, ");
                    sb.Append("ISNULL(T1.ZipCode,'') AS AddressZipCode, ");
                    sb.Append("ISNULL(T1.County,'') AS AddressCounty, ");
                    sb.Append("ISNULL(T1.State,'') AS AddressState, ");
                    sb.Append("ISNULL(T1.Building,'') AS AddressBuilding, ");
                    sb.Append("ISNULL(T0.Country,'') AS AddressCountry, ");
                    sb.Append("ISNULL(T0.Phone1,'') AS Phone1, ");
                    sb.Append("ISNULL(T0.Phone2,'') AS Phone2, ");
                    sb.Append("ISNULL(T0.Fax,'') AS Fax, ");
                    sb.Append("ISNULL(T0.E_Mail,'') AS Email, ");
                    sb.Append("ISNULL(T0.Manager,'') AS Manager, ");
                    sb.Append("ISNULL(T0.MainCurncy,'') AS LocalCurrency, ");
                    sb.Append("ISNULL(T0.SysCurrncy,'') AS SystemCurrency, ");
                    sb.Append("ISNULL(T0.TaxIdNum,'') AS FederalTaxId, ");
                    sb.Append("ISNULL(T0.TaxIdNum2,'') AS FederalTaxId2, ");
                    sb.Append("ISNULL(T0.TaxIdNum3,'') AS FederalTaxId3, ");
                    sb.Append("ISNULL(T0.FreeZoneNo,'') AS AdditionalId, ");
                    sb.Append("ISNULL(T0.RevOffice,'') AS TaxOffice, ");
                    // CCMask is read as text with '' for NULL, but later converted with
                    // GetValueAsBoolean and stored as MaskCreditCardNumber.
                    sb.Append("ISNULL(T0.CCMask,'') AS CCMask, ");
                    sb.Append("ISNULL(T0.CaredType,'') AS PayInFormType, ");
                    sb.Append("ISNULL(T0.PBSNumber,'') AS PayInFormNumber, ");
                    sb.Append("ISNULL(T0.PBSGroupNo,'') AS PayInFormGroupNumber, ");
                    sb.Append("ISNULL(T1.IntrntAdrs,'') AS Website, ");
                    sb.Append("ISNULL(T0.PrintHeadr,'') AS PrintHeader, ");
                    sb.Append("ISNULL(T0.XmlPath,'') AS PathXml, ");
                    sb.Append("ISNULL(T0.ExcelPath,'') AS PathExcel, ");
                    sb.Append("ISNULL(T2.WordPath,'') AS PathWord, ");
                    sb.Append("ISNULL(T2.BitmapPath,'') AS PathBitmap, ");
                    sb.Append("ISNULL(T2.AttachPath,'') AS PathAttach, ");
                    sb.Append("ISNULL(T2.ExtPath,'') AS PathExtension, ");
                    sb.Append("ISNULL(T0.BankCountr,'') AS BankCountry, ");
                    sb.Append("ISNULL(T0.DflBnkCode,'') AS BankCode, ");
                    sb.Append("ISNULL(T0.DfCustTerm,0) AS DefaultPaymentTermForCustomer, ");
                    sb.Append("ISNULL(T0.DfVendTerm,0) AS DefaultPaymentTermForVendor, ");
                    sb.Append("ISNULL(T0.DfSVatItem,'') AS DefaultSalesTaxGroupItems, ");
                    sb.Append("ISNULL(T0.DfSVatServ,'') AS DefaultSalesTaxGroupService, ");
                    sb.Append("ISNULL(T0.DfPVatItem,'') AS DefaultPurchaseTaxGroupItems, ");
                    sb.Append("ISNULL(T0.DfPVatServ,'') AS DefaultPurchaseTaxGroupService, ");   
                    // Unlike the other text columns this one defaults to 'N' instead of '' when
                    // NULL.
                    sb.Append("ISNULL(T0.MltpBrnchs,'N') AS MultiBranchEnabled, "); 
                    // These scalar subqueries are correlated on the default bank's country and
                    // code. If no row matches, the subquery yields NULL, because the inner ISNULL
                    // only applies to a row that exists. A scalar subquery must return at most one
                    // row.
                    sb.Append("(SELECT ISNULL(TS0.BankName,'') FROM ODSC TS0 WHERE TS0.CountryCod = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode) AS BankName, ");
                    sb.Append("(SELECT ISNULL(TS0.SwiftNum,'') FROM ODSC TS0 WHERE TS0.CountryCod = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode) AS BankSwift, ");
                    // The DSC1 lookups are also keyed on the default branch and account. All seven
                    // repeat the same WHERE clause, so they read columns of the same DSC1 row.
                    sb.Append("(SELECT ISNULL(TS0.IBAN,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankIban, ");
                    sb.Append("(SELECT ISNULL(TS0.Street,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankStreet, ");
                    sb.Append("(SELECT ISNULL(TS0.Block,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankBlock, ");
                    sb.Append("(SELECT ISNULL(TS0.City,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankCity, ");
                    sb.Append("(SELECT ISNULL(TS0.County,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankCounty, ");
                    sb.Append("(SELECT ISNULL(TS0.State,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankState, ");
                    sb.Append("(SELECT ISNULL(TS0.ZipCode,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankZipCode, ");
                    // Each of the eight subqueries reads Hidden from the OHFC row with the given
                    // AbsEntry, and the column alias names the flag it fills. A missing row yields
                    // NULL for that flag.
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 1) AS BudgetHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 2) AS PaymentWizardHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 3) AS DunningWizardHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 4) AS CostAccountingHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 5) AS SerialAndBatchHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 6) AS ProductionHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 7) AS MrpHidden, ");
                    sb.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 8) AS UnitOfMeasureHidden, ");
                    sb.Append("T0.PrjMngmnt AS ProjectManagementEnabled, ");
                    sb.Append("ISNULL(T0.DflBnkAcct,'') AS BankAccount, ");
                    sb.Append("ISNULL(T0.DflBranch,'') AS BankBranch, ");
                    sb.Append("ISNULL(T0.HldCode,'') AS HolidayCode, ");
                    // Defaults to '' when NULL; GetFromDatabase later treats only the exact text
                    // "Y" as enabled.
                    sb.Append("ISNULL(T0.MultiLang,'') AS MultiLanguageSupport, ");
                    sb.Append("T0.DfltSlp AS DefaultSalesEmployee, ");
                    sb.Append("T0.SumDec AS AmountsAccuracy, ");
                    sb.Append("T0.PriceDec AS PricesAccuracy, ");
                    sb.Append("T0.RateDec AS RatesAccuracy, ");
                    sb.Append("T0.QtyDec AS QuantitiesAccuracy, ");
                    sb.Append("T0.PercentDec AS PercentAccuracy, ");
                    sb.Append("T0.MeasureDec AS UnitsAccuracy, ");
                    sb.Append("T0.QueryDec AS DecimalInQueryAccuracy, ");
                    sb.Append("T0.DecSep AS DecimalSeparator, ");
                    sb.Append("T0.ThousSep AS ThousandsSeparator, ");
                    sb.Append("T0.CurOnRight AS CurOnRight, ");
                    sb.Append("T3.Language AS DefaultLanguage, ");
                    sb.Append("T0.DateFormat, ");
                    sb.Append("T0.DateSep, ");
                    sb.Append("T0.TimeFormat, ");
                    sb.Append("T0.DirectRate, ");
                    sb.Append("ISNULL(T2.LogoFile,'') AS Logo ");
                   
        // JOIN ... ON 1=1 pairs every row of each table with every row of the others. With one row
        // per table the result has one row. With more rows, the result size is the product of the
        // row counts, and only the record returned by GetRecord is read.
        sb.Append("FROM OADM T0 JOIN ADM1 T1 ON 1=1 JOIN OADP T2 ON 1=1 JOIN CINF T3 ON 1=1 ");
        // The using block disposes the record after every value has been read and the return value
        // has been built, since the return statement sits inside the block.
        using (IDataLayerRecord xx = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(sb.ToString(), QueryParsingOptions.None))
        {
            string name = xx.GetValueAsString("Name");
            string phone1 = xx.GetValueAsString("Phone1");
            string phone2 = xx.GetValueAsString("Phone2");
            string fax = xx.GetValueAsString("Fax");
            string email = xx.GetValueAsString("Email");
            string manager = xx.GetValueAsString("Manager");
            string localCurrency = xx.GetValueAsString("LocalCurrency");
            string systemCurrency = xx.GetValueAsString("SystemCurrency");
            string federalTaxId = xx.GetValueAsString("FederalTaxId");
            string federalTaxId2 = xx.GetValueAsString("FederalTaxId2");
            string federalTaxId3 = xx.GetValueAsString("FederalTaxId3");
            string additionalId = xx.GetValueAsString("AdditionalId");
            string taxOffice = xx.GetValueAsString("TaxOffice");
            // Passed to the constructor as maskCreditCardNumber, next to the last argument.
            bool ccMask = xx.GetValueAsBoolean("CCMask");
            string website = xx.GetValueAsString("Website");
            string printHeader = xx.GetValueAsString("PrintHeader");
            string holidayCode = xx.GetValueAsString("HolidayCode");
            // Only an exact "Y" gives true, so "y", "" or any other text gives false.
            bool multiLanguageSupport = (xx.GetValueAsString("MultiLanguageSupport") == "Y");
            int defaultSalesEmployee = xx.GetValueAsInteger("DefaultSalesEmployee");
            int defaultLanguage = xx.GetValueAsInteger("DefaultLanguage");
            string logo = xx.GetValueAsString("Logo");

            string groupNumber = xx.GetValueAsString("PayInFormGroupNumber");
            string number = xx.GetValueAsString("PayInFormNumber");
            string type = xx.GetValueAsString("PayInFormType");       
            CompanyInfoPayInForm payInForm = new CompanyInfoPayInForm(groupNumber, number, type);

            string addressFull = xx.GetValueAsString("AddressFull");               
            string block = xx.GetValueAsString("AddressBlock");               
            string city = xx.GetValueAsString("AddressCity");               
            string country = xx.GetValueAsString("AddressCountry");               
            string county = xx.GetValueAsString("AddressCounty");               
            string street = xx.GetValueAsString("AddressStreet");               
            string streetNo = xx.GetValueAsString("AddressStreetNo");               
            string zipCode = xx.GetValueAsString("AddressZipCode");             
            string  state = xx.GetValueAsString("AddressState");               
            string  building = xx.GetValueAsString("AddressBuilding");             
            CompanyInfoAddress address = new CompanyInfoAddress(addressFull,block,city,country,county,street,streetNo,zipCode,state,building);

            string attachments = xx.GetValueAsString("PathAttach");
            string bitmap = xx.GetValueAsString("PathBitmap");
            string excel = xx.GetValueAsString("PathExcel");
            string extension = xx.GetValueAsString("PathExtension");
            string word = xx.GetValueAsString("PathWord");
            string xml = xx.GetValueAsString("PathXml");   
            CompanyInfoPaths paths = new CompanyInfoPaths(attachments,bitmap,excel,extension,word,xml);
           
            string bankAccount = xx.GetValueAsString("BankAccount");            
            string bankBranch = xx.GetValueAsString("BankBranch");            
            string bankCode = xx.GetValueAsString("BankCode");            
            // The bank name, SWIFT, IBAN and address values come from the subqueries and may be
            // NULL in the record when no ODSC or DSC1 row matches.
            string bankIban = xx.GetValueAsString("BankIban");            
            string bankName = xx.GetValueAsString("BankName");            
            string bankSwift = xx.GetValueAsString("BankSwift");            
            string bankBlock = xx.GetValueAsString("BankBlock");            
            string bankCity = xx.GetValueAsString("BankCity");            
            string bankCountry = xx.GetValueAsString("BankCountry");            
            string bankCounty = xx.GetValueAsString("BankCounty");            
            string bankState = xx.GetValueAsString("BankState");            
            string bankStreet = xx.GetValueAsString("BankStreet");            
            string bankZipCode = xx.GetValueAsString("BankZipCode");            
            
            int amountsAccuracy = xx.GetValueAsInteger("AmountsAccuracy");
            int pricesAccuracy = xx.GetValueAsInteger("PricesAccuracy");
            int ratesAccuracy = xx.GetValueAsInteger("RatesAccuracy");
            int quantitiesAccuracy = xx.GetValueAsInteger("QuantitiesAccuracy");
            int percentAccuracy = xx.GetValueAsInteger("PercentAccuracy");
            int unitsAccuracy = xx.GetValueAsInteger("UnitsAccuracy");
            // The SQL alias is DecimalInQueryAccuracy, without the plural "s" of the property
            // name, and this string must keep matching it.
            int decimalsInQueryAccuracy = xx.GetValueAsInteger("DecimalInQueryAccuracy");
            string decimalSeperator = xx.GetValueAsString("DecimalSeparator");
            string thousandsSeparator = xx.GetValueAsString("ThousandsSeparator");
            bool currencyOnTheRight = xx.GetValueAsBoolean("CurOnRight");

            CompanyInfoDecimalAndSeparators decimalandSeparators = new CompanyInfoDecimalAndSeparators(amountsAccuracy, pricesAccuracy, ratesAccuracy, quantitiesAccuracy, percentAccuracy,
                unitsAccuracy, decimalsInQueryAccuracy, decimalSeperator, thousandsSeparator, currencyOnTheRight);

            int defaultPaymentTermForCustomer = xx.GetValueAsInteger("DefaultPaymentTermForCustomer");
            int defaultPaymentTermForVendor = xx.GetValueAsInteger("DefaultPaymentTermForVendor");
            string defaultSalesTaxGroupItems = xx.GetValueAsString("DefaultSalesTaxGroupItems");
            string defaultSalesTaxGroupService = xx.GetValueAsString("DefaultSalesTaxGroupService");
            string defaultPurchaseTaxGroupItems = xx.GetValueAsString("DefaultPurchaseTaxGroupItems");
            string defaultPurchaseTaxGroupService = xx.GetValueAsString("DefaultPurchaseTaxGroupService");

            // This test is the reverse of the MultiLanguageSupport test: only an exact "N" gives
            // false, so "Y", "" or any other text gives true.
            bool directRate = (xx.GetValueAsString("DirectRate") != "N");

            bool isBudgetHidden = xx.GetValueAsBoolean("BudgetHidden");
            bool isPaymentWizardHidden = xx.GetValueAsBoolean("PaymentWizardHidden");
            bool isDunningWizardHidden = xx.GetValueAsBoolean("DunningWizardHidden");
            bool isCostAccountingHidden = xx.GetValueAsBoolean("CostAccountingHidden");
            bool isSerialNumbersAndBatchesHidden = xx.GetValueAsBoolean("SerialAndBatchHidden");
            bool isProductionHidden = xx.GetValueAsBoolean("ProductionHidden");
            bool isMrpHidden = xx.GetValueAsBoolean("MrpHidden");
            bool isUnitOfMeasureHidden = xx.GetValueAsBoolean("UnitOfMeasureHidden");

            // The query turns NULL into 'N' here, and GetValueAsBoolean then converts that text.
            bool multiBranchEnabled = xx.GetValueAsBoolean("MultiBranchEnabled");

            bool projectManagementEnabled = xx.GetValueAsBoolean("ProjectManagementEnabled");


            // The format is kept as an int and cast to CompanyInfoDateFormat when dateAndTime is
            // built, without a range check; unknown values reach the default case of
            // GetDotNetDateFormatString.
            int dateFormat = xx.GetValueAsInteger("DateFormat");
            string dateSeperator = xx.GetValueAsString("DateSep");
            // The integer is cast straight to the enum. Any value other than Format12H produces
            // 24-hour output in GetDotNetTimeFormatString.
            CompanyInfoTimeFormat timeFormat = (CompanyInfoTimeFormat) xx.GetValueAsInteger("TimeFormat");

            // Forces a full garbage collection while the record is still open; it changes none of
            // the values already read.
            GC.Collect();
            
			// bankCountry here is the T0.BankCountr value and not a DSC1 column, so the bank
			// address country follows the default bank setting even when no DSC1 row matches.
			CompanyInfoBankAddress bankAddress = new CompanyInfoBankAddress(bankBlock, bankCity, bankCountry, bankCounty,        bankState, bankStreet, bankZipCode);
            CompanyInfoBank bank = new CompanyInfoBank(bankCode, bankName, bankBranch, bankAccount, bankIban, bankSwift, bankAddress);
            CompanyInfoBusinessPartnerSettings businessPartnerSettings = new CompanyInfoBusinessPartnerSettings (defaultPaymentTermForCustomer, defaultPaymentTermForVendor); 
            CompanyInfoGlAccountDetermination glAccountDetermination = new CompanyInfoGlAccountDetermination(defaultSalesTaxGroupItems, defaultSalesTaxGroupService, defaultPurchaseTaxGroupItems,defaultPurchaseTaxGroupService);
            CompanyInfoHiddenFunctions hiddenFunctions = new CompanyInfoHiddenFunctions(isBudgetHidden, isPaymentWizardHidden, isDunningWizardHidden, isCostAccountingHidden, isSerialNumbersAndBatchesHidden, 
                isProductionHidden, isMrpHidden, isUnitOfMeasureHidden);
            CompanyInfoDateAndTime dateAndTime = new CompanyInfoDateAndTime((CompanyInfoDateFormat)dateFormat, dateSeperator, timeFormat);

            // The argument order must match the private constructor parameter by parameter: ccMask
            // lands on maskCreditCardNumber and projectManagementEnabled comes last.
            return new B1CompanyInfo(name, phone1, phone2, fax, email, manager, localCurrency, systemCurrency, federalTaxId, federalTaxId2, federalTaxId3, additionalId, taxOffice, website, printHeader,
                holidayCode, multiLanguageSupport, logo, defaultSalesEmployee, defaultLanguage,directRate, payInForm, address, paths, bank, decimalandSeparators,
                businessPartnerSettings, glAccountDetermination, hiddenFunctions, dateAndTime, multiBranchEnabled,ccMask,projectManagementEnabled);
        }
        }

        /// <summary>
        /// Shared by every caller in the process; null means nothing is loaded, and the next
        /// GetCompanyInfo will query the database.
        /// </summary>
        static B1CompanyInfo _cachedCompanyInfo = null;

        /// <summary>
        /// Unlike Refresh, this runs no query. The reload is deferred to the next GetCompanyInfo
        /// call, so no database work happens if nothing asks for the settings again.
        /// </summary>
        public static void ClearCache()
        {
            _cachedCompanyInfo = null;
        }
    }
}
