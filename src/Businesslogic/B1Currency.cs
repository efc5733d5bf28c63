/*
 * Holds a currency code string that is set once by the constructor and returned unchanged by
 * ToString.
 */
namespace SBO.Businesslogic
{
    public class B1Currency
    {
        public B1Currency(string currencyCode)
        {
            CurrencyCode = currencyCode;
        }

        public string CurrencyCode { get; private set; }

        public override string ToString()
        {
            return CurrencyCode;
        }
    }
}
