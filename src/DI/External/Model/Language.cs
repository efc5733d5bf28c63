/*
 * Pairs a language code and display name with its BoSuppLangs value; ToString returns the name, so
 * a list control shows it.
 */
using SAPbobsCOM;

namespace SBO.DI.External.Model
{
    class Language
    {
        public string Code { get; }

        public string Name { get; }

        public BoSuppLangs SuppLanguage { get; }

        public Language(string code, string name, BoSuppLangs suppLanguage)
        {
            Name = name;
            SuppLanguage = suppLanguage;
            Code = code;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
