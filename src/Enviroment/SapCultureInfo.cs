/*
 * Produces formatting rules for the UI. Dates follow a .NET culture chosen from the current UI
 * language, while numbers follow the company's separator and accuracy settings.
 * GetCurrentUiCulture combines the two: it takes only DateTimeFormat from the culture and pairs it
 * with a NumberFormatInfo built from company data. So a German UI in a company that uses a dot as
 * decimal separator still formats numbers with a dot.
 */
using System.Globalization;
using SBO.AddonLogic;
using SBO.Businesslogic;

namespace SBO.Enviroment
{
    public class SapCultureInfo
    {
        /// <summary>
        /// Private, so instances come only through GetCurrentUiCulture.
        /// </summary>
        private SapCultureInfo(DateTimeFormatInfo dateTimeFormat, NumberFormatInfo numberFormat)
        {
            DateTimeFormat = dateTimeFormat;
            NumberFormat = numberFormat;
        }

        public DateTimeFormatInfo DateTimeFormat { get; }

        public NumberFormatInfo NumberFormat { get; }

        /// <summary>
        /// Builds new culture and number-format objects on every call; this class caches nothing.
        /// </summary>
        public static SapCultureInfo GetCurrentUiCulture()
        {
            var culture = GetBasicCultureInfo(Addon.CurrentRunningLanguage);
            var numberFormat = GetNumberFormat();
            return new SapCultureInfo(culture.DateTimeFormat, numberFormat);
        }

        private static NumberFormatInfo GetNumberFormat()
        {
            var companyInfo = B1CompanyInfo.GetCompanyInfo();
            // Only the separators and the currency and percent digit counts are set. Other
            // members, such as NumberDecimalDigits and the symbols, keep the culture-independent
            // defaults of a new NumberFormatInfo.
            return new NumberFormatInfo
            {
                NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator,
                CurrencyDecimalDigits = companyInfo.DecimalAndSeparators.PricesAccuracy,
                PercentDecimalDigits = companyInfo.DecimalAndSeparators.PercentAccuracy
            };
        }

        /// <summary>
        /// Maps the UI language to one specific culture name, and several languages share a name.
        /// For example, the Singapore, Cyprus and UK English variants all map to en-GB, and
        /// Spanish_La maps to es-ES just as Spanish does.
        /// </summary>
        private static CultureInfo GetBasicCultureInfo(SAPbouiCOM.BoLanguages language)
        {
            switch (language)
            {
                case SAPbouiCOM.BoLanguages.ln_Hebrew:
                    return new CultureInfo("he-IL");
                case SAPbouiCOM.BoLanguages.ln_Spanish_Ar:
                    return new CultureInfo("es-AR");
                case SAPbouiCOM.BoLanguages.ln_English:
                    return new CultureInfo("en-US");
                case SAPbouiCOM.BoLanguages.ln_Polish:
                    return new CultureInfo("pl-PL");
                case SAPbouiCOM.BoLanguages.ln_English_Sg:
                    return new CultureInfo("en-GB");
                case SAPbouiCOM.BoLanguages.ln_Spanish_Pa:
                    return new CultureInfo("es-PA");
                case SAPbouiCOM.BoLanguages.ln_English_Gb:
                    return new CultureInfo("en-GB");
                case SAPbouiCOM.BoLanguages.ln_German:
                    return new CultureInfo("de-DE");
                case SAPbouiCOM.BoLanguages.ln_Serbian:
                    return new CultureInfo("sr-SP-Latn");
                case SAPbouiCOM.BoLanguages.ln_Danish:
                    return new CultureInfo("da-DK");
                case SAPbouiCOM.BoLanguages.ln_Norwegian:
                    return new CultureInfo("nb-NO");
                case SAPbouiCOM.BoLanguages.ln_Italian:
                    return new CultureInfo("it-IT");
                case SAPbouiCOM.BoLanguages.ln_Hungarian:
                    return new CultureInfo("hu-HU");
                case SAPbouiCOM.BoLanguages.ln_Dutch:
                    return new CultureInfo("nl-NL");
                case SAPbouiCOM.BoLanguages.ln_Finnish:
                    return new CultureInfo("fi-FI");
                case SAPbouiCOM.BoLanguages.ln_Greek:
                    return new CultureInfo("el-GR");
                case SAPbouiCOM.BoLanguages.ln_Portuguese:
                    return new CultureInfo("pt-PT");
                case SAPbouiCOM.BoLanguages.ln_Swedish:
                    return new CultureInfo("sv-SE");
                case SAPbouiCOM.BoLanguages.ln_English_Cy:
                    return new CultureInfo("en-GB");
                case SAPbouiCOM.BoLanguages.ln_French:
                    return new CultureInfo("fr-FR");
                case SAPbouiCOM.BoLanguages.ln_Spanish:
                    return new CultureInfo("es-ES");
                case SAPbouiCOM.BoLanguages.ln_Russian:
                    return new CultureInfo("ru-RU");
                case SAPbouiCOM.BoLanguages.ln_Spanish_La:
                    return new CultureInfo("es-ES");
                case SAPbouiCOM.BoLanguages.ln_Czech_Cz:
                    return new CultureInfo("cs-CZ");
                case SAPbouiCOM.BoLanguages.ln_Slovak_Sk:
                    return new CultureInfo("sk-SK");
                case SAPbouiCOM.BoLanguages.ln_Korean_Kr:
                    return new CultureInfo("ko-KR");
                case SAPbouiCOM.BoLanguages.ln_Portuguese_Br:
                    return new CultureInfo("pt-BR");
                case SAPbouiCOM.BoLanguages.ln_Japanese_Jp:
                    return new CultureInfo("ja-JP");
                case SAPbouiCOM.BoLanguages.ln_Turkish_Tr:
                    return new CultureInfo("tr-TR");
                case SAPbouiCOM.BoLanguages.ln_TrdtnlChinese_Hk:
                // Both language values fall through to the same zh-CN culture.
                case SAPbouiCOM.BoLanguages.ln_Chinese:
                    return new CultureInfo("zh-CN");
                // Any language without its own case gets en-US, the same as English.
                default:
                    return new CultureInfo("en-US");
            }
        }
    }
}
