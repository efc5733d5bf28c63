/*
 * Holds menu identifiers as string constants inside nested structs that follow the layout of the
 * top menu, from Data and Edit through to Window. Most structs pair a _UID constant with the
 * entries grouped under it, and a nested struct declares its own _UID one level down. The values
 * are numeric text kept as strings, so they must be compared as strings, not parsed and compared
 * as numbers. Nothing here holds state, and within one struct the values are often neither
 * consecutive nor in declaration order.
 */
namespace SBO.ID
{
	public struct Topmenu
	{
		public struct Data
		{
			public const string _UID = "1280";
			public const string Find = "1281";
			public const string Add = "1282";
			/// <summary>
			/// Record navigation is not in declaration order: next is 1288, previous 1289, first
			/// 1290 and last 1291.
			/// </summary>
			public const string FirstDataRecord = "1290";
			public const string NextDataRecord = "1288";
			public const string PreviousDataRecord = "1289";
			public const string LastDatarecord = "1291";
			public const string Remove = "1283";
			public const string Cancel = "1284";
			public const string Restore = "1285";
			public const string Close = "1286";
			public const string Duplicate = "1287";
			/// <summary>
			/// Row commands are add 1292, delete 1293, duplicate 1294 and close 1299, while LastRow
			/// uses 5902, far outside that run.
			/// </summary>
			public const string AddRow = "1292";
			public const string DeleteRow = "1293";
			public const string DuplicateRow = "1294";
			public const string CloseRow = "1299";
			public const string LastRow = "5902";
			public const string CopyFromCellAbove = "1295";
			public const string CopyFromCellBelow = "1296";
			/// <summary>
			/// FilterTable is 4870 and SortTable is 4869, so they are declared in reverse numeric
			/// order.
			/// </summary>
			public const string FilterTable = "4870";
			public const string SortTable = "4869";
			public const string RefreshRecord = "1304";
			/// <summary>
			/// Advanced holds only its own _UID and no entries.
			/// </summary>
			public struct Advanced
			{
				public const string _UID = "43775";
			}
		}
		public struct Edit
		{
			/// <summary>
			/// Edit entries run consecutively from 769 to 775, directly after the 768 _UID.
			/// </summary>
			public const string _UID = "768";
			public const string Undo = "769";
			public const string Redo = "770";
			public const string Cut = "771";
			public const string Copy = "772";
			public const string Paste = "773";
			public const string Delete = "774";
			public const string SelectAll = "775";
		}
		public struct Files
		{
			public const string _UID = "512";
			public const string Close = "514";
			public const string SaveAsDraft = "5907";
			public const string Pagesetup = "518";
			public const string PrintPreview = "519";
			public const string Print = "520";
			public const string LaunchApplikation = "523";
			public const string LockScreen = "524";
			public const string Exit = "526";
			/// <summary>
			/// ExportTo nests File, which places the text, picture and XML entries, 7172, 7173 and
			/// 7174, two levels below Files.
			/// </summary>
			public struct ExportTo
			{
				public const string _UID = "7168";
				public const string ExportToExcel = "7169";
				public const string ExportToWord = "7170";
				public const string ExportToPdf = "7176";
				public struct File
				{
					public const string _UID = "7171";
					public const string Text = "7172";
					public const string XML = "7174";
					public const string Picture = "7173";
				}
			}

			public struct Send
			{
				public const string _UID = "3336";
				public const string SendMessage = "3337";
				public const string Email = "6657";
				public const string SMS = "6658";
				public const string Fax = "6659";
			}
		}
		public struct GoTo
		{
			public const string _UID = "5888";
			public const string OpeningAndClosingRemarks = "5943";
		}
		public struct Help
		{
			/// <summary>
			/// The Help _UID is 43564, while its entries sit in the 257 to 276 range.
			/// </summary>
			public const string _UID = "43564";
			public const string HelpEntry = "272";
			public const string ContexHelp = "275";
			public const string HelpSettings = "276";
			public const string AboutSapBusinessOne = "257";
		}
		/// <summary>
		/// Modules and PrintLayoutDesigner each hold only a _UID.
		/// </summary>
		public struct Modules
		{
			public const string _UID = "43520";
		}
		public struct PrintLayoutDesigner
		{
			public const string _UID = "129";
		}
		public struct Tools
		{
			public const string _UID = "4864";
			public const string PrintLayOutDesigner = "5895";
			public const string FormSettings = "5890";
			public const string ChangeLog = "4876";
			public const string PreviewExternalCrystalReportsFile = "4873";
			/// <summary>
			/// Queries nests SystemQueries and UserQueries, each of which holds only a _UID.
			/// </summary>
			public struct Queries
			{
				public const string _UID = "43573";
				public const string QueryManager = "4865";
				public const string QueryPrintLayout = "4868";
				public const string QueryGenerator = "4102";

				public struct SystemQueries
				{
					public const string _UID = "5120";
				}

				public struct UserQueries
				{
					public const string _UID = "53248";
				}
			}

			public struct SearchFunction
			{
				public const string _UID = "7424";
				public const string Search = "7425";
				public const string Define = "7426";
			}

			/// <summary>
			/// These entries are separate from View.UserDefinedFields, which has its own value of
			/// 6913.
			/// </summary>
			public struct UserDefinedFields
			{
				public const string _UID = "43569";
				public const string ManageUserFields = "4875";
				public const string FirstField = "6914";
				public const string Setting = "6915";
			}

			public struct UserDefinedObjects
			{
				public const string _UID = "43570";
				public const string RegistratonWizard = "4879";

				public struct DefaultForm
				{
					public const string _UID = "47616";
				}
			}

			public struct UserMenu
			{
				public const string _UID = "43567";
				public const string AddToUserMenu = "4877";
				public const string Organize = "4878";
			}

			public struct UserShortcuts
			{
				public const string _UID = "43567";
				public const string Configure = "4871";
				public struct Shortscuts
				{
					public const string _UID = "6400";
				}
			}

			public struct Usertables
			{
				public const string _UID = "51200";
			}
		}
		/// <summary>
		/// View entries are scattered across ranges, from 1297 up to 15875.
		/// </summary>
		public struct View
		{
			public const string _UID = "40960";
			public const string UserDefinedFields = "6913";
			public const string SearchField = "7427";
			public const string ItemsToTranslate = "15875";
			public const string SystemInformation = "15874";
			public const string RestoreColumnWidth = "1297";
			public const string FitColumnWidth = "1300";
			public const string Legend = "1298";
			public const string TranslatedValues = "5954";
		}
		public struct Window
		{
			public const string _UID = "1024";
			public const string Cascade = "1025";
			public const string CloseAll = "1026";
			public const string MainMenu = "1030";
			public const string MessagesAndAlertOverview = "1029";
			public const string Calendar = "10770";

            /// <summary>
            /// Color is nested in Window, and its entries run from 5633 to 5641 after its 5632
            /// _UID.
            /// </summary>
            public struct Color
            {
            public const string _UID = "5632";
                    public const string Classic = "5633";
                      public const string Gray = "5634";
                      public const string Violet = "5635";
                      public const string Blue = "5636";
                      public const string Green = "5637";
                      public const string Yellow = "5638";
                      public const string Orange = "5639";
                      public const string Red = "5640";
                      public const string Brown = "5641";
           }
        }
    }
}
