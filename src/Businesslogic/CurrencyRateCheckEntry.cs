/*
 * A currency code and a calendar day, compared and hashed on both so entries can be deduplicated
 * with Distinct and subtracted with Except.
 */
using System;


namespace SBO.Businesslogic
{
    public class CurrencyRateCheckEntry : IEquatable<CurrencyRateCheckEntry>
    {
        public string Currency { get;  }
        public DateTime Date { get;  }

        public CurrencyRateCheckEntry(string currency, DateTime date)
        {
            Currency = currency;
            // Drops the time part, so entries for 10:30 and 18:00 on the same day are equal.
            Date = date.Date;
        }

        public bool Equals(CurrencyRateCheckEntry other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Currency codes are compared ordinally and case-sensitively.
            return string.Equals(Currency, other.Currency) && Date.Equals(other.Date);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CurrencyRateCheckEntry)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines both hashes, with a null currency counting as 0; unchecked lets the
                // multiplication wrap on overflow instead of throwing.
                return ((Currency != null ? Currency.GetHashCode() : 0) * 397) ^ Date.GetHashCode();
            }
        }
    }
}
