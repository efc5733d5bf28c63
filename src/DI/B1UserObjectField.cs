/*
 * Gives typed access to one named field of a UDO record or line. Each getter and setter goes
 * straight to the record's property methods, so values are read and written live rather than
 * cached.
 */
using System;
using System.Globalization;

namespace SBO.DI
{
    public class B1UserObjectField
    {
        private readonly B1UserObjectLine _innerGeneralData;

        private readonly string _fieldUid;

        public B1UserObjectField(B1UserObjectLine generalData, string fieldUid)
        {
            _innerGeneralData = generalData;
            _fieldUid = fieldUid;
        }

        public object ValueAsObject
        {
            get { return _innerGeneralData.GetPropertyAsObject(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        public string ValueAsString
        {
            get { return _innerGeneralData.GetPropertyAsString(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        /// <summary>
        /// Only "Y" in any case reads as true; "N", an empty string or any other text reads as
        /// false. Writing stores "Y" or "N".
        /// </summary>
        public bool ValueAsBoolean
        {
            get { return _innerGeneralData.GetPropertyAsString(_fieldUid).ToUpperInvariant() == "Y"; }
            set { _innerGeneralData.SetProperty(_fieldUid, value ? "Y" : "N"); }
        }

        public int ValueAsInteger
        {
            get { return _innerGeneralData.GetPropertyAsInteger(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        public double ValueAsDouble
        {
            get { return _innerGeneralData.GetPropertyAsDouble(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        /// <summary>
        /// Decimals go through double using invariant culture, so only double precision is kept.
        /// For example, 0.1m is stored as the double 0.1 and read back through Convert.ToDecimal.
        /// </summary>
        public decimal ValueAsDecimal
        {
            get { return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture); }
            set { ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        }

        public DateTime ValueAsDateTime
        {
            get { return _innerGeneralData.GetPropertyAsDateTime(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

    }
}
