/*
 * Wraps a linked-button item: it keeps the base placement and state helpers and adds access to the
 * linked object settings through the item's specific LinkedButton object.
 */
using SAPbouiCOM;
using B1Form = SBO.UI.B1Form;

namespace SBO.UI.FormItems
{
    public class B1LinkedButton : B1Item
    {
        private SAPbouiCOM.LinkedButton _cachedInnerSpecific;

        public B1LinkedButton(Item innerItem,B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }


        public SAPbouiCOM.LinkedButton InnerLinkedButton
        {
            get
            {
                // The specific object is cast on first access and cached, so the other properties
                // reuse one cast.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.LinkedButton) InnerItem.Specific);
            }
        }

        public BoLinkedObject LinkedObject
        {
            get { return InnerLinkedButton.LinkedObject; }
            set { InnerLinkedButton.LinkedObject = value; }
        }

        public string LinkedObjectType
        {
            get { return InnerLinkedButton.LinkedObjectType; }
            set { InnerLinkedButton.LinkedObjectType = value; }
        }

        /// <summary>
        /// Write-only: there is no getter to read the path back.
        /// </summary>
        public string LinkedFormXmlPath
        {
            set { InnerLinkedButton.LinkedFormXmlPath = value; }
        }
    }
}
