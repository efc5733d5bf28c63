using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SBO.AddonLogic.Control;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace SBO.Logging
{
    /// <summary>
    /// Default log can be accessed via Log.DefaultLog and Log.WriteDefaultLogEntry
    /// </summary>
    public class Log
    {
        private bool? _isExtendedStartupDebuggingEnabled;
        private bool? _isExtendedBusinessLogicDebuggingEnabled;
        private readonly Stopwatch _extendedLoggingStopwatch = new Stopwatch();
        private static Log _defaultLog;
        private readonly LogFactory _logFactory;
        private readonly LoggingConfiguration _loggingConfiguration;

        private static readonly string DefaultLogPath = Application.StartupPath + "\\EventLog.txt";

        /// <summary>
        /// Initializes a new instance of the Log class and sets the path of the log file.
        /// </summary>
        /// <param name="path"></param>
        public Log(string path)
        {
            Path = path;

            // The NLog section in app.config takes precedence. Without it, the file target below
            // is built in code. With it, the parameterless LogFactory reads that configuration and
            // the path argument is only kept in Path.
            if (ConfigurationManager.GetSection("nlog") == null)
            {
                // Oversized files are renamed before NLog opens the file, so this session starts
                // with a fresh log. It runs only in the code-configured branch.
                ArchiveFileIfRequired(path);
                _loggingConfiguration = new LoggingConfiguration();

                // The layout's leading "yyyy-MM-dd HH:mm:ss | " is what
                // GetLogEntriesSplitByTimestamp matches, so changing one requires changing the
                // other. ConcurrentWrites with KeepFileOpen off lets several processes share the
                // file, at the cost of reopening it for each write.
                FileTarget target = new FileTarget
                {
                    Name = "File",
                    Layout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss} | ${level} ${logger} - ${message}",
                    Encoding = Encoding.UTF8,
                    ArchiveAboveSize = 100000000,
                    MaxArchiveFiles = 100,
                    FileNameKind = FilePathKind.Relative,
                    FileName = path,
                    CreateDirs = true,
                    ConcurrentWrites = true,
                    AutoFlush = true,
                    KeepFileOpen = false,
                    ArchiveNumbering = ArchiveNumberingMode.Rolling,
                };

                _loggingConfiguration.AddTarget(target);
                // Only Info and above reach the file, so Debug and Trace calls through this
                // factory are dropped.
                _loggingConfiguration.LoggingRules.Add(new LoggingRule("*", LogLevel.Info, target));
                _logFactory = new LogFactory(_loggingConfiguration);
            }
            else
            {
                _logFactory = new LogFactory();
            }
        }

        /// <summary>
        /// This is null whenever the "nlog" section exists, because the configuration is then owned
        /// by the parameterless LogFactory.
        /// </summary>
        public LoggingConfiguration CurrentConfiguration
        {
            get { return _loggingConfiguration; }
        }

        /// <summary>
        /// The name and source are discarded, and only the path is used.
        /// </summary>
        [Obsolete("Paramters no longer used. Use Log(string path) or app.config")]
        public Log(string name, string path, string source) : this(path)
        {
            
        }

        [Obsolete("Paramters no longer used. Use Log(string path) or app.config")]
        public Log(string name, string path, string source, string database, string user) : this(path)
        {
            // This is kept only for callers that still read Name. Logging never uses it.
            this.Name = name;
        }

        [Obsolete("No longer used")]
        public int AutoArchiveMaxLimit
        {
            get { return 0; }
            set {}
        }

        [Obsolete("No longer used")]
        public string Name { get; set; }

        [Obsolete("No longer used")]
        public string Source
        {
            get { return string.Empty; }
            set {}
        }

        [Obsolete("No longer used")]
        public string Database
        {
            get { return string.Empty; }
            set {}
        }

        [Obsolete("No longer used")]
        public string User
        {
            get { return string.Empty; }
            set {}
        }

        /// <summary>
        /// Deletes the current log file.
        /// </summary>
        public void Clear()
        {
            if (File.Exists(Path))
            {
                // While the file is open elsewhere, File.Delete can throw an IOException. That
                // exception is not caught here.
                File.Delete(Path);
            }
        }

        /// <summary>
        /// Archives the current log file under a time-stamped name and returns the resulting path.
        /// </summary>
        public string Archive()
        {
            // If no log file exists, this returns Path unchanged rather than an archive path.
            return ArchiveFile(Path);
        }

        /// <summary>
        /// Logs the specified message in the log
        /// </summary> 
        public void WriteEntry(string message)
        {
            WriteEntry(message, LogEntryType.Information);
        }

        /// <summary>
        /// Logs the specified message in the log with the specified log type
        /// </summary> 
        public void WriteEntry(string message, LogEntryType type)
        {
            // Every entry goes through the logger named "SBO", which appears as ${logger} in the
            // file layout.
            var logger = _logFactory.GetLogger("SBO");
            switch (type)
            {
                case LogEntryType.Error:
                    logger.Error(message);
                    break;
                case LogEntryType.Information:
                    logger.Info(message);
                    break;
                case LogEntryType.Warning:
                    logger.Warn(message);
                    break;
                // Unknown entries are written at Info level because NLog has no matching level.
                case LogEntryType.Unknown:
                    logger.Info(message);
                    break;
                default:
                    // This is reached only for values cast outside the LogEntryType members.
                    throw new ArgumentOutOfRangeException("type", type, null);
			}  
        }

        /// <summary>
        /// Logs the specified message in the log with the specified log type; the event number is ignored
        /// </summary> 
		[Obsolete("Use nlog instead or use WriteEntry without eventId")]
        public void WriteEntry(string message, LogEntryType type, int eventId)
        {
            WriteEntry(message, type);
        }

        /// <summary>
        /// Logs the specified message in the log with the specified log type; the event number and category are ignored
        /// </summary> 
        [Obsolete("Use nlog instead or use WriteEntry without eventId and category")]
        public void WriteEntry(string message, LogEntryType type, int eventId, int category)
        {
            WriteEntry(message, type);
        }

        /// <summary>
        /// Logs the specified message in the log if the extended logging file is found
        /// </summary>
        public void WriteExtendedEntry(string message, ExtendedLogCategory extendedLogCategory = ExtendedLogCategory.BusinessLogic)
        {
            // Each marker file is checked once per Log instance and the result is cached. Adding
            // or removing a marker only takes effect for a new instance or after a restart.
            if (!_isExtendedStartupDebuggingEnabled.HasValue)
            {
                _isExtendedStartupDebuggingEnabled = new FileOptionController(FileType.ExtendedLogStartup).IsFilePresent(new FileLocation[1]);
            }

            if (!_isExtendedBusinessLogicDebuggingEnabled.HasValue)
            {
                _isExtendedBusinessLogicDebuggingEnabled = new FileOptionController(FileType.ExtendedLogBusinessLogic).IsFilePresent(new FileLocation[1]);
            }

            bool isLoggingEnabled = false;
            switch (extendedLogCategory)
            {
                case ExtendedLogCategory.Startup:
                    isLoggingEnabled = _isExtendedStartupDebuggingEnabled.Value;
                    break;
                case ExtendedLogCategory.BusinessLogic:
                    isLoggingEnabled = _isExtendedBusinessLogicDebuggingEnabled.Value;
                    break;
            }

            // Startup and business-logic traces share one stopwatch. The time shown is therefore
            // since the previous extended entry of either category, not of the same category.
            if (isLoggingEnabled)
            {
                if (!_extendedLoggingStopwatch.IsRunning)
                {
                    _extendedLoggingStopwatch.Start();
                }

                var milliseconds = _extendedLoggingStopwatch.ElapsedMilliseconds;
                // The first enabled call starts the stopwatch at 0 ms, so no duration suffix is
                // added to it. Later entries read, for example, "Loading forms (250 ms)".
                if (milliseconds > 0)
                {
                    message = message + $" ({milliseconds} ms)";
                }

                // Any other category value has already left isLoggingEnabled false above, so this
                // default is reached only if a new enum member is enabled there without a case
                // here.
                switch (extendedLogCategory)
                {
                    case ExtendedLogCategory.Startup:
                        _logFactory.GetLogger("STA").Info(message);
                        break;
                    case ExtendedLogCategory.BusinessLogic:
                        _logFactory.GetLogger("BIS").Info(message);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("extendedLogCategory", extendedLogCategory, null);
                }

                // The stopwatch is restarted after writing, so the time spent inside NLog counts
                // toward the next entry's duration.
                _extendedLoggingStopwatch.Reset();
                _extendedLoggingStopwatch.Start();
            }
        }

        /// <summary>
        /// Gets the path to the log file used by this object to store log information.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Gets or sets the global default log; by default it uses the log file "EventLog.txt" in the application's startup folder.
        /// </summary>
        public static Log DefaultLog
        {
            // The default log is created lazily on first use. There is no locking, so two threads
            // racing here can each construct a Log, and the later assignment wins.
            get { return _defaultLog ?? (_defaultLog = new Log(DefaultLogPath)); }
            set { _defaultLog = value; }
        }

        /// <summary>
        /// Logs the specified message in the global default log
        /// </summary>
        /// <param name="message"></param>
        public static void WriteDefaultLogEntry(string message)
        {
            DefaultLog.WriteEntry(message);
        }

        /// <summary>
        /// Logs the specified message in the global default log
        /// </summary>
        /// <param name="message"></param>
        /// <param name="type"></param>
        public static void WriteDefaultLogEntry(string message, LogEntryType type)
        {
            DefaultLog.WriteEntry(message, type);
        }

        /// <summary>
        /// Logs the specified message in the global default log
        /// </summary>
        [Obsolete("Use nlog instead or use WriteDefaultLogEntry without eventId and category")]
        public static void WriteDefaultLogEntry(string message, LogEntryType type, int eventId)
        {
            DefaultLog.WriteEntry(message, type);
        }

        /// <summary>
        /// Logs the specified message in the global default log
        /// </summary>
        [Obsolete("Use nlog instead or use WriteDefaultLogEntry without eventId and category")]
        public static void WriteDefaultLogEntry(string message, LogEntryType type, int eventId, int category)
        {
            DefaultLog.WriteEntry(message, type);
        }

        /// <summary>
        /// Writes an entry to the default log, if the extended logging file is found
        /// </summary>
        /// <param name="message"></param>
        /// <param name="extendedLogCategory"></param>
        public static void WriteExtendedDefaultLogEntry(string message, ExtendedLogCategory extendedLogCategory)
        {
            DefaultLog.WriteExtendedEntry(message, extendedLogCategory);
        }

        /// <summary>
        /// Gets the list of lines in the log file.
        /// </summary>
        /// <returns></returns>
        public List<string> GetLogEntries()
        {
            if (File.Exists(Path))
            {
                // This reads the whole file into memory. Files can grow up to the 100000000-byte
                // NLog archive limit.
                return File.ReadAllLines(Path, Encoding.UTF8).ToList();
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets the list of lines in the log file that start with a timestamp
        /// </summary>
        /// <returns></returns>
        public List<string> GetLogEntriesSplitByTimestamp()
        {
            var logEntries = new List<string>();
            if (File.Exists(Path))
            {
                string content = File.ReadAllText(Path);
                // A match starts at a line beginning in Multiline mode. Because "." stops at a
                // newline, continuation lines of a multi-line message such as a stack trace are
                // left out of the result.
                var matches = Regex.Matches(content, @"\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} \| .+", RegexOptions.Multiline);
                foreach (Match match in matches)
                {
                    logEntries.Add(match.Value);
                }
            }
            return logEntries;
        }

        /// <summary>
        /// This method no longer returns data after the change to nlog. Use GetLogEntries instead
        /// </summary>
        [Obsolete("This method no longer returns data after the change to nlog. Use GetLogEntries instead")]
        public LogEntryCollection GetEntries()
        {
            // This always returns an empty collection. Callers see zero entries instead of an
            // error.
            return new LogEntryCollection();
        }

        /// <summary>
        /// This method no longer returns data after the change to nlog. Use GetLogEntries instead
        /// </summary>
        [Obsolete("This method no longer returns data after the change to nlog. Use GetLogEntries instead")]
        public LogEntryCollection GetEntries(LogFilter filter)
        {
            return new LogEntryCollection();
        }

        private void ArchiveFileIfRequired(string path)
        {
            if (File.Exists(path))
            {
                var fileInfo = new FileInfo(path);
                // A file another process holds open is left as it is and appended to, even if it
                // exceeds the size limit.
                if (IsFileLocked(fileInfo))
                {
                    // We cannot archive a locked file but we can instead just write to the active log file.
                    return;
                }

                // The startup threshold is 1000000 bytes. This is separate from NLog's
                // 100000000-byte ArchiveAboveSize rollover during writing.
                if (fileInfo.Length > 1000000)
                {
                    ArchiveFile(path);
                }
            }
        }

        private string ArchiveFile(string path)
        {
            string folder = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                // A bare file name has no folder, so the archive is created relative to the
                // current directory, just as the log itself is.
                folder = folder + "\\";
            }
            var fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(path);
            var extension = System.IO.Path.GetExtension(path);
            // For example, C:\App\EventLog.txt becomes C:\App\EventLog.20240101-093015-123.txt.
            // The millisecond part keeps archives taken within the same second from colliding.
            string archivedPath = folder +
                          fileNameWithoutExtension +
                          "." + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") +
                          extension;
            if (File.Exists(path))
            {
                File.Move(path, archivedPath);
                return archivedPath;
            }
            return path;
        }

        private static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // The file is opened exclusively just to test for a lock, and the stream is closed
                // right away. Any other process's handle makes this throw.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                stream?.Close();
            }

            //file is not locked
            return false;
        }
    }
}
