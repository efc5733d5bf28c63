/*
 * Pairs a currency with an amount and formats the pair for display in the current UI culture.
 */
using SBO.DataAccess;
using SBO.Enviroment;

namespace SBO.Businesslogic
{
    public class B1Price
    {
        private readonly B1Currency _currency;
        private readonly double _price;

        public B1Price(B1Currency currency, double price)
        {
            _currency = currency;
            _price = price;
        }

        public B1Currency Currency
        {
            get { return _currency; }
        }

        public double Price
        {
            get { return _price; }
        }

        /// <summary>
        /// Formats the amount with the "N" format of the current UI culture, then a space and the
        /// currency's own string form.
        /// </summary>
        public override string ToString()
        {
            SapCultureInfo info = SapCultureInfo.GetCurrentUiCulture();

            return string.Format("{0} {1}", Price.ToString("N", info.NumberFormat), Currency);
        }
    }
}
