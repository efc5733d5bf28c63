/*
 * Wraps a UserDataSource and exposes its ValueEx string as typed values. Numbers are converted
 * with the invariant culture in both directions, so the decimal separator is always "." whatever
 * the machine's locale. An empty string reads as 0, DateTime.MinValue or false instead of failing
 * to parse. Decimals pass through double, booleans are stored as "Y"/"N", and dates are stored as
 * yyyyMMdd text.
 */
using System;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1UserDatasource
    {
        private readonly UserDataSource _innerUds;

        public B1UserDatasource( UserDataSource innerUds)
        {
            _innerUds = innerUds;
        }

        public UserDataSource InnerUds
        {
            get { return _innerUds; }
        }

        public string Uid
        {
            get
            {
                return _innerUds.UID;
            }
        }

        public int Length
        {
            get
            {
                return _innerUds.Length;
            }
        }

        public BoDataType DataType
        {
            get
            {
                return _innerUds.DataType;
            }
        }

        public string ValueAsString
        {
            get
            {
                return _innerUds.ValueEx;
            }
            set
            {
                _innerUds.ValueEx = value;
            }
        }

        public int ValueAsInteger
        {
            get
            {
                // Only the empty string is special; whitespace or non-numeric text throws
                // FormatException, and numbers outside the int range throw OverflowException.
                if(_innerUds.ValueEx != string.Empty)
                {
                    return Convert.ToInt32(_innerUds.ValueEx, CultureInfo.InvariantCulture);
                }
                return 0;
            }
            set
            {
                // Invariant formatting writes negative numbers with a plain leading "-" and no
                // group separators.
                _innerUds.ValueEx = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public double ValueAsDouble
        {
            get
            {
                if (_innerUds.ValueEx != string.Empty)
                {
                    // "12.5" reads as 12.5 even where the local culture uses a comma as decimal
                    // separator.
                    return Convert.ToDouble(_innerUds.ValueEx, CultureInfo.InvariantCulture);
                }
                return 0;
            }
            set
            {
                _innerUds.ValueEx = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public decimal ValueAsDecimal
        {
            get
            {
                // The value goes through double, so an empty string gives 0 and the precision is
                // that of a double rather than a decimal.
                return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture);
            }
            set
            {
                // Stored as the invariant text of the double, so the written form is whatever
                // double formatting produces for that number.
                ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        public bool ValueAsBoolean
        {
            get
            {
                // Only an exact "Y" is true; "y", "N", an empty string or any other text reads as
                // false.
                return _innerUds.ValueEx == "Y";
            }
            set
            {
                _innerUds.ValueEx = (value) ? "Y" : "N";
            }
        }

        public DateTime ValueAsDateTime
        {
            get
            {
                if (_innerUds.ValueEx != string.Empty)
                {
                    // The text must be exactly eight digits of year, month and day with no
                    // separators; any other form throws FormatException.
                    return DateTime.ParseExact(_innerUds.ValueEx, "yyyyMMdd", CultureInfo.InvariantCulture);
                }
                return DateTime.MinValue;
            }
            set
            {
                // The time of day is dropped on write, so reading back gives midnight of the same
                // day.
                _innerUds.ValueEx = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }
        }
    }
}
