using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	/// <summary>
	/// Provides new ActiveX objects on a B1 WinForm application.
	/// </summary>
	public class ActiveXCollection : ItemCollection
	{
		public ActiveXCollection(B1Form innerB1Form)
			: base(innerB1Form)
		{
		}


		/// <summary>
		/// Creates a bare ActiveX item with the default size, position and panelevel. The control
		/// inside it is set up by the caller through the returned wrapper.
		/// </summary>
		public B1ActiveX Add(string itemUid)
		{
			return new B1ActiveX(base.CreateItem(itemUid, BoFormItemTypes.it_ACTIVE_X), InnerB1Form);
		}


		/// <summary>
		/// Gets FormItem in collection by its UID.
		/// </summary>
		public new B1ActiveX this[string itemUid]
		{
			get
			{
				return new B1ActiveX(GetItem(itemUid), InnerB1Form);
			}
		}
	}
}
