/*
 * Controls on-demand performance profiling of the add-on through the profiler SDK's
 * PerformanceProfiler API, exposed as a lazily created singleton. IsReadyForProfiling only checks
 * that the SDK folder exists, and DownloadFiles launches a helper that fetches the SDK.
 * StartProfiling and StopProfiling form a pair and share one lock, so a start and a stop never
 * interleave. Snapshots are stored as zip files in a Profiling folder under the user folder, where
 * helper methods list, size, delete and open them and write an Info.txt with environment details.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Profiler.Windows.Api;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.Businesslogic;
using SBO.Logging;
using Environment = System.Environment;
using Thread = System.Threading.Thread;

namespace SBO.Enviroment
{
	/// <summary>
	/// Helper logic to interact with the application profiling system.
	/// </summary>
	public sealed partial class ProfilingController
	{
		/// <summary>
		/// Lazy with its default thread-safety mode creates exactly one instance, even if several
		/// threads read Instance at once.
		/// </summary>
		private static readonly Lazy<ProfilingController> LazyInstance = new Lazy<ProfilingController>(() => { return new ProfilingController(); });

		private ProfilingController()
		{ }

		/// <summary>
		/// Singleton instance of the <see cref="ProfilingController"/>.
		/// </summary>
		public static ProfilingController Instance => LazyInstance.Value;

		/// <summary>
		/// Passed as the argument to the downloader executable; it is the same string as the last
		/// segment of the folder that JetbrainsSdkLocation checks.
		/// </summary>
		private const string JetbrainsProfilerSelfsdkName = "JetBrains.Profiler.SelfSdk.2017.1.3";
		private readonly object _locker = new object();
		private bool _didAttach;
		/// <summary>
		/// True from the end of a completed StartProfiling until StopProfiling finishes.
		/// </summary>
		private bool _isProfiling;

		/// <summary>
		/// Check if profiling can begin.
		/// </summary>
		/// <returns>True if it can begin. False if not.</returns>
		public bool IsReadyForProfiling()
		{
			if (Directory.Exists(JetbrainsSdkLocation()))
			{
				return true;
			}

			return false;
		}

		private static string JetbrainsSdkLocation()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Elderix IT\\Profiling\\JetBrains.Profiler.SelfSdk.2017.1.3";
		}

		/// <summary>
		/// Download and extract JetBrains Profiling SDK (Free).
		/// </summary>
		public void DownloadFiles()
		{
			// Starts the downloader as a separate process and returns without waiting for it, so
			// IsReadyForProfiling can still be false right after this call.
			Process.Start(Addon.AddonData.GetAddonResourceFolder() + "\\Elderix Profiler Downloader.exe", JetbrainsProfilerSelfsdkName);
		}

		/// <summary>
		/// Start profiling.
		/// <para>Beware that this does not pause the current running action.</para>
		/// </summary>
		public void StartProfiling()
		{
			lock (_locker)
			{
				// Attach, Begin and Start run in this order under the lock. _isProfiling is set
				// only after Start returns, so an exception in an earlier step leaves it false.
				Attach();

				Log.WriteDefaultLogEntry("Profiling started");
				PerformanceProfiler.Begin();
				PerformanceProfiler.Start();
				_isProfiling = true;
			}
		}

		/// <summary>
		/// Check if profiler is currently profiling.
		/// </summary>
		/// <returns>True or false.</returns>
		public bool IsProfiling()
		{
			return _isProfiling;
		}

		/// <summary>
		/// Stop profiling and save data to specified folder.
		/// </summary>
		public void StopProfiling()
		{
			lock (_locker)
			{
				// Stop runs before EndSave. The lock is held through the five-second wait, so a
				// concurrent StartProfiling blocks until the save period is over.
				PerformanceProfiler.Stop();
				PerformanceProfiler.EndSave();

				// Must wait for file operations
				Thread.Sleep(5000);

				_isProfiling = false;
				Log.WriteDefaultLogEntry("Profiling ended");
			}
		}

		/// <summary>
		/// Get the folder where profiling data is saved. The folder is created if it does not exist.
		/// </summary>
		/// <returns>Folder path.</returns>
		public string GetProfilingSaveFolder()
		{
			// Requires Addon.AddonData to be set. The folder is created on demand, so every caller
			// below receives a folder that exists.
			var path = Addon.AddonData.GetUserFolder() + "\\Profiling";

			if (Directory.Exists(path) == false)
			{
				Directory.CreateDirectory(path);
			}

			return path;
		}

		/// <summary>
		/// Open snapshot folder in explorer.
		/// </summary>
		public void OpenFolder()
		{
			Businesslogic.ExternalLauncher.Run("explorer.exe", GetProfilingSaveFolder());
		}

		/// <summary>
		/// Get all saved snapshots.
		/// </summary>
		/// <returns>List of files.</returns>
		public List<string> GetAllSavedSnapshots()
		{
			// Lists only zip files directly in the folder; subfolders and Info.txt are not
			// included.
			return Directory.GetFiles(GetProfilingSaveFolder(), "*.zip").ToList();
		}

		/// <summary>
		/// Save specific information about the current running enviroment.
		/// </summary>
		/// <returns>File path.</returns>
		public string SaveEnviromentInformationToFile()
		{
			var path = GetProfilingSaveFolder() + "\\Info.txt";
			var lines = new List<string>();
			// Each line is a label followed by the value's string form. The date uses the
			// invariant culture, so its format does not depend on the user's locale.
			lines.Add("Install number: " + Addon.CurrentInstallationId);
			lines.Add("Addon name: " + Addon.AddonData.AddonHumanName);
			lines.Add("Addon identifier: " + Addon.AddonData.ProductIdentifier);
			lines.Add("Addon version: " + Addon.CachedStartupInformation.AddonVersion);
			lines.Add("Username: " + UserInformation.CurrentUser.Username);
			lines.Add("SboVersion raw: " + Addon.CachedStartupInformation.SapVersionRaw);
			lines.Add("SboVersion major: " + Addon.CachedStartupInformation.SapVersionMajor);
			lines.Add("HANA: " + Addon.IsHanaConnection.ToString());
			lines.Add("Date: " + DateTime.Now.ToString(CultureInfo.InvariantCulture));

			// WriteAllLines replaces any earlier Info.txt in the same folder.
			File.WriteAllLines(path, lines);

			return path;
		}

		/// <summary>
		/// Delete all current snapshots.
		/// </summary>
		public void ClearSnapshots()
		{
			foreach (var snapshot in GetAllSavedSnapshots())
			{
				// Each delete is tried on its own, so a file that cannot be removed is logged and
				// the remaining files are still deleted.
				try
				{
					File.Delete(snapshot);
				}
				catch (Exception exception)
				{
					Log.WriteDefaultLogEntry("Could not delete snapshot: " + snapshot + ". Error: " + exception);
				}
			}
		}

		/// <summary>
		/// Get file size of all snapshots.
		/// </summary>
		/// <returns>Size in MB.</returns>
		public int GetSizeOfSnapshots()
		{
			var snapshots = GetAllSavedSnapshots();

			var totalRamSize = 0;

			foreach (var snapshot in snapshots)
			{
				var info = new FileInfo(snapshot);
				// Integer division truncates each file before summing. Two files of 1.9 MB each
				// add 1 + 1 = 2, and any file under 1 MB adds 0.
				var ramSizeMegaBytesNonRounded = info.Length / 1024 / 1024;
				totalRamSize += (int)ramSizeMegaBytesNonRounded;
			}

			return totalRamSize;
		}

		/// <summary>
		/// Detaches only when the profiler reports that it can; otherwise nothing changes,
		/// including _didAttach.
		/// </summary>
		internal void DetachFromProcess()
		{
			if (PerformanceProfiler.CanDetach)
			{
				_didAttach = false;
				PerformanceProfiler.Detach();
			}
		}
	}
}
