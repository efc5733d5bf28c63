/*
 * Adds and fetches user data sources on a B1Form's SAP form, wrapping each in B1UserDatasource.
 * Any SAP failure is turned into a UserDatasouceException naming the uid or index. Lookups by uid
 * are cached in a lazily created dictionary; index lookups and Add results are not.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	public class UserDatasourceCollection
	{
		private readonly B1Form _b1Form;
		private Dictionary<string, B1UserDatasource> _cachedUid;

		public UserDatasourceCollection(B1Form b1Form)
		{
			_b1Form = b1Form;
		}

		public B1UserDatasource Add(string uid)
		{
			// Defaults to dt_LONG_TEXT and goes through the overload that passes length -1.
			return Add(uid, BoDataType.dt_LONG_TEXT);
		}

		public B1UserDatasource Add(string uid, BoDataType type, int length)
		{
			try
			{
				return  new B1UserDatasource(_b1Form.InnerFormUserDataSources.Add(uid, type, length));
			}
			catch
			{
				throw new UserDatasouceException(uid, _b1Form.InnerForm);
			}
		}

		public B1UserDatasource Add(string uid, BoDataType type)
		{
			// Rejected before any SAP call because this overload passes length -1; dt_SHORT_TEXT
			// has to go through the overload that takes a length.
			if (type == BoDataType.dt_SHORT_TEXT)
				throw new UserDatasourceShortTextException(uid);
			
				try
				{
					return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Add(uid, type, -1));
				}
				catch
				{
					throw new UserDatasouceException(uid, _b1Form.InnerForm);
				}
		}

		public B1UserDatasource this[string uid] 
		{ 
			get
			{
				if (_cachedUid == null)
					_cachedUid = new Dictionary<string, B1UserDatasource>();

				// A uid seen before returns the same wrapper. The cache is never cleared, so
				// entries last as long as this collection.
				if (_cachedUid.ContainsKey(uid))
					return _cachedUid[uid];

				try
				{
					B1UserDatasource b1UserDatasource = new B1UserDatasource(_b1Form.InnerFormUserDataSources.Item(uid));
					_cachedUid.Add(uid, b1UserDatasource);
					return b1UserDatasource;

				}
				catch
				{
					throw new UserDatasouceException(uid, _b1Form.InnerForm);
				}			
			} 
		}

		public B1UserDatasource this[int index]
		{
			get
			{
				try
				{
					// Builds a new wrapper on each index access and does not add it to the uid
					// cache.
					return new B1UserDatasource(_b1Form.InnerFormUserDataSources.Item(index));
				}
				catch
				{
					throw new UserDatasouceException(index, _b1Form.InnerForm);
				}
			}
		}

		public int Count
		{
			get { return _b1Form.InnerFormUserDataSources.Count; }
		}
	}
}
