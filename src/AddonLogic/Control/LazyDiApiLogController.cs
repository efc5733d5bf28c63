/*
 * Collects log messages in a static list shared across the process, readable within the assembly
 * through Messages.
 */
using System.Collections.Generic;

namespace SBO.AddonLogic.Control
{
    public static class LazyDiApiLogController
    {
        internal static List<string> Messages { get; set; } = new List<string>();

        public static void LogEvent(string message)
        {
            Messages.Add(message);
        }
    }
}
