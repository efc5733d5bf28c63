/*
 * Finds the process id of the process that started the current one. It calls
 * NtQueryInformationProcess with information class 0, which fills a PROCESS_BASIC_INFORMATION
 * layout mapped onto this struct. The first result is kept in a static field so later calls skip
 * the native query.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    internal static class ParentProcessController
    {
        public struct ParentProcessUtilities
        {
            [DllImport("ntdll.dll")]
            private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ParentProcessUtilities processInformation, int processInformationLength, out int returnLength);

            // These members must match PROCESS_BASIC_INFORMATION
            internal IntPtr Reserved1;
            internal IntPtr PebBaseAddress;
            internal IntPtr Reserved2_0;
            internal IntPtr Reserved2_1;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;

            /// <summary>
            /// Null until a lookup succeeds; being static, it is shared by the whole process and
            /// never reset.
            /// </summary>
            private static int? _cachedParentProcess;

            public static int GetParentProcess()
            {
                if (_cachedParentProcess != null)
                {
                    Log.WriteExtendedDefaultLogEntry("Get ParentProcessId via cache", ExtendedLogCategory.Startup);
                    return _cachedParentProcess.Value;
                }

                Log.WriteExtendedDefaultLogEntry("Get ParentProcessId - Begin", ExtendedLogCategory.Startup);

                // Queries the current process through its own handle.
                int parentProcess = GetParentProcess(Process.GetCurrentProcess().Handle);

                Log.WriteExtendedDefaultLogEntry("Get ParentProcessId - End (Was: " + parentProcess + ")", ExtendedLogCategory.Startup);

                _cachedParentProcess = parentProcess;

                return parentProcess;
            }

            private static int GetParentProcess(IntPtr handle)
            {
                var pbi = new ParentProcessUtilities();
                int returnLength;
                // Marshal.SizeOf gives the size of the six IntPtr fields, which differs between
                // 32-bit and 64-bit processes, so the struct layout must keep matching the native
                // one.
                int status = NtQueryInformationProcess(handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength);
                // A nonzero NTSTATUS becomes a Win32Exception; the cache is then left null, so the
                // next call queries again.
                if (status != 0)
                    throw new Win32Exception(status);

                return pbi.InheritedFromUniqueProcessId.ToInt32();
            }
        }
    }
}
