/*
 * Supplies CrystalDecisions assemblies that normal binding cannot find, by probing fixed global
 * assembly cache folders under the Windows directory. SetupResolver hooks the resolve handler once
 * per process. The handler tries each known folder in a fixed order and loads the first file that
 * exists. For any other assembly, or on error, it returns null so the runtime reports its usual
 * load failure.
 */
using System;
using System.IO;
using System.Reflection;

namespace SBO.AddonLogic.Control
{
    internal static class AssemblyRedirectForCrystalLoad
    {
        /// <summary>
        /// Guards against subscribing the handler twice, which would make it run twice for each
        /// failed load.
        /// </summary>
        private static bool _resolverWasSetup;

        internal static void SetupResolver()
        {
            if (!_resolverWasSetup)
            {
                _resolverWasSetup = true;
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                if (args.Name.StartsWith("CrystalDecisions."))
                {
                    // The display name starts with the simple name before the first comma, so
                    // "CrystalDecisions.Shared, Version=..." gives CrystalDecisions.Shared, used
                    // as both folder and file name.
                    var fileName = args.Name.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[0];
                    // The .NET 4 cache layout is tried first, culture-neutral and then "en",
                    // before the older cache folders with earlier versions. The first hit wins
                    // even when it is not the version requested.
                    var filePath = GetIfExist(fileName, @"\Microsoft.NET\assembly\GAC_MSIL\" + fileName + @"\v4.0_13.0.4000.0__692fbea5521e1304\");
                    if (filePath != null)
                    {
                        return filePath;
                    }
                    filePath = GetIfExist(fileName, @"\Microsoft.NET\assembly\GAC_MSIL\" + fileName + @"\v4.0_13.0.4000.0_en_692fbea5521e1304\");
                    if (filePath != null)
                    {
                        return filePath;
                    }

                    filePath = GetIfExist(fileName, @"\assembly\GAC_MSIL\" + fileName + @"\13.0.3500.0__692fbea5521e1304\");
                    if (filePath != null)
                    {
                        return filePath;
                    }
                    filePath = GetIfExist(fileName, @"\assembly\GAC_MSIL\" + fileName + @"\13.0.3500.0_en_692fbea5521e1304\");
                    if (filePath != null)
                    {
                        return filePath;
                    }
                    filePath = GetIfExist(fileName, @"\assembly\GAC_MSIL\" + fileName + @"\13.0.2000.0__692fbea5521e1304\");
                    if (filePath != null)
                    {
                        return filePath;
                    }
                    filePath = GetIfExist(fileName, @"\assembly\GAC_MSIL\" + fileName + @"\13.0.2000.0_en_692fbea5521e1304\");
                    if (filePath != null)
                    {
                        return filePath;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        private static Assembly GetIfExist(string fileName, string subFolder)
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + subFolder + fileName + ".dll";
            if (File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }
            return null;
        }
    }

}
