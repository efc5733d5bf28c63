using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic {
    /// <summary>
    ///     Helper class used to translate the Language codes into the short names like: _1, _2
    /// </summary>
    public class LanguageHelper
    {
        /// <summary>
        ///     The _cached languages.
        /// </summary>
        private Dictionary<int, Language> _cachedLanguages;

        /// <summary>
        /// Method to return a dictionary of all the languages
        /// Used to correctly get the user selected language in a LATIN SQL table.
        ///    </summary>
        ///  /// <returns>
        ///    <para>
        ///     <see cref="Dictionary{TKey,TValue}" /> .
        ///    </para>
        /// </returns>
        public Dictionary<int, Language> GetLanguages()
        {
            // The first call loads and keeps the list for this instance, so languages added to the
            // database later are not seen until a new LanguageHelper is created.
            return _cachedLanguages ?? (_cachedLanguages = GetFromDatabase());
        }

        /// <summary>
        ///     The get from database.
        /// </summary>
        /// <returns>
        ///     The <see cref="Dictionary" /> .
        /// </returns>
        private Dictionary<int, Language> GetFromDatabase()
        {
            // ToDictionary throws on a duplicate Code, so this relies on Code being unique in
            // OLNG.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Language>().ToDictionary(x => x.Code, x => x);
        }
    }
}
