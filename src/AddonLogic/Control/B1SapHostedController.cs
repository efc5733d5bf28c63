/*
 * Reads two environment variables that describe a hosted setup: a flag that must equal TRUE in any
 * casing, and a storage root combined with the current user name, so root \\srv\store gives
 * \\srv\store\<user name>. A missing value or any error yields false or null.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Xml.Serialization;
using SBO.AddonLogic.Model;

namespace SBO.AddonLogic.Control
{
    internal class B1SapHostedController
    {
        internal bool IsB1SapHostedEnvironment()
        {
            try
            {
                string isB1SapHosted = Environment.GetEnvironmentVariable("B1SAPHOSTED");
                if (string.IsNullOrEmpty(isB1SapHosted))
                {
                    return false;
                }

                // "true" and "True" both count; "1" or "yes" do not.
                return isB1SapHosted.ToUpperInvariant() == "TRUE";
            }
            catch
            {
                return false;
            }
        }

        internal string GetUserStoragePath()
        {
            try
            {
                var path = Environment.GetEnvironmentVariable("B1USERSTORAGE");
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                return Path.Combine(path, Environment.UserName);
            }
            catch
            {
                return null;
            }
        }

    }
}
