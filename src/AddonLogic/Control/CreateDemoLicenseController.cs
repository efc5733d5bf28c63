/*
 * Wraps the portal web API used for demo licensing: two lookups return id-to-name dictionaries for
 * countries and partner customers, one returns the customer id known for an installation, and one
 * posts a demo activation. Each call exchanges JSON through DataContractJsonSerializer, with
 * responses read by DeserializeObject and request bodies built by CreateJsonFromObject. The class
 * keeps no state between calls, so they can run in any order. OpenForm in the form file asks for
 * the customer id first and fetches the lookups only when that yields nothing.
 */
#region

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using SBO.AddonLogic.Model;

#endregion

namespace SBO.AddonLogic.Control
{
    internal class CreateDemoLicenseController
    {
        /// <summary>
        /// Keys are the country ids turned into strings so the result can feed a combo box's valid
        /// values directly; ToDictionary throws if the portal returns the same id twice.
        /// </summary>
        public Dictionary<string, string> GetCountries()
        {
            HttpStatusCode status;
            string response = HttpElderixPortalServiceHelper.SendRequest("https://portal.vendor.example/api/portalapi/GetCountries",
                                                                       null,
                                                                       out status,
                                                                       "text/json");
            var countriesCollection = DeserializeObject<PortalCountriesCollection>(response);
            return countriesCollection.Countries.ToDictionary(x => x.Id.ToString(), y => y.Name);
        }

        /// <summary>
        /// Works like GetCountries, but the response is deserialized as a bare JSON list rather
        /// than a wrapper object with a collection property.
        /// </summary>
        public Dictionary<string, string> GetPartners()
        {
            HttpStatusCode status;
            string response = HttpElderixPortalServiceHelper.SendRequest("https://portal.vendor.example/api/portalapi/GetPartnerCustomers",
                                                                       null,
                                                                       out status,
                                                                       "text/json");
            var customersCollection =
                DeserializeObject<List<PortalCustomerResponseDto>>(response);
            return customersCollection.ToDictionary(x => x.Id.ToString(), y => y.Name);
        }

        /// <summary>
        /// Posts an activation with only the installation id and product identifier filled; every
        /// text field is empty and the reseller and country numbers are 0. OpenForm calls this only
        /// after the portal has returned a customer id for the installation.
        /// </summary>
        public void CreateDemoLicense(string productIdentifier, string installationId)
        {
            var createDemoDto = new PortalCreateDemo(installationId,
                                                     productIdentifier,
                                                     string.Empty,
                                                     string.Empty,
                                                     string.Empty,
                                                     string.Empty,
                                                     string.Empty,
                                                     0,
                                                     0,
                                                     string.Empty);
            string postData = CreateJsonFromObject(createDemoDto);
            HttpElderixPortalServiceHelper.SendPostRequest("https://portal.vendor.example/api/portalapi/ActivateMainProductDemo", "POST", postData, "text/json", null);
        }

        /// <summary>
        /// Returns the Id of the response, which OpenForm treats as a known customer when it is
        /// non-empty; the installation id goes into the query string as given.
        /// </summary>
        public string GetCustomerIdFromInstallationId(string installationId)
        {
            HttpStatusCode status;
            return
                DeserializeObject<PortalCustomerIdResponse>(HttpElderixPortalServiceHelper.SendRequest(string.Format("https://portal.vendor.example/api/portalapi/GetCustomerIdByInstallNo?InstallNo={0}", installationId),
                                                                       null,
                                                                       out status,
                                                                       "text/json")).Id;
        }

        /// <summary>
        /// Writes the string into memory through a StreamWriter, flushes and rewinds, then lets the
        /// serializer read it; without the flush and the rewind ReadObject would see an empty
        /// stream. A response that does not fit T surfaces as a serialization exception to the
        /// caller.
        /// </summary>
        private static T DeserializeObject<T>(string json)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(json);
                    writer.Flush();
                    stream.Position = 0;
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
                }
            }
        }

        /// <summary>
        /// Works in the reverse direction to DeserializeObject: it serializes to memory, rewinds to
        /// position 0 and reads the bytes back as a string. It is public because the form builds
        /// its own fully filled request body with it.
        /// </summary>
        public string CreateJsonFromObject(PortalCreateDemo createDemo)
        {
            using (var stream = new MemoryStream())
            {
                var ser =
                    new DataContractJsonSerializer(
                        createDemo.GetType());
                ser.WriteObject(stream, createDemo);
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
