using System.Diagnostics;
using System.IO;
using SBO.Logging;

namespace SBO.Enviroment
{
	public sealed partial class ProfilingController
	{
		/// <summary>
		/// Attaches the profiler of the downloaded SDK to this process once; later calls reuse it.
		/// </summary>
		private void Attach()
		{
			if (_didAttach)
			{
				return;
			}

			var attachTool = Path.Combine(JetbrainsSdkLocation(), "ConsoleProfiler.exe");
			Process.Start(attachTool, "attach " + Process.GetCurrentProcess().Id + " \"" + GetProfilingSaveFolder() + "\"").WaitForExit();
			_didAttach = true;
			Log.WriteDefaultLogEntry("Profiler attached");
		}
	}
}
