namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents a form item of type <see cref="SAPbouiCOM.BoFormItemTypes.it_WEB_BROWSER"/>.
    /// </summary>
    public class B1WebBrowser : B1Item
    {
        /// <summary>
        /// Cached on first access to avoid fetching and casting the COM specific again.
        /// </summary>
        private SAPbouiCOM.WebBrowser _cachedInnerSpecific;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The owning form.</param>
        public B1WebBrowser(SAPbouiCOM.Item innerItem, B1Form innerB1Form): base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Gets well-typed inner specific.
        /// </summary>
        public SAPbouiCOM.WebBrowser InnerWebBrowser
        {
            get
            {
                // Throws InvalidCastException if the item is not a web browser.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.WebBrowser)InnerItem.Specific);
            }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.WebBrowser.Url"/>
        /// </summary>
        public string Url { get { return InnerWebBrowser.Url; } set { InnerWebBrowser.Url = value; } }
    }
}
