using System;

namespace SBO.Businesslogic.EAN
{
    public static class Ean13
	{
        /// <summary>
        /// Returns the control digit to complete a EAN-13 code
        /// </summary>
        /// <param name="eanPrefix">2-digit prefix = lasernr + land</param>
        /// <param name="number">4/5-digit nr = lasernr + m√¶rke/nr</param>
        /// <returns>1-digit control digit</returns>
        public static int CalculateControleDigit(string eanPrefix, string number)
        {
            string strEanCode = eanPrefix + number;

            // Digits are read from the right, so the weights depend on the length: the rightmost
            // digit gets 3, the next 1, and so on.
            int j = strEanCode.Length - 1;
            int mult = 1;
            int res = 0;
            int tmpInt;
            for (; j >= 0; j--)
            {
                if (mult == 3)
                {
                    mult = 1;
                }
                else
                {
                    mult = 3;
                }

                // Any character that is not a digit makes Convert.ToInt32 throw a FormatException.
                tmpInt = Convert.ToInt32(strEanCode[j].ToString());

                res += tmpInt * mult;
            }

            // The outer % 10 turns 10 into 0 when the sum is a multiple of 10. For "12", 2*3 + 1*1
            // = 7, giving 3.
            return (10 - (res % 10)) % 10;
        }
    }
}
