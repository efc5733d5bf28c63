/*
 * Wraps a form item as static text. Its Specific object is cast to StaticText on first use, and
 * that cast is reused for every later Caption read or write.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1StaticText : B1Item
    {
        private StaticText _cachedInnerSpecific;

        public B1StaticText(Item innerItem,B1Form innerB1Form): base(innerItem, innerB1Form){}
        
        public StaticText InnerStaticText
        {
            get
            {
                // The ??= pattern reads InnerItem.Specific once per instance; a wrong item type
                // throws InvalidCastException at the first access, not in the constructor.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (StaticText) InnerItem.Specific);
            }
        }

        public string Caption
        {
            get
            {
                return InnerStaticText.Caption;
            }
            set
            {
                InnerStaticText.Caption = value;
            }
        }
    }
}
