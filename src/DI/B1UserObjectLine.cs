/*
 * Wraps one DI API GeneralData row and gives typed access to its fields by field id. Setters pass
 * values straight through. Getters read the raw value and convert it with the invariant culture.
 * The indexer hands out a B1UserObjectField bound to this line, and Child wraps a named child
 * table of the row.
 */
using System;
using System.Globalization;
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectLine
    {
        private readonly GeneralData _innerGeneralData;

        internal GeneralData InnerGeneralData
        {
            get
            {
                return _innerGeneralData;
            }
        }

        public B1UserObjectLine(GeneralData innerGeneralData)
        {
            _innerGeneralData = innerGeneralData;
        }

        /// <summary>
        /// The overload is chosen at compile time from the argument type, and every overload writes
        /// through to the same GeneralData without conversion.
        /// </summary>
        internal void SetProperty(string fieldUid, string value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, int value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, double value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, DateTime value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, object value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal string GetPropertyAsString(string fieldUid)
        {
            // Uses the raw value's own ToString, so numbers and dates come back formatted in the
            // current thread culture, unlike the invariant conversions below.
            return _innerGeneralData.GetProperty(fieldUid).ToString();
        }

        internal object GetPropertyAsObject(string fieldUid)
        {
            return _innerGeneralData.GetProperty(fieldUid);
        }

        internal int GetPropertyAsInteger(string fieldUid)
        {
            // Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5 gives
            // 2 and 3.5 gives 4. A string value such as "12" is parsed with invariant rules.
            var ret = Convert.ToInt32(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
            return ret;
        }

        internal double GetPropertyAsDouble(string fieldUid)
        {
            return Convert.ToDouble(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        internal DateTime GetPropertyAsDateTime(string fieldUid)
        {
            return Convert.ToDateTime(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        public B1UserObjectField this[string fieldUid]
        {
            get
            {
                // Each access builds a new B1UserObjectField over this line, so no field object is
                // cached.
                return new B1UserObjectField(this, fieldUid);
            }
        }

        internal B1UserObjectChild Child(string lineUid)
        {
            return new B1UserObjectChild(_innerGeneralData.Child(lineUid));
        }
    }
}
