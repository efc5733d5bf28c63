/*
 * Wraps one ValidValue and reads its value as text or as an invariant-culture integer, plus its
 * description.
 */
using System;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1ValidValue
    {
        /// <summary>
        /// Settable, so the same wrapper can be pointed at another ValidValue after construction.
        /// </summary>
        public ValidValue InnerValidValue { get; set; }

        public B1ValidValue(ValidValue innerValidValue)
        {
            this.InnerValidValue = innerValidValue;
        }

        public string Value
        {
            get
            {
                return InnerValidValue.Value;
            }
        }
        public int ValueAsInteger
        {
            // There is no empty check here, unlike B1UserDatasource; an empty or non-numeric value
            // throws FormatException.
            get { return Convert.ToInt32(InnerValidValue.Value, CultureInfo.InvariantCulture); }
        }
        public string ValueAsString
        {
            get { return InnerValidValue.Value; }
        }
        public string Description
        {
            get { return InnerValidValue.Description; }
        }
    }
}
