/*
 * Builds the web proxy for outgoing requests from the cached client configuration, returning null
 * when no proxy is configured so callers keep their default.
 */
using System.Net;

namespace SBO.Enviroment
{
    public static class Proxy
    {
        public static WebProxy GetWebProxy()
        {
            // If the server is configured to use a proxy - do it by what it is specified instead of the IE proxy
            if (ClientConfiguration.CurrentConfiguration.UseProxy 
                && ClientConfiguration.CurrentConfiguration.ProxyAddress != string.Empty)
            {
                // The proxy is first tried with the current Windows credentials. If a test request
                // through it fails, a plain proxy with the same address and port and no
                // credentials set is returned instead.
                var proxy = new WebProxy(ClientConfiguration.CurrentConfiguration.ProxyAddress, ClientConfiguration.CurrentConfiguration.ProxyPort);
                proxy.UseDefaultCredentials = true;
                proxy.Credentials = CredentialCache.DefaultCredentials;
                
                if(TestProxy(proxy) == false)
                {
                    proxy = new WebProxy(ClientConfiguration.CurrentConfiguration.ProxyAddress, ClientConfiguration.CurrentConfiguration.ProxyPort);
                }

                return proxy;
            }
            
            return null;
        }


        private static bool TestProxy(IWebProxy webProxy)
        {
            try
            {
                // Any exception, including a timeout or a proxy error, counts as failure.
                var testRequest = (HttpWebRequest)WebRequest.Create("http://www.google.com"); // Just a random internet website.
                testRequest.Proxy = webProxy;
                testRequest.GetResponse();
                testRequest.Abort();

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
