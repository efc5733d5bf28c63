/*
 * Looks up the name of a form type for a language. On first use it loads one ObjectNameTranslation
 * per language code from the OLNG table and caches them in a static dictionary for all later
 * calls. A missing language defaults to code 3. An unknown language or form type returns an error
 * text instead of throwing.
 */
using System;
using System.Collections.Generic;

using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class TranslationHelper
    {
        private static Dictionary<int?, ObjectNameTranslation> _formTranslations;

        private static Dictionary<int?, ObjectNameTranslation> GetObjectNameFromFormTypeAndLangCodeFromDataBase()
        {
            var ObjectNameTranslations = new Dictionary<int?, ObjectNameTranslation>();

            var dataLayerCommand = new DataLayerCommand("SELECT Code, SysLang FROM OLNG");
                
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand))
            {
                foreach (var row in reader.Rows)
                {
                    var langCode = row.GetValueAsInteger(0);

                    // When codes repeat, only the first row's SysLang is kept.
                    if (!ObjectNameTranslations.ContainsKey(langCode))
                    {
                        var sysLang = row.GetValueAsInteger(1);
                        ObjectNameTranslations.Add(langCode, new ObjectNameTranslation(sysLang));
                    }
                }
            }

            return ObjectNameTranslations;
        }

        public static string GetObjectNameFromFormTypeAndLangCode(string formType, int? langCode)
        {
            // The translations are loaded once, so later database changes are not seen.
            if (_formTranslations == null)
            {
                _formTranslations = GetObjectNameFromFormTypeAndLangCodeFromDataBase();
            }

            if (!langCode.HasValue)
            {
                langCode = 3;
            }

            if (_formTranslations.ContainsKey(langCode))
            {
                var translation = _formTranslations[langCode];

                // The form type is upper-cased with the invariant culture before the lookup, and a
                // null formType throws here.
                if (translation.FormTypes.ContainsKey(formType.ToUpperInvariant()))
                {
                    return translation.FormTypes[formType.ToUpperInvariant()];
                }
            }

            return $"Unknown langcode: {langCode}";
        }
    }
}
