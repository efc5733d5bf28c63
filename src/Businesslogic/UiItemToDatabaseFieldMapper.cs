/*
 * Maps a form type and UI item id to a database table and field, returning null when the form has
 * no table or the pair is unknown.
 */
using System.Collections.Generic;
using SBO.ID;

namespace SBO.Businesslogic
{
	public static partial class UiItemToDatabaseFieldMapper
	{
		public static DatabaseFieldInformation GetDatabaseFieldInformationFromUi(string formType, string itemUid)
		{
			var dbTable = Table.GetFromFormType(formType);
			if (dbTable == null)
			{
				return null;
			}
			// Keys are matched upper-cased.
			var tableKey = dbTable.ToUpperInvariant();
			// A fresh dictionary is filled on every call, so nothing is cached between lookups.
			var completeUiToDbMapping = new Dictionary<string, Dictionary<string, string>>();
			BuildDataStructure(completeUiToDbMapping);
			if (completeUiToDbMapping.ContainsKey(tableKey))
			{
				var dictionary = completeUiToDbMapping[tableKey];
				var itemKey = itemUid.ToUpperInvariant();
				if (dictionary.ContainsKey(itemKey))
				{
					// The table passed on is the upper-cased key, e.g. "abc" becomes "ABC".
					return new DatabaseFieldInformation(tableKey, dictionary[itemKey]);
				}
			}
			return null;
		}
	}
}
