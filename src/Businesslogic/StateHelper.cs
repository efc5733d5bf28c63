using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class StateHelper
    {
        /// <summary>
        /// Loaded once on first use and shared by every caller until Refresh replaces it.
        /// </summary>
        private static List<State> _cachedStates;

        /// <summary>
        /// Gets the available states for a country, including its corresponding code and name.
        /// </summary>
        /// <param name="country">Country code.</param>
        /// <returns>List of states from a corresponding country</returns>
        public static List<State> GetStates(string country)
        {
            return GetStates()
                .Where(state => state.Country.ToUpperInvariant() == country.ToUpperInvariant()).ToList();
        }

        /// <summary>
        /// Get a state from a country and state code.
        /// </summary>
        /// <param name="country">Country code.</param>
        /// <param name="stateCode">State code.</param>
        /// <returns>State with information from its country, code and name.</returns>
        public static State GetState(string country, string stateCode)
        {
            // Null or empty input returns null without loading the cache.
            if (string.IsNullOrEmpty(country) || string.IsNullOrEmpty(stateCode))
            {
                return null;
            }

            // Returns null when the country has no state with that code.
            return GetStates(country)
                .FirstOrDefault(state => state.Code.ToUpperInvariant() == stateCode.ToUpperInvariant());
        }

        /// <summary>
        /// Gets the full list of available states.
        /// </summary>
        /// <returns>List of states from a corresponding country</returns>
        public static List<State> GetStates()
        {
            // A load that returns an empty list is still cached, so it is not retried until
            // Refresh.
            return _cachedStates ?? (_cachedStates = GetFromDatabase());
        }

        /// <summary>
        /// Updates the available states list.
        /// </summary>
        public static void Refresh()
        {
            // Swaps in a new list. Lists handed out earlier keep the old data.
            _cachedStates = GetFromDatabase();
        }

        private static List<State> GetFromDatabase()
        {
            const string stateQuery = "SELECT Code, Name, Country FROM OCST";
            var states = new List<State>();
            using (var recordSet = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(stateQuery))
            {
                foreach (var row in recordSet.Rows)
                {
                    // Code and Country are upper-cased at load, so the lookups only need to
                    // upper-case their arguments.
                    var state = new State(
                        row.GetValueAsString("Code").ToUpperInvariant(),
                        row.GetValueAsString("Name"),
                        row.GetValueAsString("Country").ToUpperInvariant());
                    states.Add(state);
                }
            }

            return states;
        }
    }

    public class State
    {
        public State(string code, string name, string country)
        {
            Code = code;
            Name = name;
            Country = country;
        }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Country { get; private set; }
    }
}
