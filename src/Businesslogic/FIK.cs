using System;

namespace SBO.Businesslogic
{
    public static class Fik
    {
        /// <summary>
        ///     Method to create or get the last control cif for a FIK 75 barcode number
        /// </summary>
        /// <param name="paymentRef">Reference string - IT MUST BE 15 characters</param>
        /// <returns>
        ///     Returns the lase control cif for a FIK 75 barcode number, based on a reference number.
        /// </returns>
        public static int GetFik75KontrolCifre(string paymentRef)
        {
            // Only a 15-character reference is accepted. Any non-digit character makes
            // Convert.ToInt32 throw a FormatException further down.
            if (paymentRef.Length != 15)
            {
                throw new Exception("Udregning af kontrolCifre kan kun ske på et 15-cifret PaymentRef");
            }

            var multiply = 2;
            var sum = 0;

            // The digits are walked from the rightmost one, with weights alternating 2, 1, 2, 1
            // and so on.
            for (var x = 0; x < paymentRef.Length; x++)
            {
                var multipliced = Convert.ToInt32(paymentRef.Substring(paymentRef.Length - 1 - x, 1))*multiply;

                //Når tal er 10 eller over, skal tallene plusse hinanden
                if (multipliced >= 10)
                {
                    // A product of two digits is at most 18, so summing its two characters adds
                    // its digit sum. For example, 7*2=14 adds 1+4=5.
                    var first = Convert.ToInt32(multipliced.ToString().Substring(0, 1));
                    var second = Convert.ToInt32(multipliced.ToString().Substring(1, 1));
                    sum += first + second;
                }
                else
                {
                    sum += multipliced;
                }

                //Lav 2 om til 1 og 1 om til 2
                multiply = multiply == 2 ? 1 : 2;
            }

            // For "000000000000001", the rightmost 1 is weighted by 2, so sum=2 and mod10=2. The
            // check digit is then 10-2=8.
            var mod10 = sum%10;
            int checkDigits;
            //Tjek om det er 0. Så er talt gyldigt.
            if (mod10 != 0)
            {
                //Ellers udregn...
                checkDigits = 10 - mod10;
            }
            else
            {
                // When the sum is already a multiple of 10, the check digit is 0 rather than 10,
                // which keeps the result a single digit.
                checkDigits = 0;
            }

            return checkDigits;
        }
    }
}
