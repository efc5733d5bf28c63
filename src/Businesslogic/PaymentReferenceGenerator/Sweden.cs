namespace SBO.Businesslogic.PaymentReferenceGenerator
{
    /// <summary>
    /// Builds Swedish OCR payment references: the document number, then a length digit, then a Luhn
    /// style check digit, so the result is always two characters longer than the number.
    /// </summary>
    public static class Sweden
    {
        // The number of control characters added to a reference.
        private const int Numberofcontrolchars = 2;

        /// <summary>
        /// Method for generating Swedish OCR-numbers
        /// </summary>
        /// <param name="docNum">The doc num to generate payment reference on</param>
        /// <returns>The generated payment reference</returns>
        public static string GenerateReference(int docNum)
        {
            // The length digit must be appended before the check digit, because the check digit
            // covers it; reversing the order gives a reference that fails validation.
            return CalculateModulusControlChar(AddLenghtControlChar(docNum.ToString()));
        }

        /// <summary>
        /// Calculates the Modulus control character of an OCR ID.
        /// </summary>
        /// <param name="referenceWithLenghtControlChar">The reference, including the lenght control char.</param>
        /// <returns>The OCR ID, including both the lenght control char, and the Modulus control character</returns>
        private static string CalculateModulusControlChar(string referenceWithLenghtControlChar)
        {
            // Example for docNum 123: length digit 5 gives 1235; from the right the weights
            // 2,1,2,1 give 10→1, 3, 4, 1, sum 9, check digit 1, result 12351.
            var weightedtMultiplySum = 0;
            var charArr = referenceWithLenghtControlChar.ToCharArray();
            var factor = 2;
            for (var i = charArr.Length - 1; i >= 0; i--)
            {
                //Convert the char to a number
                var weight = System.Convert.ToInt32(charArr[i].ToString());

                //Multiply the number with 1, or 2.
                var toAdd = weight * factor;

                //if the multiplyer became more than 10, sum the digits.
                if (toAdd < 10)
                    weightedtMultiplySum += toAdd;
                else
                {
                    //Get first and second digit
                    var firstDigit = System.Convert.ToInt32(toAdd.ToString().Substring(0, 1));
                    // Products are at most 9*2 = 18, so any product of 10 or more has exactly two
                    // digits here.
                    var SecondDigit = System.Convert.ToInt32(toAdd.ToString().Substring(1, 1));

                    //Sum the result of it digits into the weightedtMultiplySum
                    weightedtMultiplySum = weightedtMultiplySum + firstDigit + SecondDigit;
                }

                //Flip the factor
                if (factor == 1)
                    factor++;
                else
                    factor--;
            }

            // The control charachter is calculated by subtracting the last digit
            // in weightedtMultiplySum from 10.
            int ctrlChar;

            //Find the nearest greater 10-multiplum.
            var newCtrl = weightedtMultiplySum;
            // When the sum already ends in 0 the loop does not run and the check digit is 0, so
            // the digit always stays in 0..9.
            while (newCtrl%10 != 0)
                newCtrl++;

            //Subtract weightedtMultiplySum from it.
            ctrlChar = newCtrl - weightedtMultiplySum;

            //Add the control char and return.
            return referenceWithLenghtControlChar + ctrlChar;
        }

        /// <summary>
        /// Calculates the lenght control character value of an OCR ID.
        /// If lenght is 9, control digit 9 is inserted as an additional
        /// digit even though the value would suggest 19 
        /// (which is how it's done to all id's with another lenght)
        /// </summary>
        /// <param name="referenceWithoutControlChars">The reference, excluding the lenght control char.</param>
        /// <returns>The OCR ID, including the lenght control char</returns>
        private static string AddLenghtControlChar(string referenceWithoutControlChars)
        {
            //Compensate for the fact that we need 2 controlchars.
            var lenghtControlValue = referenceWithoutControlChars.Length + Numberofcontrolchars;

            //Remove all but the last digit
            while (lenghtControlValue >= 10)
                lenghtControlValue = lenghtControlValue - 10;

            // Only the last digit of length plus two is kept, so a 9 digit number gives length 11
            // and appends 1, and an 8 digit number appends 0.
            referenceWithoutControlChars = referenceWithoutControlChars + lenghtControlValue;

            return referenceWithoutControlChars;
        }
    }
}
