namespace SBO.DI
{
    using System;
    using SBO.Businesslogic;

    /// <summary>
    /// Holds one value of a fixed set of types, with Type recording which constructor stored it.
    /// </summary>
    public class FieldValue
    {
        public FieldValueType Type { get; }

        /// <summary>
        /// Stored boxed, while the getters below convert or cast it without looking at Type.
        /// </summary>
        private object Value { get; }

        public FieldValue(string value)
        {
            Type = FieldValueType.String;
            Value = value;
        }

        public FieldValue(int value)
        {
            Type = FieldValueType.Integer;
            Value = value;
        }

        public FieldValue(double value)
        {
            Type = FieldValueType.Double;
            Value = value;
        }
        public FieldValue(decimal value)
        {
            Type = FieldValueType.Decimal;
            Value = value;
        }

        public FieldValue(DateTime value)
        {
            Type = FieldValueType.DateTime;
            Value = value;
        }
        public FieldValue(B1Time value)
        {
            Type = FieldValueType.B1Time;
            Value = value;
        }
        public FieldValue(bool value)
        {
            Type = FieldValueType.Boolean;
            Value = value;
        }

        public object GetValueAsObject()
        {
            return Value;
        }

        public string GetValueAsString()
        {
            // A FieldValue built from a null string throws here, because ToString is called on the
            // stored value.
            return Value.ToString();
        }

        public DateTime GetValueAsDateTime()
        {
            // A string value is parsed in invariant-culture format, while a stored int or double
            // throws InvalidCastException.
            return Convert.ToDateTime(Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public int GetValueAsInteger()
        {
            // A stored double is rounded to the nearest even integer, so 2.5 gives 2 and 3.5 gives
            // 4.
            return Convert.ToInt32(Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble()
        {
            return Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
        public decimal GetValueAsDecimal()
        {
            // Goes through the double getter first, so every value passes through double before
            // becoming decimal.
            return Convert.ToDecimal((object)GetValueAsDouble(), System.Globalization.CultureInfo.InvariantCulture);
        }
        public B1Time GetValueAsB1Time()
        {
            // A direct unbox, so any other stored type throws InvalidCastException instead of
            // converting.
            return (B1Time)Value;
        }
        public bool GetValueAsBoolean()
        {
            // A direct unbox as well, so a string such as "true" is not parsed.
            return (bool)Value;
        }

        public override string ToString()
        {
            return $@"Type: {Type} - Value: {GetValueAsObject()}";
        }
    }
}
