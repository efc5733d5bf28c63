/*
 * Converts between short database server codes and SAP BoDataServerTypes values using a fixed list
 * of MS SQL versions and HANA. Code lookups ignore case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;

namespace SBO.DI.External.Control
{
	public static class ServerTypeController
	{
		/// <summary>
		/// Builds a new list on every call, so callers may change the result freely.
		/// </summary>
		public static List<Model.ServerType> GetSupportedServerTypes()
		{
			return new List<Model.ServerType>
			{
				new Model.ServerType("2022", "MS SQL 2022", BoDataServerTypes.dst_MSSQL2022),
				new Model.ServerType("2019", "MS SQL 2019", BoDataServerTypes.dst_MSSQL2019),
				new Model.ServerType("2017", "MS SQL 2017", BoDataServerTypes.dst_MSSQL2017),
				new Model.ServerType("2016", "MS SQL 2016", BoDataServerTypes.dst_MSSQL2016),
				new Model.ServerType("2014", "MS SQL 2014", BoDataServerTypes.dst_MSSQL2014),
				new Model.ServerType("2012", "MS SQL 2012", BoDataServerTypes.dst_MSSQL2012),
				new Model.ServerType("2008", "MS SQL 2008", BoDataServerTypes.dst_MSSQL2008),
				new Model.ServerType("2005", "MS SQL 2005", BoDataServerTypes.dst_MSSQL2005),
				new Model.ServerType("HANA", "SAP HANA", BoDataServerTypes.dst_HANADB)
			};
		}

		public static BoDataServerTypes GetSapValueFromCode(string code)
		{
			// Case-insensitive: "hana" finds dst_HANADB. A null code throws
			// NullReferenceException.
			var serverType = GetSupportedServerTypes().FirstOrDefault(x => x.Code.ToUpperInvariant() == code.ToUpperInvariant());

			if (serverType != null)
			{
				return serverType.DataServerType;	
			}
			// Unlike the language lookup, an unknown code throws here rather than falling back to
			// a default.
			throw new Exception("Unknown servertype: " + code);
		}

		public static string GetCodeFromSapValue(BoDataServerTypes serverType)
		{
			var serverTypeModel = GetSupportedServerTypes().FirstOrDefault(x => x.DataServerType == serverType);

			// Returns null for an enum value that is not in the list.
			return serverTypeModel != null ? serverTypeModel.Code : null;
		}
	}
}
