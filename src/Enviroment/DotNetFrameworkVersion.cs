/*
 * Reads the installed framework version string from the 32-bit view of the local-machine registry,
 * trying the v5 Full setup key first and then the v4 Full key. The first key that exists supplies
 * its Version value; if neither key exists the result is null.
 */
using System.Runtime.Versioning;

namespace SBO.Enviroment
{
    internal static class DotNetFrameworkVersion
    {
        public static string GetHighestInstalledVersion()
        {
            // See - https://docs.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed
            // Specify the subkey within the local machine hive.  
            // Specify the registry view.
            using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v5\Full\"))
            {
                // Determine the value of the install value name (you specifiy it).  
                if (key != null)
                {
                    // Returning here means the v4 key is never consulted once the v5 key exists.
                    return key.GetValue("Version").ToString();
                }
            }
            
            // .NET Framework 4.5 or later detection
            using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                // Determine the value of the install value name (you specifiy it).  
                return key?.GetValue("Version").ToString();
            }
        }
    }
}
