/*
 * Manages Business One user-defined tables through the DI API. Existence and type checks read a
 * static dictionary that is loaded once from the OUTB table and then shared by every static method
 * and instance. Add creates a table with UserTablesMD, records it in that dictionary and raises
 * TableAdded, while Remove deletes it by key. Every entry point strips the table prefix first and
 * compares names in upper case, so names that differ in prefix or case find the same entry. An
 * instance can only be built for a table that already exists, and its AddField methods pass its
 * stored name to UserDefinedFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace SBO.DI.Metadata 
{
	/// <summary>
	/// Its static members answer questions about tables and create or remove them. An instance is
	/// bound to one existing table name and forwards field-creation calls for that table.
	/// </summary>
	public class UserDefinedTables
	{
		#region Definitions
		/// <summary>
		/// Row type read by GetAllUdfTablesFromDatabase: the B1Field attributes map the TableName
		/// column to Uid and the ObjectType column to Type.
		/// </summary>
		[B1Table("OUTB", null, B1TableType.Generic, true)]
		private class UserTableEntry : IB1Object
		{
			[B1Field("TableName")]
			public String Uid { get; set; }
			[B1Field("ObjectType")]
			public BoUTBTableType Type { get; set; }
		}
		#endregion //Definitions

		#region Members
		/// <summary>
		/// Prefix-stripped table name, assigned only after ExistTable confirmed the table, and
		/// passed to every UserDefinedFields call below.
		/// </summary>
		private readonly string _tableName;
		#endregion //Members

		#region Properties
		/// <summary>
		/// Maps upper-cased table names to their table type. It stays null until GetAllUdfTables
		/// first runs and is static, so every lookup shares it until ClearCache resets it.
		/// </summary>
		private static Dictionary<String, BoUTBTableType> _cachedUdfTables;
		#endregion //Properties

		#region Event Delegates

		/// <summary>
		/// Handler signature for TableAdded; the arguments carry the prefix-stripped name and the
		/// description passed to Add.
		/// </summary>
		internal delegate void TableAddedDelegate(TableAddedEventArgs e);

		#endregion //Event Delegates

		#region Events
		/// <summary>
		/// Raised by Add only after UserTablesMD.Add returns 0, not when the table already existed.
		/// </summary>
		internal static event TableAddedDelegate TableAdded;
		#endregion //Events

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UserDefinedTables"/> class.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <exception cref="System.Exception">Error getting userdefined table with tablename:  + tableName</exception>
		public UserDefinedTables(String tableName)
		{
			// The prefix is stripped before the lookup so that _tableName holds the same form of
			// the name that the cache and the field methods use.
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			if (ExistTable(tableName))
			{
				_tableName = tableName;
			}
			else
			{
				// Creating an instance for an unknown table fails here, so no instance exists with
				// an unset _tableName.
				throw new Exception("Error getting userdefined table with tablename: " + tableName);
			}
		}
		#endregion //Constructors

		#region Methods

		/// <summary>
		/// Adds the specified table name.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="tableDescription">The table description.</param>
		/// <param name="tableType">Type of the table.</param>
		/// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
		/// <param name="retry">if set to <c>true</c> [retry].</param>
		/// <param name="displayInMenu">if set to <c>true</c> [display in menu].</param>
		/// <exception cref="Exception">               <para>Error in adding of:  + tableName + " -  + tableDescription + " (The tableName is too long)</para>
		///                 <para>or</para>            <para>Error in adding of:  + tableName + " -  + tableDescription + " (The tableDescription is too long)</para></exception>
		public static void Add(string tableName, string tableDescription, BoUTBTableType tableType, ref bool metadataChanges, bool retry = true, bool displayInMenu=true)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			// An existing table is a silent no-op: nothing is created and metadataChanges keeps
			// the caller's value.
			if (ExistTable(tableName))
			{
				return;
			}

			// Validating before GetBusinessObject means that over-long input throws before any COM
			// object exists, so there is nothing to release.
			CheckInput(tableName, tableDescription);
			UserTablesMD sapUserTablesMd = (UserTablesMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserTables);
			try
			{
				
				sapUserTablesMd.TableName = tableName;
				sapUserTablesMd.TableDescription = tableDescription;
				sapUserTablesMd.TableType = tableType;

                // DisplayMenu is touched only when the caller opts out of the menu and the type is
                // one of the two no-object types. Other types keep the DI default.
                if (!displayInMenu)
                {
                    if (tableType == BoUTBTableType.bott_NoObject || tableType == BoUTBTableType.bott_NoObjectAutoIncrement)
                    {
                        try
                        {
                            // The property is set through dynamic, so it is resolved at run time.
                            // The empty catch ignores any failure to set it, and the table is
                            // still added.
                            dynamic sapUserTablesMdIx = (dynamic)sapUserTablesMd;
                            sapUserTablesMdIx.DisplayMenu = BoYesNoEnum.tNO;
                        }
                        catch { }
                    }
                }
                

				if (sapUserTablesMd.Add() == 0)
				{
					// Storing the upper-cased key keeps later ExistTable and type checks
					// consistent. The ContainsKey guard avoids the exception Dictionary.Add throws
					// on a duplicate key.
					if (!_cachedUdfTables.ContainsKey(tableName.ToUpperInvariant()))
					{
						_cachedUdfTables.Add(tableName.ToUpperInvariant(), tableType);
					}

					// The flag is only ever set to true, never reset, so a caller can pass one
					// flag through many Add and Remove calls and test it once afterwards.
					metadataChanges = true;

					// Raised after the cache update, so a handler that calls ExistTable for the
					// new name already gets true.
					if(TableAdded != null)
						TableAdded(new TableAddedEventArgs(tableName, tableDescription));
				}
				else if (retry && GetLastError.ErrorNumber == -1120)
				{
					// The first DI object is released and collected before the retry, which creates
					// its own object.
					if (System.Runtime.InteropServices.Marshal.IsComObject(sapUserTablesMd)) System.Runtime.InteropServices.Marshal.ReleaseComObject(sapUserTablesMd);
					// After nulling the local, the finally block skips its own release, so the
					// first COM object is released exactly once.
					sapUserTablesMd = null;
					GC.Collect();
					Log.WriteDefaultLogEntry("Retry of creating table: " + tableName);
					// Passing retry as false limits the recursion to one level. The nested call
					// repeats the existence check and validation, creates its own UserTablesMD,
					// and throws UdtException if the second attempt also fails.
					Add(tableName, tableDescription, tableType, ref metadataChanges, false, displayInMenu); //Sometimes it gets the table already exists error first time, so we retry
				}
                else
                {
					// Reached for any nonzero result other than the retried error number, or when
					// that error comes back on the retry itself.
					throw new UdtException("Error creating table", tableName, GetLastError.ErrorNumberAndDescription);
                }
			}
			finally
			{
				// The COM object is released explicitly here unless the retry path already did so.
				if (sapUserTablesMd != null && System.Runtime.InteropServices.Marshal.IsComObject(sapUserTablesMd))
				{
					// This runs on success and on exception, so the DI object is not left held
					// after Add returns or throws.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(sapUserTablesMd);
				}
				sapUserTablesMd = null;
				GC.Collect();
			}
		}

		private static void CheckInput(String tableName, String tableDescription)
		{
			// Limits are 19 characters for the name after prefix removal and 30 for the
			// description. For example, a 20-character name throws here, while a 19-character name
			// with a 30-character description passes.
			if (tableName.Length > 19)
			{
                throw new Exception("Error in adding of: " + tableName + " - " + tableDescription + " (The tableName is too long)");
			}
			if (tableDescription.Length > 30)
			{
                throw new Exception("Error in adding of: " + tableName + " - " + tableDescription + " (The tableDescription is too long)");
			}
		}

        internal static Dictionary<String, BoUTBTableType> GetAllUdfTables()
        {
            // The first caller triggers the database read and every later caller reuses the stored
            // dictionary.
            return _cachedUdfTables ?? (_cachedUdfTables = GetAllUdfTablesFromDatabase());
        }

        private static Dictionary<String, BoUTBTableType> GetAllUdfTablesFromDatabase()
        {
            // Reads every OUTB row through the data layer and keys each one by the upper-cased
            // TableName. ToDictionary throws ArgumentException if two rows differ only in case.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<UserTableEntry>().GetRecords()
                .ToDictionary(userTable => userTable.Uid.ToUpperInvariant(), userTable => userTable.Type);
        }

		/// <summary>
		/// Determines whether the specified table exists.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>Returns true if the UDT exists.</returns>
		/// <remarks>If the table name is prefixed with USR_, the prefix is removed before table name is compared</remarks>
		public static bool ExistTable(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
            // Upper-casing matches the way keys are stored, so "my_table" and "MY_TABLE" give the
            // same answer.
            return GetAllUdfTables().ContainsKey(tableName.ToUpperInvariant());
		}

		public static bool IsTableMasterDataType(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);

            var udtList = GetAllUdfTables();
			// An unknown table gives false here rather than an exception. The four Is…Type methods
			// below follow the same pattern and differ only in the compared type.
			if (!udtList.ContainsKey(tableName.ToUpperInvariant()))
			{
				return false;
			}

			return udtList[tableName.ToUpperInvariant()] == BoUTBTableType.bott_MasterData;
		}

		public static bool IsTableMasterDataLinesType(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			var udtList = GetAllUdfTables();
			if (!udtList.ContainsKey(tableName.ToUpperInvariant()))
			{
				return false;
			}

			return udtList[tableName.ToUpperInvariant()] == BoUTBTableType.bott_MasterDataLines;
		}

		public static bool IsTableNoObjectType(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			var udtList = GetAllUdfTables();
			if (!udtList.ContainsKey(tableName.ToUpperInvariant()))
			{
				return false;
			}

			return udtList[tableName.ToUpperInvariant()] == BoUTBTableType.bott_NoObject;
		}

		public static bool IsTableDocumentType(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			var udtList = GetAllUdfTables();
			if (!udtList.ContainsKey(tableName.ToUpperInvariant()))
			{
				return false;
			}

			return udtList[tableName.ToUpperInvariant()] == BoUTBTableType.bott_Document;
		}

		public static bool IsTableDocumentLinesType(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			var udtList = GetAllUdfTables();
			if (!udtList.ContainsKey(tableName.ToUpperInvariant()))
			{
				return false;
			}


			return (udtList[tableName.ToUpperInvariant()] == BoUTBTableType.bott_DocumentLines);
		}

		public static BoUTBTableType GetTableType(string tableName)
		{
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			var udtList = GetAllUdfTables();
			if (!udtList.ContainsKey(tableName.ToUpperInvariant()))
			{
			    // An unknown table returns bott_NoObject, the same value a real no-object table
			    // returns, so callers that must tell the two apart need ExistTable first.
			    return BoUTBTableType.bott_NoObject;
			}

			return udtList[tableName.ToUpperInvariant()];
		}

		/// <summary>
		/// Removes the specified table name.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
		/// <exception cref="Exception">Error removing udf</exception>
		public static void Remove(string tableName, ref bool metadataChanges)
		{
			// The existence check uses the cache, while GetByKey below asks the database directly.
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			if (!ExistTable(tableName))
			{
				return;
			}

			UserTablesMD sapUserTablesMd;
			try
			{
				sapUserTablesMd = (UserTablesMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserTables);

				// If GetByKey finds nothing, no error is raised and metadataChanges stays
				// unchanged.
				if (sapUserTablesMd.GetByKey(tableName))
				{
					if (sapUserTablesMd.Remove() != 0)
					{
						throw new UdtException("Error removing udf",tableName, GetLastError.ErrorNumberAndDescription);
					}
					else
					{
						// Set only after a successful Remove. A failed Remove throws UdtException
						// with the DI error number and description instead.
						metadataChanges = true;
					}
				}

				// Releases the DI object on the normal path; the finally block then drops the
				// reference and forces a collection.
				if (System.Runtime.InteropServices.Marshal.IsComObject(sapUserTablesMd)) System.Runtime.InteropServices.Marshal.ReleaseComObject(sapUserTablesMd);
			}
			finally
			{
				sapUserTablesMd = null;
				GC.Collect();
			}
		}
		#endregion //Methods

		#region Instance Methods

		/// <summary>
		/// This overload forwards every argument, including linkedTable, to
		/// UserDefinedFields.AddAlphaRegular.
		/// </summary>
		[Obsolete("Please contact JDO if you use this method (Candidate for deletion)")]
		public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, string linkedTable, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, defaultValue, mandatory,
											  linkedTable, ref metadataChanges);

		}

		/// <summary>
		/// Each AddField overload passes _tableName with its own arguments to the matching
		/// UserDefinedFields method, which sets metadataChanges through the ref parameter.
		/// </summary>
		public void AddFieldAlphaRegular(string fieldName, string description, int size, string linkedTable, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, linkedTable, ref metadataChanges);

		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, ref metadataChanges);

		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, ref metadataChanges);

		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, defaultValue, mandatory, ref metadataChanges);

		}

		public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, defaultValue, mandatory, ref metadataChanges);

		}

		/// <summary>
		/// The Addresse overloads route to UserDefinedFields.AddAddress, with optional valid values
		/// or a default value with a mandatory flag.
		/// </summary>
		public void AddFieldAddresse(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddAddress(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldAddresse(string fieldName, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			UserDefinedFields.AddAddress(_tableName, fieldName, description, validValues, ref metadataChanges);

		}

		public void AddFieldAddresse(string fieldName, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddAddress(_tableName, fieldName, description, defaultValue, mandatory, ref metadataChanges);

		}

		public void AddFieldPhone(string fieldName, string description, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddPhone(_tableName, fieldName, description, validValues, defaultValue, mandatory, ref metadataChanges);

		}

		public void AddFieldPhone(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddPhone(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldPhone(string fieldName, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			UserDefinedFields.AddPhone(_tableName, fieldName, description, validValues, ref metadataChanges);

		}

		public void AddFieldPhone(string fieldName, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddPhone(_tableName, fieldName, description, defaultValue, mandatory, ref metadataChanges);

		}

		public void AddFieldText(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddText(_tableName, fieldName, description, ref metadataChanges);

		}


		/// <summary>
		/// The numeric overloads range from name and description alone up to size, valid values, a
		/// default value and a mandatory flag.
		/// </summary>
		public void AddFieldNumeric(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, validValues, defaultValue, mandatory, ref metadataChanges);

		}

		public void AddFieldNumeric(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldNumeric(string fieldName, string description, int size, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, ref metadataChanges);

		}

		public void AddFieldNumeric(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, validValues, ref metadataChanges);
		}

		public void AddFieldNumeric(string fieldName, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			UserDefinedFields.AddNumeric(_tableName, fieldName, description, size, defaultValue, mandatory, ref metadataChanges);
		}

		/// <summary>
		/// Like the fixed-format field methods that follow, it takes only a name and a description,
		/// and UserDefinedFields picks the remaining settings.
		/// </summary>
		public void AddFieldDate(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddDate(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldTime(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddTime(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldRate(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddRate(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldSum(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddSum(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldPrice(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddPrice(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldQuantity(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddQuantity(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldPercentage(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddPercentage(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldMeasure(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddMeasure(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldLink(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddLink(_tableName, fieldName, description, ref metadataChanges);

		}

		public void AddFieldImage(string fieldName, string description, ref bool metadataChanges)
		{
			UserDefinedFields.AddImage(_tableName, fieldName, description, ref metadataChanges);

		}
		#endregion //Instance Methods

		    /// <summary>
            /// Clears the cache of create udf tables, so the table is recreated from UDT on next use.
            /// </summary>
		public static void ClearCache()
		{
			// Setting the cache to null makes the next lookup reread OUTB, which picks up tables
			// created or removed outside this class.
			_cachedUdfTables = null;
		}

	}
}
