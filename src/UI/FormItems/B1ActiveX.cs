/*
 * Wraps a form item that holds an ActiveX control and exposes its hosted object and ClassID
 * through a Specific value that is cast once and then cached.
 */
using System;

namespace SBO.UI.FormItems {
    public class B1ActiveX : B1Item {
        public B1ActiveX(SAPbouiCOM.Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form) {}

        /// <summary>
        /// Filled on the first InnerActiveX read, so later reads skip the cast of
        /// InnerItem.Specific.
        /// </summary>
        private SAPbouiCOM.ActiveX _cachedInnerSpecific;
        public SAPbouiCOM.ActiveX InnerActiveX {
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.ActiveX)InnerItem.Specific); }
        }

        public object Object { get { return InnerActiveX.Object; } }

        public string ClassID {
            get { return InnerActiveX.ClassID; }
            set { InnerActiveX.ClassID = value; }
        }
    }
}
