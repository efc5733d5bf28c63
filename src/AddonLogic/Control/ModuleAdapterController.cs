/*
 * Sets the add-on module's generated translation class to the culture that matches the running SAP
 * Business One client language. It searches the calling module's assembly for a type whose full
 * name ends with "LRF.TRANSLATION" in any letter case. The client language from
 * Addon.CurrentRunningLanguage is mapped to a .NET culture name, and that culture is assigned to
 * the type's static Culture property through reflection. A module without such a type is left
 * untouched.
 */
using SAPbouiCOM;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace SBO.AddonLogic.Control
{
    static class ModuleAdapterController
    {
        internal static void FindAndApplyLanguages(IModule callingModule)
        {
            var assembly = Assembly.GetAssembly(callingModule.GetType());
            // If several types end with this name, the first one in GetTypes order is used.
            Type translationType = assembly.GetTypes().FirstOrDefault(x => x.FullName != null && x.FullName.ToUpperInvariant().EndsWith("LRF.TRANSLATION"));

            if (translationType != null)
            {
                // Any language without a case below stays on "en".
                string cultureName = "en";

                switch (Addon.CurrentRunningLanguage)
                {
                    case BoLanguages.ln_Spanish_Ar:
                    case BoLanguages.ln_Spanish_Pa:
                    case BoLanguages.ln_Spanish:
                    case BoLanguages.ln_Spanish_La:
                        cultureName = "es";
                        break;

                    case BoLanguages.ln_Hebrew:
                        cultureName = "he";
                        break;

                    case BoLanguages.ln_Polish:
                        cultureName = "pl";
                        break;

                    case BoLanguages.ln_German:
                        cultureName = "de";
                        break;

                    case BoLanguages.ln_Serbian:
                        cultureName = "sr";
                        break;

                    case BoLanguages.ln_Danish:
                        cultureName = "da";
                        break;

                    case BoLanguages.ln_Norwegian:
                        cultureName = "no";
                        break;

                    case BoLanguages.ln_Italian:
                        cultureName = "it";
                        break;

                    case BoLanguages.ln_Hungarian:
                        cultureName = "hu";
                        break;

                    case BoLanguages.ln_Chinese:
                        cultureName = "zh-CHS";
                        break;

                    case BoLanguages.ln_TrdtnlChinese_Hk:
                        cultureName = "zh-CHT";
                        break;

                    case BoLanguages.ln_Dutch:
                        cultureName = "nl";
                        break;

                    case BoLanguages.ln_Finnish:
                        cultureName = "fi";
                        break;

                    case BoLanguages.ln_Greek:
                        cultureName = "el";
                        break;

                    case BoLanguages.ln_Portuguese:
                        cultureName = "pt";
                        break;

                    case BoLanguages.ln_Portuguese_Br:
                        cultureName = "pt-br";
                        break;

                    case BoLanguages.ln_Swedish:
                        cultureName = "sv";
                        break;

                    case BoLanguages.ln_French:
                        cultureName = "fr";
                        break;

                    case BoLanguages.ln_Russian:
                        cultureName = "ru";
                        break;

                    // Czech and Slovak share the Czech resources.
                    case BoLanguages.ln_Czech_Cz:
                    case BoLanguages.ln_Slovak_Sk:
                        cultureName = "cs";
                        break;

                    case BoLanguages.ln_Korean_Kr:
                        cultureName = "ko";
                        break;

                    case BoLanguages.ln_Japanese_Jp:
                        cultureName = "ja";
                        break;

                    case BoLanguages.ln_Turkish_Tr:
                        cultureName = "tr";
                        break;
                }

                var cultureInfo = new CultureInfo(cultureName);
                
                // With tryParents false, GetResourceSet returns null when no resources exist for
                // exactly this culture. For example, "pt-br" without its own resources falls back
                // to "en", not to "pt".
                if (cultureName != "en" && new ResourceManager(translationType).GetResourceSet(cultureInfo, true, false) == null)
                {
                    cultureInfo = new CultureInfo("en");
                }
                
                // Public and non-public static properties are both searched, because generated
                // resource classes can declare Culture as internal.
                PropertyInfo culturePropertyInfo = translationType.GetProperty("Culture", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

                if (culturePropertyInfo == null)
                {
                    // Throws when the type has no static Culture property, which ends the module's
                    // language setup.
                    throw new Exception("Culture for translation was not found. Please make sure that your translation file is an embedded resource and valid.");
                }

                // The target is null because the property is static; later lookups through the
                // class use the new culture.
                culturePropertyInfo.SetValue(null, cultureInfo, null);
            }
        }
    }
}
