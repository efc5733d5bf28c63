using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	/// <summary>
	/// Creates browser items and wraps existing ones by UID.
	/// </summary>
	public class WebBrowserCollection : ItemCollection
	{
		public WebBrowserCollection(B1Form innerB1Form)
			: base(innerB1Form)
		{
		}


		/// <summary>
		/// Adds a browser control to the form specifying the web application that will be the browser content.
		/// </summary>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="url">A Valid URL.</param>
		/// <param name="width">The width of the ActiveX control.</param>
		/// <param name="height">The height of the ActiveX control.</param>
		public B1WebBrowser Add(string itemUid, string url, int width, int height)
		{
			// Width and height are always set here because this collection has no overload that
			// keeps the default size.
			Item item = CreateItem(itemUid, BoFormItemTypes.it_WEB_BROWSER);
			item.Width = width;
			item.Height = height;
			// The cast only works because the item was created as it_WEB_BROWSER.
			WebBrowser brw = (WebBrowser)item.Specific;
			brw.Url = url;
			return new B1WebBrowser(item, InnerB1Form);
		}

		/// <summary>
		/// Adds a browser control to form and a specified panelevel.
		/// </summary>
		/// <param name="panelevel">The panelevel of the ActiveX control.</param>
		/// <param name="itemUid">UID of the item. Must be unique on the form.</param>
		/// <param name="url">A Valid URL.</param>
		/// <param name="width">The width of the ActiveX control.</param>
		/// <param name="height">The height of the ActiveX control.</param>
		public B1WebBrowser AddToPane(int panelevel, string itemUid, string url, int width, int height)
		{
			Item item = CreateItem(itemUid, BoFormItemTypes.it_WEB_BROWSER, panelevel);
			item.Width = width;
			item.Height = height;
			WebBrowser brw = (WebBrowser)item.Specific;
			brw.Url = url;
			return new B1WebBrowser(item, InnerB1Form);
		}


		/// <summary>
		/// Gets FormItem in collection by its UID.
		/// </summary>
		public new B1WebBrowser this[string uid]
		{
			get
			{
				return new B1WebBrowser(GetItem(uid), InnerB1Form);
			}
		}
	}
}
