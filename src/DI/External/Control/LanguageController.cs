/*
 * Converts between two-letter language codes and SAP BoSuppLangs values using a fixed list of
 * seven languages. Every method builds a fresh list and searches it, ignoring case when matching
 * codes.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI.External.Model;

namespace SBO.DI.External.Control
{
	internal static class LanguageController
	{
		public static List<Language> GetSupportedLanguages()
		{
			return new List<Language>
			{
				new Language("GB", "English", BoSuppLangs.ln_English),
				new Language("DK", "Danish", BoSuppLangs.ln_Danish),
				new Language("DE", "German", BoSuppLangs.ln_German),
				new Language("FR", "French", BoSuppLangs.ln_French),
				new Language("ES", "Spanish", BoSuppLangs.ln_Spanish),
				new Language("SE", "Swedish", BoSuppLangs.ln_Swedish),
				new Language("NO", "Norwegian", BoSuppLangs.ln_Norwegian)
			};
		}

		public static BoSuppLangs GetSapValueFromCode(string code)
		{
			// The match ignores case, so "dk" finds Danish. A null code throws
			// NullReferenceException on ToUpperInvariant.
			var language = GetSupportedLanguages().FirstOrDefault(x => x.Code.ToUpperInvariant() == code.ToUpperInvariant()); ;

			// An unknown code falls back to English rather than failing. For example, "IT" gives
			// ln_English.
			return language == null ? BoSuppLangs.ln_English : language.SuppLanguage;
		}

		public static string GetCodeFromSapValue(BoSuppLangs language)
		{
			var langaugeModel = GetSupportedLanguages().FirstOrDefault(x => x.SuppLanguage == language);

			// Returns null for any BoSuppLangs value that is not in the list.
			return langaugeModel != null ? langaugeModel.Code : null;
		}

		public static Language GetLangaugeFromCode(string language)
		{
			// Returns null instead of a default when no code matches.
			return GetSupportedLanguages().FirstOrDefault(x => x.Code.ToUpperInvariant() == language.ToUpperInvariant());
		}
	}
}
