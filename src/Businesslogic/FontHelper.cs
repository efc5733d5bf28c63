/*
 * Scales a size designed for the default font size of 10 to the client's configured font size.
 */
using SBO.Enviroment;
using System;

namespace SBO.Businesslogic
{
    public static class FontHelper
    {
        public static int CorrectForFontSize(int wantedSizeInDefaultFont)
        {
            var currentFont = ClientConfiguration.CurrentConfiguration.FontSize;
            const int defaultFontSize = 10;
            if (defaultFontSize != currentFont)
            {
                // For example, at font size 12 the factor is 1.2, so 100 becomes 120;
                // Convert.ToInt32 rounds halves to the nearest even number.
                var difference = Convert.ToDouble(currentFont) / Convert.ToDouble(defaultFontSize);

                wantedSizeInDefaultFont = Convert.ToInt32(wantedSizeInDefaultFont * difference);
            }

            return wantedSizeInDefaultFont;
        }
    }
}
