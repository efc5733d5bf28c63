/*
 * Exposes whether the connected UI application reports a hosted environment.
 */
using SBO.UI;

namespace SBO.Enviroment
{
    public static class HostedEnvironment
    {
        public static bool IsHostedEnvironment => Connection.SboApplication.IsHostedEnvironment;
    }
}
