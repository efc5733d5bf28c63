/*
 * Holds column-name strings, grouped in nested structs per table or object, and two lookups that
 * take a table code and return the name of a key column in that table. Both lookups read only the
 * constants here, keep no state and return null for any table code they do not list, including
 * null. They agree for most tables, but for the listed document tables and for production orders
 * GetPrimaryKeyFromTable returns "DocEntry" while GetHumanKeyFieldFromTable returns "DocNum".
 * Their case lists also differ, so a table can get an answer from the first lookup and null from
 * the second.
 */
namespace SBO.ID
{
    /// <summary>
    /// Acts only as a container: it has no instance fields, so the nested structs and the two
    /// static methods are used without an instance; all members are const, so their values are
    /// compiled into callers.
    /// </summary>
    public struct TableFields
    {
        /// <summary>
        ///     Returns the primary key of the closest Udo table, This static will assample that the object is a standard object.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string GetPrimaryKeyFromTable(string table)
        {
            // Matches the table code exactly and case-sensitively, so "oinv" returns null. The
            // twenty document tables listed first share one answer, Documents.DocEntry; every
            // other case maps a single table. Example: "ORDR" gives "DocEntry", "OCRD" gives
            // "CardCode".
            switch (table)
            {
                // Documents
                case "OINV":
                case "ORIN":
                case "ODLN":
                case "ORRR":
                case "ORDN":
                case "ORDR":
                case "OQUT":
                case "ODPI":
                case "OPCH":
                case "ODPO":
                case "ORPC":
                case "OPDN":
                case "OPRR":
                case "ORPD":
                case "OPQT":
                case "OPOR":
                case "OPRQ":
                case "OIGN":
                case "OIGE":
                case "OWTR":
                    return TableFields.Documents.DocEntry;

                // Inventory Transfer Request
                case "OWTQ":
                    // Goes through InventoryTransaction.InventoryTransferRequest rather than
                    // Documents, but that constant also holds "DocEntry", so the result equals the
                    // document tables' result.
                    return TableFields.InventoryTransaction.InventoryTransferRequest.DocEntry;

                // Incoming Payment
                case "ORCT":
                    return TableFields.IncomingPayment.DocEntry;

                // Outgoing Payment
                case "OVPM":
                    return TableFields.OutgoingPayment.DocEntry;

                // Business Partner
                case "OCRD":
                    // For business partners both lookups return the same column, "CardCode"; the
                    // same holds for activities, journal entries, accounts, employees, items, pick
                    // lists, BOMs and the service tables.
                    return TableFields.BusinessPartner.CardCode;

                // Activity
                case "OCLG":
                    return TableFields.Activity.ActivityId;

                // Journal Entry
                case "OJDT":
                    return TableFields.JournalEntry.TransId;

                // Chart of Account
                case "OACT":
                    return TableFields.GlAccounts.AccountCode;

                // Employee
                case "OHEM":
                    return TableFields.Employee.EmployeeId;

                // Item
                case "OITM":
                    return TableFields.Items.ItemCode;

                // Pick List
                case "OPKL":
                    return TableFields.PickList.PickListId;

                // BOM
                case "OITT":
                    return TableFields.BillOfMaterials.Code;

                // Production Order
                case "OWOR":
                    // Production orders get "DocEntry" here but "DocNum" from
                    // GetHumanKeyFieldFromTable.
                    return TableFields.ProductionOrder.DocEntry;

                // Sales Opportunity
                case "OOPR":
                    return TableFields.SalesOpportunities.OpportunityId;

                // Customer Equipment Card
                case "OINS":
                    return TableFields.CustomerEquipmentCard.EquipmentCardId;

                // Service Call
                case "OSCL":
                    return TableFields.ServiceCall.CallId;

                // Service Contract
                case "OCTR":
                    return TableFields.ServiceContract.ContractId;

                // Solution Knowledge Base
                case "OSLT":
                    return TableFields.SolutionKnowledgeBase.Number;

                // Bin Location Field
                case "OBTN":
                    // Returned as a literal rather than a constant; it equals PickList.PickListId,
                    // so "OBTN" and "OPKL" both yield "AbsEntry".
                    return "AbsEntry";
                
                // Resource
                case "ORSC":
                    // A literal with no matching constant struct in this file;
                    // GetHumanKeyFieldFromTable has no "ORSC" case and returns null for it.
                    return "ResCode";

                // Item Group
                case "OITB":
                    // Also handled only here; GetHumanKeyFieldFromTable returns null for "OITB",
                    // as for "OBTN" and "ORSC".
                    return TableFields.ItemGroups.ItemGroupCode;
            }

            // Reached by any unlisted table code and by null; the method never throws for bad
            // input.
            return null;
        }

        /// <summary>
        ///     Returns the document number column from the closest Udo table, This static will sample that the object is a
        ///     standard object.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string GetHumanKeyFieldFromTable(string table)
        {
            // The same exact, case-sensitive switch over table codes, but with fewer cases than
            // GetPrimaryKeyFromTable. Example: "ORDR" gives Documents.DocNum, "DocNum"; "OITB"
            // gives null here while the other lookup gives "ItmsGrpCod".
            switch (table)
            {
                // Documents
                case "OINV":
                case "ORIN":
                case "ODLN":
                case "ORRR":
                case "ORDN":
                case "ORDR":
                case "OQUT":
                case "ODPI":
                case "OPCH":
                case "ODPO":
                case "ORPC":
                case "OPDN":
                case "OPRR":
                case "OPRQ":
                case "ORPD":
                case "OPQT":
                case "OPOR":
                case "OIGN":
                case "OIGE":
                case "OWTR":
                    return TableFields.Documents.DocNum;

                // Inventory Transfer Request
                case "OWTQ":
                    // Resolves to "DocNum", the same string as Documents.DocNum.
                    return TableFields.InventoryTransaction.InventoryTransferRequest.DocNum;

                // Incoming Payment
                case "ORCT":
                    return TableFields.IncomingPayment.DocNum;

                // Outgoing Payment
                case "OVPM":
                    return TableFields.OutgoingPayment.DocNum;

                // Business Partner
                case "OCRD":
                    return TableFields.BusinessPartner.CardCode;

                // Activity
                case "OCLG":
                    return TableFields.Activity.ActivityId;

                // Journal Entry
                case "OJDT":
                    return TableFields.JournalEntry.TransId;

                // Chart Account
                case "OACT":
                    return TableFields.GlAccounts.AccountCode;

                // Employee
                case "OHEM":
                    return TableFields.Employee.EmployeeId;

                // Item
                case "OITM":
                    return TableFields.Items.ItemCode;

                // Pick List
                case "OPKL":
                    return TableFields.PickList.PickListId;

                // BOM
                case "OITT":
                    return TableFields.BillOfMaterials.Code;

                // Production Order
                case "OWOR":
                    // The only non-document table whose human key differs from its primary key:
                    // "DocNum" here, "DocEntry" there.
                    return TableFields.ProductionOrder.DocNum;

                // Sales Opportunity
                case "OOPR":
                    return TableFields.SalesOpportunities.OpportunityId;

                // Customer Equipment Card
                case "OINS":
                    return TableFields.CustomerEquipmentCard.EquipmentCardId;

                // Service Call
                case "OSCL":
                    return TableFields.ServiceCall.CallId;

                // Service Contract
                case "OCTR":
                    return TableFields.ServiceContract.ContractId;

                // Solution Knowledge Base
                case "OSLT":
                    return TableFields.SolutionKnowledgeBase.Number;
            }

            // Reached by unlisted table codes, by null, and by the three codes only the
            // primary-key lookup handles.
            return null;
        }

        /// <summary>
        /// ActivityId ("ClgCode") is what both lookups return for "OCLG".
        /// </summary>
        public struct Activity
        {
            public const string ActivityId = "ClgCode";
            public const string PreviousActivityId = "prevActvty";
        }
        
        /// <summary>
        /// Column names for a settings header: the decimal-place columns, the decimal separator and
        /// five numbered distribution-rule block columns, DRBlock1 to DRBlock5.
        /// </summary>
        public struct Administration
        {
            public struct Header
            {
                public const string AmountDecimals = "SumDec";
                public const string PriceDecimals = "PriceDec";
                public const string RateDecimals = "RateDec";
                public const string QuantitieDecimals = "QtyDec";
                public const string PercentDecimals = "PercentDec";
                public const string UnitDecimals = "MeasureDec";
                public const string DecimalsInQuery = "QueryDec";
                public const string DecimalSeparator = "DecSep";
                public const string UseMultidimensions = "UseMltDims";
                public const string DisplayDistributionRules = "MdStyle";
                public const string ProjectBlock = "PrjBlock";
                public const string DistributionRuleBlock1 = "DRBlock1";
                public const string DistributionRuleBlock2 = "DRBlock2";
                public const string DistributionRuleBlock3 = "DRBlock3";
                public const string DistributionRuleBlock4 = "DRBlock4";
                public const string DistributionRuleBlock5 = "DRBlock5";
            }
        }

        /// <summary>
        /// Code is what both lookups return for "OITT".
        /// </summary>
        public struct BillOfMaterials
        {
            public const string Code = "Code";
            public const string Quantity = "Qauntity";
        }

        /// <summary>
        /// CardCode is both lookups' answer for "OCRD". The BillTo names hold the plain address
        /// columns Address, Block, ZipCode, City and Country.
        /// </summary>
        public struct BusinessPartner
        {
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string CardType = "CardType";
            public const string Phone1 = "Phone1";
            public const string Phone2 = "Phone2";
            public const string Cellular = "Cellular";
            public const string ECVatGroup = "ECVatGroup";
            public const string Fax = "Fax";
            public const string LanguageCode = "LangCode";
            public const string Currency = "Currency";
            public const string PaymentTermsCode = "GroupNum";
            public const string SalesPersonCode = "SlpCode";
            public const string BillToStreet = "Address";
            public const string BillToBlock = "Block";
            public const string BillToZipCode = "ZipCode";
            public const string BillToCity = "City";
            public const string BillToCountry = "Country";
            public const string FederalTaxId = "LicTradNum";
            public const string Email = "E_Mail";
        }

        public struct BusinessPartnerGroups
        {
            public const string GroupCode = "GroupCode";
            public const string GroupName = "GroupName";
        }

        /// <summary>
        /// Holds the same two strings as BusinessPartnerGroups, "GroupCode" and "GroupName", so
        /// either struct yields those columns.
        /// </summary>
        public struct BusinessPartnerProperties
        {
            public const string Code = "GroupCode";
            public const string Name = "GroupName";
        }

        public struct Countries
        {
            public const string Code = "Code";
            public const string Name = "Name";
        }

        public struct Currencies
        {
            public const string CurrencyCode = "CurrCode";
        }

        /// <summary>
        /// EquipmentCardId ("insID") is both lookups' answer for "OINS"; several names here start
        /// in lower case and are returned exactly as written.
        /// </summary>
        public struct CustomerEquipmentCard
        {
            public const string EquipmentCardId = "insID";
            public const string MrfSerialNo = "manufSN";
            public const string SerialNumber = "internalSN";
            public const string ItemNo = "itemCode";
            public const string ItemDescription = "itemName";
            public const string CustomerCode = "customer";
            public const string CustomerName = "custmrName";
            public const string Street = "street";
            public const string ZipCode = "zip";
            public const string City = "city";
        }

        public struct Dimensions
        {
            public const string DimensionCode = "DimCode";
            public const string DimensionName = "DimName";
            public const string DimensionActive = "DimActive";
            public const string DimensionDescription = "DimDesc";
        }

        /// <summary>
        /// DimensionCode here holds "DimCode", the same string as Dimensions.DimensionCode and
        /// ProfitCenter.DimensionCode.
        /// </summary>
        public struct DistributionRules
        {
            public struct Header
            {
                public const string DistributionRuleCode = "OcrCode";
                public const string DistributionRuleName = "OcrName";
                public const string DimensionCode = "DimCode";
                public const string Active = "Active";
            }
        }

        /// <summary>
        /// PriceBeforeDiscount and PriceAfterDiscount hold "PriceBefDi" and "Price";
        /// DistributionRule holds "OcrCode", the same string as
        /// DistributionRules.Header.DistributionRuleCode, and AccountCode matches
        /// GlAccounts.AccountCode.
        /// </summary>
        public struct DocumentLines
        {
            public const string DocEntry = "DocEntry";
            public const string LineNum = "LineNum";
            public const string ShipDate = "ShipDate";
            public const string LineStatus = "LineStatus";
            public const string Quantity = "Quantity";
            public const string OpenCreQty = "OpenCreQty";
            public const string Currency = "Currency";
            public const string PriceBeforeDiscount = "PriceBefDi";
            public const string PriceAfterDiscount = "Price";
            public const string DiscountPercentage = "DiscPrcnt";
            public const string ItemCode = "ItemCode";
            public const string Description = "Dscription";
            public const string WarehouseCode = "WhsCode";
            public const string AccountCode = "AcctCode";
            public const string DistributionRule = "OcrCode";
        }

        public struct DocumentNumbering
        {
            public struct Series
            {
                public const string ObjectCode = "ObjectCode";
                public const string SeriesId = "Series";
                public const string SeriesName = "SeriesName";
            }
        }

        /// <summary>
        /// Holds the same two strings as Documents.DocEntry and Documents.DocNum.
        /// </summary>
        public struct DocumentUdo
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
        }

        /// <summary>
        /// Both lookups use this struct for the twenty document tables. CustomerReferenceNumber and
        /// NumAtCard hold the same string, "NumAtCard", so either name gives that column.
        /// </summary>
        public struct Documents
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string CustomerReferenceNumber = "NumAtCard";
            public const string ContactPersonCode = "CntctCode";
            public const string DocumentStatus = "DocStatus";
            public const string DocTotal = "DocTotal";
            public const string DocDate = "DocDate";
            public const string DocDueDate = "DocDueDate";
            public const string TransactionId = "TransId";
            public const string NumAtCard = "NumAtCard";
            public const string Comments = "Comments";
        }

        public struct Employee
        {
            public const string EmployeeId = "empID";
        }

        public struct ExchangeRates
        {
            public const string RateDate = "RateDate";
            public const string CurrencyCode = "Currency";
            public const string Rate = "Rate";
        }

        /// <summary>
        /// AccountCode ("AcctCode") is both lookups' answer for "OACT".
        /// </summary>
        public struct GlAccounts
        {
            public const string AccountCode = "AcctCode";
            public const string AccountName = "AcctName";
            public const string Postable = "Postable";
            public const string DefaultVatGroup = "DfltVat";
            public const string AccountType = "ActType";
            public const string CurrentTotal = "CurrTotal";
        }

        /// <summary>
        /// Holds the same strings as OutgoingPayment; which struct is used depends only on the
        /// lookup case, "ORCT" here and "OVPM" there.
        /// </summary>
        public struct IncomingPayment
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string ContactPersonCode = "CntctCode";
        }

        /// <summary>
        /// All four nested structs hold the same DocEntry and DocNum strings as Documents; the
        /// lookups use only InventoryTransferRequest.
        /// </summary>
        public struct InventoryTransaction
        {
            public struct GoodsIssue
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }

            public struct GoodsReceipt
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }

            public struct InventoryTransfer
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }

            public struct InventoryTransferRequest
            {
                public const string DocEntry = "DocEntry";
                public const string DocNum = "DocNum";
            }
        }

        /// <summary>
        /// ItemGroupCode is the primary-key answer for "OITB".
        /// </summary>
        public struct ItemGroups
        {
            public const string ItemGroupCode = "ItmsGrpCod";
            public const string ItemGroupName = "ItmsGrpNam";
        }

        public struct ItemProperties
        {
            public const string Code = "ItmsTypCod";
            public const string Name = "ItmsGrpNam";
        }

        public struct Items
        {
            public const string ItemCode = "ItemCode";
            public const string ItemName = "ItemName";
        }

        public struct JournalEntry
        {
            public const string TransId = "TransId";
        }

        public struct Language
        {
            public const string Code = "Code";
            public const string ShortName = "ShortName";
            public const string Name = "Name";
            public const string SystemLanguage = "SysLang";
            public const string Locked = "Locked";
            public const string DataSource = "DataSource";
            public const string UserSignature = "UserSign";
        }

        public struct OutgoingPayment
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string ContactPersonCode = "CntctCode";
        }

        /// <summary>
        /// PickListId holds "AbsEntry", which both lookups return for "OPKL".
        /// </summary>
        public struct PickList
        {
            public const string PickListId = "AbsEntry";
        }

        /// <summary>
        /// DocEntry is the primary-key answer and DocNum the human-key answer for "OWOR".
        /// </summary>
        public struct ProductionOrder
        {
            public const string DocEntry = "DocEntry";
            public const string DocNum = "DocNum";
        }

        public struct ProfitCenter
        {
            public const string ProfitCenterCode = "PrcCode";
            public const string ProfitCenterName = "PrcName";
            public const string DimensionCode = "DimCode";
            public const string Active = "Active";
            public const string Locked = "Locked";
        }

        public struct ProjectCodes
        {
            public const string ProjectCode = "PrjCode";
            public const string ProjectName = "PrjName";
            public const string ValidFrom = "ValidFrom";
            public const string ValidTo = "ValidTo";
            public const string Active = "Active";
        }

        /// <summary>
        /// OpportunityId, CallId, ContractId and Number in the structs that follow are each the
        /// answer of both lookups for their table.
        /// </summary>
        public struct SalesOpportunities
        {
            public const string OpportunityId = "OpprId";
        }

        public struct ServiceCall
        {
            public const string CallId = "callID";
        }

        public struct ServiceContract
        {
            public const string ContractId = "ContractId";
        }

        public struct SolutionKnowledgeBase
        {
            public const string Number = "SltCode";
        }

        public struct TaxGroups
        {
            public const string Code = "Code";
            public const string Name = "Name";
            public const string TaxAccount = "Account";
            public const string Rate = "Rate";
        }

        public struct UserDefinedFields
        {
            public const string TableId = "TableID";
            public const string FieldId = "FieldID";
            public const string Description = "Descr";
            public const string AliasId = "AliasID";
            public const string RelatedTable = "RTable";
            public const string RelatedField = "RField";
            public const string RelatedUdo = "RelUDO";
        }

        public struct UserDefinedObjects
        {
            public const string Code = "Code";
            public const string Name = "Name";
            public const string TableName = "TableName";
            public const string Type = "TYPE";
        }

        public struct UserDefinedTables
        {
            public const string TableName = "TableName";
            public const string Description = "Descr";
            public const string UsedInObejct = "UsedInObj";
        }

        /// <summary>
        /// Most of these names are upper case, while Locked is mixed case; they are returned
        /// exactly as written.
        /// </summary>
        public struct Users
        {
            public const string Username = "USER_CODE";
            public const string Name = "U_NAME";
            public const string UserId = "USERID";
            public const string Superuser = "SUPERUSER";
            public const string Locked = "Locked";
            public const string Groups = "GROUPS";
        }

        public struct Warehouses
        {
            public const string Code = "WhsCode";
            public const string Name = "WhsName";
        }
    }
}
