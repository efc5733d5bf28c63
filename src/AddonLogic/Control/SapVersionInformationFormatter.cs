/*
 * Turns the SboVersion.Raw enum value into readable text by reformatting the enum member's name.
 * It falls back to the raw value when no name is found or formatting fails.
 */
using SBO.Enviroment;
using System;

namespace SBO.AddonLogic.Control
{
    public class SapVersionInformationFormatter
    {
        public string GetCurrentSapVersionInformationInHumanReadableLanguage()
        {
            var currentVersion = SboVersion.Raw;
            try
            {
                // Enum.GetName returns null for a value with no named member, which leads to the
                // plain ToString fallback below.
                var currentVersionString = Enum.GetName(typeof(SboVersionRaw), currentVersion);

                if (!string.IsNullOrWhiteSpace(currentVersionString))
                {
                    // Digit pairs and triples gain a dot, the SBO prefix is dropped and PL gets a
                    // leading space, so a name such as SBO92PL05 would become "9.2 PL05". The
                    // replacements run in the listed order over the whole string. None of the 90
                    // to 99 rules match inside 100 to 129, so those numbers reach their own rules
                    // intact.
                    return currentVersionString.ToUpperInvariant()
                            .Replace("90", "9.0")
                            .Replace("91", "9.1")
                            .Replace("92", "9.2")
                            .Replace("93", "9.3")
                            .Replace("94", "9.4")
                            .Replace("95", "9.5")
                            .Replace("96", "9.6")
                            .Replace("97", "9.7")
                            .Replace("98", "9.8")
                            .Replace("99", "9.9")
                            .Replace("100", "10.0")
                            .Replace("101", "10.1")
                            .Replace("102", "10.2")
                            .Replace("103", "10.3")
                            .Replace("104", "10.4")
                            .Replace("105", "10.5")
                            .Replace("106", "10.6")
                            .Replace("107", "10.7")
                            .Replace("108", "10.8")
                            .Replace("109", "10.9")
                            .Replace("110", "11.0")
                            .Replace("111", "11.1")
                            .Replace("112", "11.2")
                            .Replace("113", "11.3")
                            .Replace("114", "11.4")
                            .Replace("115", "11.5")
                            .Replace("116", "11.6")
                            .Replace("117", "11.7")
                            .Replace("118", "11.8")
                            .Replace("119", "11.9")
                            .Replace("120", "12.0")
                            .Replace("121", "12.1")
                            .Replace("122", "12.2")
                            .Replace("123", "12.3")
                            .Replace("124", "12.4")
                            .Replace("125", "12.5")
                            .Replace("126", "12.6")
                            .Replace("127", "12.7")
                            .Replace("128", "12.8")
                            .Replace("129", "12.9")
                            .Replace("SBO", "")
                            .Replace("PL", " PL");
                }

                // For an unnamed value, ToString gives the number itself.
                return currentVersion.ToString();
            }
            catch (Exception)
            {
                return currentVersion.ToString();
            }
        }
    }
}
