/*
 * Groups small integer constants by application area and then by form, so a value is read by a
 * path such as Panelevel.Inventory.ItemMasterData.General. Within each form struct, each constant
 * gives a number for one named section of that form. The nested structs hold no state and serve
 * only as containers. Numbers are often declared out of order and some sets skip values, so a
 * value must always be taken from its name, never from its position in the list.
 */
namespace SBO.ID
{
	public struct Panelevel
	{
		public struct Administration
		{
			public struct ExchangeRatesAndIndexes
			{
				public const int ExchangeRates = 1;
				public const int Indexes = 2;
			}
			public struct SystemInitialization
			{
				public struct CompanyDetails
				{
					/// <summary>
					/// Declared out of numeric order: AccountingData is 1, BasicInitialization 2
					/// and General 3.
					/// </summary>
					public const int AccountingData = 1;
					public const int General = 3;
					public const int BasicInitialization = 2;
				}
				public struct DocumentSettings
				{
					public const int General = 1;
					public const int PerDocument = 2;
				}
				public struct GeneralSettings
				{
					public const int PostingPeriods = 1;
					public const int BP = 3;
					public const int Budget = 5;
					public const int Service = 4;
					public const int Display = 2;
					public const int FontAndBackground = 6;
					public const int Path = 7;
					public const int InventoryItems = 8;
					public const int InventoryPlanning = 9;
				}
				public struct PrintPreferences
				{
					public const int General = 1;
					public const int PerDocument = 2;
				}
			}
		}
		public struct BusinessPartners
		{
			public struct BusinessPartnerMasterData
			{
				/// <summary>
				/// Nine sections spread over 1 to 10 with 2 unused; General is 1 and AccountingTax
				/// is 10.
				/// </summary>
				public const int General = 1;
				public const int ContactPersons = 3;
				public const int AccountingGeneral = 9;
				public const int AccountingTax = 10;
				public const int Addresses = 7;
				public const int PaymentTerms = 6;
				public const int PaymentSystem = 8;
				public const int Properties = 4;
				public const int Details = 5;
			}
		}
		public struct HumanResources
		{
			public struct EmployeeMasterData
			{
				/// <summary>
				/// Seven sections using 1 to 7; Finance is 7, although Remarks and Attachments, at
				/// 5 and 6, are declared after it.
				/// </summary>
				public const int Address = 1;
				public const int Membership = 2;
				public const int Administration = 3;
				public const int Personal = 4;
				public const int Finance = 7;
				public const int Remarks = 5;
				public const int Attachments = 6;
			}
		}
		public struct Inventory
		{
			public struct ItemMasterData
			{
				/// <summary>
				/// General is 6, not 1; all the numbers from 1 to 7 are used.
				/// </summary>
				public const int General = 6;
				public const int PurchasingData = 1;
				public const int SalesData = 2;
				public const int InventoryData = 3;
				public const int PlanningData = 7;
				public const int Properties = 4;
				public const int Details = 5;
			}
			public struct PickAndPackManager
			{
				public const int Open = 1;
				public const int ReleasedDetailed = 2;
				public const int ReleasedSummary = 3;
				public const int PickedDetailed = 4;
				public const int PickedSummary = 5;
			}
		}
		public struct Purchase
		{
			/// <summary>
			/// The purchase and sales blanket agreements carry identical values 1 to 5, so a number
			/// alone does not tell which of the two forms it belongs to.
			/// </summary>
			public struct BlanketAgreement
			{
				public const int General = 1;
				public const int Details = 2;
				public const int Documents = 3;
				public const int Attachments = 4;
				public const int RecurringTransactions = 5;
			}
			public struct PurchaseDocuments
			{
				/// <summary>
				/// Numbers 3 to 5 are skipped, so Logistics is 6 and Accounting is 7; sales
				/// documents use the same four values.
				/// </summary>
				public const int ContentsItems = 1;
				public const int ContentService = 2;
				public const int Logistics = 6;
				public const int Accounting = 7;
			}
		}
		public struct Sales
		{
			public struct BlanketAgreement
			{
				public const int General = 1;
				public const int Details = 2;
				public const int Documents = 3;
				public const int Attachments = 4;
				public const int RecurringTransactions = 5;
			}
			public struct SalesDocuments
			{
				public const int ContentsItems = 1;
				public const int ContentService = 2;
				public const int Logistics = 6;
				public const int Accounting = 7;
			}
		}
		public struct SalesOpportunities
		{
			public struct SalesOpportunity
			{
				/// <summary>
				/// Seven sections using 1 to 7; Stages is 7 although it is declared third.
				/// </summary>
				public const int Potential = 1;
				public const int General = 2;
				public const int Stages = 7;
				public const int Partners = 3;
				public const int Competitors = 4;
				public const int Summary = 6;
				public const int Attachments = 5;
			}
		}
		public struct ServiceContract
		{
			/// <summary>
			/// Sits directly under Panelevel with no form struct; numbering starts at 2 and General
			/// is 4.
			/// </summary>
			public const int General = 4;
			public const int Items = 2;
			public const int Coverage = 3;
			public const int Attachments = 5;
			public const int ServiceCalls = 6;
			public const int RecurringTransactions = 7;
		}
	}
}
