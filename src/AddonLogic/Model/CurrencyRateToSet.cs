using System;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents a currency rate to set
    /// </summary>
    internal class CurrencyRateToSet
    {
        /// <summary>
        ///     Initializes the currency rate
        /// </summary>
        /// <param name="date">Date of the currency rate</param>
        /// <param name="currency">Currency of the rate</param>
        /// <param name="rate">The currency rate</param>
        public CurrencyRateToSet(DateTime date, string currency, decimal rate)
        {
            // Immutable; every value is fixed at construction.
            Date = date;
            Currency = currency;
            // Decimal avoids the rounding that float or double would add to exchange rates.
            Rate = rate;
        }

        /// <summary>
        ///     The date of the currency rate
        /// </summary>
        public DateTime Date { get; }

        /// <summary>
        ///     The currency of the rate
        /// </summary>
        public string Currency { get; }

        /// <summary>
        ///     The currency rate
        /// </summary>
        public decimal Rate { get; }
    }
}
