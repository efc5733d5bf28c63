/*
 * Snapshots the SAP version and the current database type when constructed and writes them as a
 * customer XML element for the statistics document.
 */
using System.Xml.Linq;
using SBO.AddonLogic;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    internal class CustomerController
    {
        #region Constants

        private const string CustomerRoot = "customer";
        private const string SboVersionRaw = "sboVersionRaw";
        private const string SboVersionMajor = "sboVersionMajor";
        private const string DatabaseType = "databaseType";

        #endregion

        private readonly Customer _customer;

        public CustomerController()
        {
            // Stays empty when reading the database type throws, so the databaseType element is
            // then empty while the version elements are still written.
            var serverType = string.Empty;
            
            // just assume that an Exception is caused by an missing connection
            try
            {
                serverType = Addon.CurrentDatabaseType.ToString();
            }
            catch
            {
                //ignored
            }
            
            _customer = new Customer(Addon.CachedStartupInformation.SapVersionMajor, Addon.CachedStartupInformation.SapVersionRaw, serverType);
        }

        public XElement GetAsXElement()
        {
            var customerRoot = new XElement(CustomerRoot);

            // The major version is turned into text with ToString; the raw version is written as
            // stored.
            customerRoot.Add(new XElement(SboVersionMajor, _customer.SboVersionMajor.ToString()));
            customerRoot.Add(new XElement(SboVersionRaw, _customer.SboVersionRaw));
            customerRoot.Add(new XElement(DatabaseType, _customer.DatabaseType));

            return customerRoot;
        }
    }
}
