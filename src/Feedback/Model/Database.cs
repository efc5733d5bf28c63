/*
 * Describes one database by its names, localization and the other add-ons, keeping only the
 * CanConnect flag from the connection result.
 */
using System.Collections.Generic;
using SBO.AddonLogic.Model;

namespace SBO.Feedback.Model
{
    internal class Database
    {
        internal string DatabaseName { get; }

        internal string CompanyName { get; }

        internal string Localization { get; }

        internal List<string> Addons { get; }

        internal bool DbInfoSet { get; }

        public Database(string databaseName, string companyName, string localization, DatabaseInformationConnectionResult canConnect, List<string> otherAddons)
        {
            DatabaseName = databaseName;
            CompanyName = companyName;
            Localization = localization;
            // Stores the caller's list itself, so later changes to that list show here.
            Addons = otherAddons;
            // CanConnect is read at once, so a null result throws here.
            DbInfoSet = canConnect.CanConnect;
        }
    }
}
