using System;
using System.Net.NetworkInformation;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    public class InternetConnectivityController
    {
        /// <summary>
        /// Returns false both when the ping gets no success reply and when it throws a
        /// PingException, or, where the name can't be resolved, a SocketException.
        /// </summary>
        public bool IsInternetAvailable()
        {
            bool internetAvailable;
            try
            {
                var ping = new Ping();
                // Waits up to 10 seconds (10 * 1000 ms) for the reply, so this call can block that
                // long.
                // The environment variable BOY_CONNECTIVITY_HOST names the host; unset, it is www.bing.com.
                var host = Environment.GetEnvironmentVariable("BOY_CONNECTIVITY_HOST");
                var reply = ping.Send(string.IsNullOrEmpty(host) ? "www.bing.com" : host, 10 * 1000);
                internetAvailable = reply?.Status == IPStatus.Success;
            }
            catch (Exception pingException) when (pingException is PingException || pingException is System.Net.Sockets.SocketException)
            {
                internetAvailable = false;
                Log.WriteDefaultLogEntry("Error during ping " + pingException.Message, LogEntryType.Error);
            }
            return internetAvailable;
        }
    }
}
