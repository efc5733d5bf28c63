/*
 * Captures company name, database name, localization and a connection test of the configured
 * database information once, at construction, and renders them as a database XML element for the
 * statistics document.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using Database = SBO.Feedback.Model.Database;

namespace SBO.Feedback.Control
{
    internal class DatabaseController
    {
        private readonly Database _database;

        public DatabaseController()
        {
            var companyName = Addon.CurrentCompanyName;
            var databaseName = Addon.CurrentDatabaseName;
            var localization = Addon.CurrentDatabaseLocalization;

            var addons = new List<string>();

            var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
            DatabaseInformationConnectionResult canConnect =null;
            // The connection test only runs when a database user name is configured; a blank or
            // whitespace name yields a failed result with the reason No user-name, without
            // attempting a connection.
            if (string.IsNullOrWhiteSpace(databaseInformation.DatabaseUsername))
            {
                canConnect=new DatabaseInformationConnectionResult(false, "No user-name");
            }
            else
            {
             canConnect = DatabaseInformationController.CanConnect(databaseInformation);
               }

            _database = new Database(databaseName, companyName, localization, canConnect, addons);
        }
      
        private const string DatabaseRoot = "database";

        private const string DatabaseName = "databaseName";
        private const string CompanyName = "companyName";
        private const string Localization = "localization";
        private const string DbInfoSet = "dbInfoSet";

        private const string Addons = "addons";
        private const string AddonCount = "addonCount";

        public XElement GetAsXElement()
        {
            var databaseRoot = new XElement(DatabaseRoot);

            databaseRoot.Add(new XElement(DatabaseName, _database.DatabaseName));
            databaseRoot.Add(new XElement(CompanyName, _database.CompanyName));
            databaseRoot.Add(new XElement(Localization, _database.Localization));
            // Booleans are written as Y or N, matching the other controllers of the statistics
            // document.
            databaseRoot.Add(new XElement(DbInfoSet, (_database.DbInfoSet ? "Y" : "N")));

            // Addon names are joined with semicolons, e.g. A and B give A;B, and addonCount
            // repeats the list length, so an empty list yields an empty element and 0.
            databaseRoot.Add(new XElement(Addons, string.Join(";", _database.Addons.ToArray())));
            databaseRoot.Add(new XElement(AddonCount, _database.Addons.Count));

            return databaseRoot;
        }

       
    }
}
