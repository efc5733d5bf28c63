/*
 * Counts and lists running SAP Business One client processes by the process name "SAP BUSINESS
 * ONE".
 */
using System;
using System.Diagnostics;
using System.Linq;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    static class ProcessController
    {
        internal static int GetNumberOfB1ClientsRunning()
        {
            return GetNumberofProcessesRunning("SAP BUSINESS ONE");
        }

        /// <summary>
        /// Pass the name without an extension. Any exception is logged and reported as zero
        /// processes.
        /// </summary>
        internal static int GetNumberofProcessesRunning(string executeableName)
        {
            try
            {
                return Process.GetProcessesByName(executeableName).Length;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Errror in GetNumberofProcessesRunning: " + ex);
                return 0;
            }
        }

        /// <summary>
        /// Unlike the count, this keeps only processes in the current Windows session. It compares
        /// names after upper-casing, so letter case does not matter.
        /// </summary>
        internal static Process[] GetSapBusinessOneProcessesForActiveSession()
        {
            var p = Process.GetProcesses();

            var currentSessionId = Process.GetCurrentProcess().SessionId;

            var processes = p.Where(x => x.SessionId == currentSessionId && x.ProcessName.ToUpperInvariant() == "SAP BUSINESS ONE").ToArray();
            return processes;
        }
    }
}
