/*
 * Builds and caches the client settings the add-on needs: a font size from the connected UI, and
 * proxy use, address and port from the current user's XML settings file. CurrentConfiguration
 * fills a fresh ClientConfigurationObject once. It keeps that object in a static field and hands
 * the same instance back until RefreshCache clears it. GetDataFromConfigurationFile does the
 * reading: it finds the file, scans its leaf elements and uses GetAttributeInnerTagValue to pull
 * each value child. If reading throws, a default object is returned but not cached, so the next
 * access tries again.
 */
using System;
using System.IO;
using System.Xml;
using SBO.AddonLogic;
using SBO.Logging;
using SBO.UI;

namespace SBO.Enviroment
{
    /// <summary>
    /// Helper logic to get information about the client configration.
    /// </summary>
    public static class ClientConfiguration
    {
        /// <summary>
        /// Baseline font size, and also the divisor for both scaling factors, so a client font of
        /// 12 gives 12 / 10 = 1.2.
        /// </summary>
        public const int DefaultFontSize = 10;
        /// <summary>
        /// Null until the first successful read, and null again after RefreshCache.
        /// </summary>
        private static ClientConfigurationObject? _clientConfigurationObject;

        /// <summary>
        /// Drops the cached object so that the next CurrentConfiguration access rereads the font
        /// size and the settings file.
        /// </summary>
        internal static void RefreshCache()
        {
            _clientConfigurationObject = null;
        }

        /// <summary>
        /// Get information about the current client configuration.
        /// </summary>
        public static ClientConfigurationObject CurrentConfiguration
        {
            get
            {
                if (_clientConfigurationObject != null)
                {
                    return _clientConfigurationObject;
                }

                try
                {
                    // A fresh object starts with defaults, so any setting the file does not
                    // contain keeps its default value.
                    var result = new ClientConfigurationObject();
                    GetDataFromConfigurationFile(result);

                    _clientConfigurationObject = result;
                    return _clientConfigurationObject;
                }
                catch(Exception ex)
                {
                    Log.WriteDefaultLogEntry("Unable to read current client configuration. Using default instead - " + ex, LogEntryType.Warning);

                    // Falling back to defaults
                    return new ClientConfigurationObject();
                }
            }
        }
        
        private static string GetClientConfigurationFilePathForCurrentWindowsUser()
        {
            // I have stumbled upon instances of the current user file existing in multiple locations, 
            // therefore I should use the homepath + do a file existence check.
            var homeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");
            var homePath = Environment.GetEnvironmentVariable("HOMEPATH");

            // This is to avoid problem with running the application on multiple computers with a roaming user
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); 
                
            // The HOMEDRIVE plus HOMEPATH location is tried first, built by plain string
            // concatenation with a fixed suffix.
            var xmlFilePath = homeDrive + homePath + "\\Local Settings\\Application Data" + @"\SAP\SAP Business One\b1-current-user.xml";

            if (File.Exists(xmlFilePath) == false)
            {
                // Second candidate: the same relative file under the local application-data
                // folder.
                xmlFilePath = appData + @"\SAP\SAP Business One\b1-current-user.xml";

                if (File.Exists(xmlFilePath) == false)
                {
                    // An empty string means neither location holds the file, and the caller then
                    // skips all proxy parsing.
                    xmlFilePath = string.Empty;
                }   
            }

            return xmlFilePath;
        }

        /// <summary>
        /// The font size is set before and apart from the XML, so a missing settings file still
        /// leaves a valid font size.
        /// </summary>
        private static void GetDataFromConfigurationFile(ClientConfigurationObject configToReturn)
        {
            try
            {
                // Font height is read from the UI application only when add-on data exists and is
                // connected to the UI; otherwise the default of 10 is used.
                if(Addon.AddonData is not null && Addon.AddonData.ConnectedToUi)
                {
                    configToReturn.FontSize = Connection.SboApplication.FontHeight;
                }
                else
                {
                    configToReturn.FontSize = DefaultFontSize;
                }
            }
            catch(Exception exception)
            {
                // Any failure while reading the font height falls back to the default and is
                // logged, not rethrown.
                configToReturn.FontSize = DefaultFontSize;
                Log.WriteDefaultLogEntry("Getting configured font-size failed - using default instead: " + exception, LogEntryType.Warning);
            }

            var xmlFilePath = GetClientConfigurationFilePathForCurrentWindowsUser();
            if(xmlFilePath == string.Empty)
            {
                return;
            }

            var doc = new XmlDocument();
            // Load or parse errors are not caught here; they reach the catch in
            // CurrentConfiguration, which then returns an uncached default object.
            doc.Load(xmlFilePath);

            // Every leaf element is inspected. A leaf whose name attribute is Use_Proxy, Proxy
            // Address or Proxy Port supplies that setting, and a later matching leaf overwrites an
            // earlier one.
            XmlNodeList elemList = doc.GetElementsByTagName("leaf");
            for(int l = 0; l < elemList.Count; l++)
            {
                XmlNode node = elemList[l];

                for(int i = 0; i < node.Attributes.Count; i++)
                {
                    XmlAttribute attri = node.Attributes[i];
                    // Only the name attribute identifies which setting a leaf holds; all other
                    // attributes are skipped.
                    if(attri.Name != "name")
                    {
                        continue;
                    }

                    if(GetAttributeInnerTagValue(node, attri.Value, "Use_Proxy", out var innerValue))
                    {
                        // Only exactly Y or N change UseProxy. Any other text leaves it as it was,
                        // which is false unless an earlier leaf set it.
                        switch(innerValue)
                        {
                            case "Y":
                                configToReturn.UseProxy = true;
                                break;
                            case "N":
                                configToReturn.UseProxy = false;
                                break;
                        }
                    }

                    if(GetAttributeInnerTagValue(node, attri.Value, "Proxy Address", out innerValue))
                    {
                        configToReturn.ProxyAddress = innerValue;
                    }
                    
                    // A port that does not parse as an integer is ignored, leaving the previous
                    // port (0 by default).
                    if (GetAttributeInnerTagValue(node, attri.Value, "Proxy Port", out innerValue) && int.TryParse(innerValue, out int port))
                    {
                        configToReturn.ProxyPort = port;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true with the text of the first child element named value only when
        /// currentAttribute equals the wanted setting name. For example, a leaf named Proxy Port
        /// with a value child of 8080 yields true and "8080". A non-matching name, or a matching
        /// leaf with no value child, yields false and an empty string.
        /// </summary>
        private static bool GetAttributeInnerTagValue(XmlNode currentNode, string currentAttribute, string attribute, out string? value)
        {
            if(currentAttribute == attribute)
            {
                XmlNodeList innerNodes = currentNode.ChildNodes;
                for(int i = 0; i < innerNodes.Count; i++)
                {
                    XmlNode inner = innerNodes[i];
                    if(inner.Name != "value")
                    {
                        continue;
                    }

                    value = inner.InnerText;
                    return true;
                }
            }

            value = string.Empty;
            return false;
        }
    }

    /// <summary>
    /// Information object object about client configuration.
    /// </summary>
    public class ClientConfigurationObject
    {
        /// <summary>
        /// With these defaults no proxy is used until the settings file says otherwise.
        /// </summary>
        private const bool DefaultUseProxy = false;
        private const string DefaultProxyAddress = "";
        private const int DefaultProxyPort = 0;

        /// <summary>
        /// IP Address of proxy (not always used).
        /// </summary>
        public string ProxyAddress { get; set; }

        /// <summary>
        /// Server should use proxy.
        /// </summary>
        public bool UseProxy { get; set; }

        /// <summary>
        /// Port of proxy.
        /// </summary>
        public int ProxyPort { get; set; }

        /// <summary>
        /// The user prefered font size.
        /// </summary>
        public int FontSize { get; set; }

        /// <summary>
        /// Font size factor in comparison with the the default client font size (%).
        /// </summary>
        public double FontSizeFactorFromFontSizeDefault => Convert.ToDouble(FontSize) / Convert.ToDouble(ClientConfiguration.DefaultFontSize);

        /// <summary>
        /// Scaling-factor (%) of the current window. This gets multiplied to the window width and height at the creation. 
        /// </summary>
        public double FormScalingFactor
        {
            get
            {
                // Both operands are converted to double to avoid integer division. A font size of
                // 15 gives 15 / 10 = 1.5, whereas int division of 15 / 10 would give 1.
                return Convert.ToDouble(FontSize) / Convert.ToDouble(ClientConfiguration.DefaultFontSize);
            }
        }

        /// <summary>
        /// Internal, so instances are created only inside this assembly, such as by
        /// ClientConfiguration; every property starts at its default.
        /// </summary>
        internal ClientConfigurationObject()
        {
            FontSize = ClientConfiguration.DefaultFontSize;
            UseProxy = DefaultUseProxy;
            ProxyAddress = DefaultProxyAddress;
            ProxyPort = DefaultProxyPort;
        }

        /// <summary>
        /// Gets a string representation of this object.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            return $"FontSize: {FontSize} - Use proxy: {UseProxy.ToString()} - Proxy address: {ProxyAddress} - Proxy port: {ProxyPort}";
        }
    }
}
