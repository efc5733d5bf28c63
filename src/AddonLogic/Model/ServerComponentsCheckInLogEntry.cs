/*
 * Describes one check-in of a server component, stored in the @BOY_SBO_SCALOG user table and also
 * bound to form data columns. The two-argument constructor stamps the current time, the first IPv4
 * address of this host, the machine name, and the component name and version. Code and Name stay
 * null.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace SBO.AddonLogic.Model
{
    [B1Table("@BOY_SBO_SCALOG")]
    [B1Data("BOY_D1")]
    public class ServerComponentsCheckInLogEntry : IB1Object
    {
        [B1Field("Code")]
        [B1DataColumn("BOY_D1f")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The date format used is dd-MM-yyyy HH:mm:ss
        /// </summary>
        [B1Field("U_BOY_LASTR")]
        [B1DataColumn("BOY_D1c")]
        public string LastCheckInTime { get; set; }

        [B1Field("U_BOY_IP")]
        [B1DataColumn("BOY_D1e")]
        public string IpAddress { get; set; }

        [B1Field("U_BOY_MCNAME")]
        [B1DataColumn("BOY_D1b")]
        public string MachineName { get; set; }

        [B1Field("U_BOY_COMPONAME")]
        [B1DataColumn("BOY_D1a")]
        public string ServerComponentName { get; set; }

        [B1Field("U_BOY_VERS")]
        [B1DataColumn("BOY_D1d")]
        public string Version { get; set; }

        public ServerComponentsCheckInLogEntry()
        {
        }

        public ServerComponentsCheckInLogEntry(string serverComponentName, string version)
        {
            UpdateLastCheckInTime();
            IpAddress = GetLocalIpAddress();
            MachineName = GetCurrentMachineName();
            ServerComponentName = serverComponentName;
            Version = version;
        }

        public void UpdateLastCheckInTime()
        {
            // Uses local time and the invariant culture, so the colon separators stay fixed
            // whatever the culture of the machine.
            LastCheckInTime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public DateTime GetLastCheckInTimeAsDatetime()
        {
            try
            {
                return DateTime.ParseExact(LastCheckInTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            }
            catch
            {
                // Falls back to dots as time separators; text matching neither pattern throws to
                // the caller.
                return DateTime.ParseExact(LastCheckInTime, "dd-MM-yyyy HH.mm.ss", CultureInfo.InvariantCulture);
            }
        }

        private string GetCurrentMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
                // Returns an empty string when the machine name cannot be read.
                return string.Empty;
            }
        }

        private string GetLocalIpAddress()
        {
            // Returns the first InterNetwork (IPv4) address, or "Unknown" when the host has none.
            // A DNS failure is not caught and escapes the constructor.
            foreach (IPAddress addr in Dns.GetHostEntry(Dns.GetHostName()).AddressList) { if (addr.AddressFamily == AddressFamily.InterNetwork) { return addr.ToString(); } } return "Unknown";
        }
    }
}
