using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using SBO.AddonLogic;

namespace SBO.Tests.Support
{
    /// <summary>
    /// An add-on that checks its licence, started from its start in a process of its own (the test assembly is
    /// its program) over the company database in the folder given (made if missing); the test types the client user's actions and
    /// reads what the client shows.
    /// </summary>
    public sealed class LicensedAddon : IDisposable
    {
        public const string ProductIdentifier = "LIC_ADDON";
        private readonly Process _process;
        private readonly string _companyFolder;
        private readonly StringBuilder _output = new StringBuilder();
        private int _read;

        [STAThread]
        public static void Main()
        {
            var addonData = new AddonData(ProductIdentifier, "Licensed add-on", doValidSystemCheck: true, singleSignon: true);
            // It has server components, whose check-ins it logs.
            Addon.AddServerComponentCheckinFeature = true;
            Addon.Start(addonData, new AddonModules { new ExampleAddon.NotesModule(addonData) });
        }

        public LicensedAddon(string companyFolder)
        {
            // The program's helper programs live in its resource folder.
            var folder = Path.GetDirectoryName(typeof(LicensedAddon).Assembly.Location);
            Directory.CreateDirectory(Path.Combine(folder, "ResourceFolder"));
            File.Copy(typeof(UacFileWriter.Program).Assembly.Location, Path.Combine(folder, "ResourceFolder", "UacFileWriter.exe"), true);
            var start = new ProcessStartInfo("mono", "\"" + typeof(LicensedAddon).Assembly.Location + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
            };
            _companyFolder = companyFolder;
            Directory.CreateDirectory(companyFolder);
            start.EnvironmentVariables["SBO_COMPANY_DIR"] = companyFolder;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(companyFolder, "config");
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
        }

        /// <summary>What the client has shown so far.</summary>
        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        public void Type(string action) => _process.StandardInput.WriteLine(action);

        /// <summary>Runs SQL, with its values as @p0, @p1, ..., on the company database, and returns the first value.</summary>
        public object Sql(string sql, params object[] values)
        {
            using (var company = new SqliteConnection("Data Source=" + Path.Combine(_companyFolder, "SBODEMO.sqlite")))
            using (var command = new SqliteCommand(sql, company))
            {
                company.Open();
                for (var i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>Waits until the client shows the text after what the last wait saw, and returns what it showed up to it.</summary>
        public string WaitFor(string text)
        {
            for (var waited = 0; waited < 90000; waited += 100)
            {
                var output = Output;
                var at = output.IndexOf(text, _read, StringComparison.Ordinal);
                if (at >= 0)
                {
                    var shown = output.Substring(_read, at + text.Length - _read);
                    _read = at + text.Length;
                    return shown;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The client did not show \"" + text + "\":" + Environment.NewLine + Output);
        }

        public void Dispose()
        {
            Type("quit");
            _process.StandardInput.Close();
            if (!_process.WaitForExit(60000)) _process.Kill();
            _process.Dispose();
        }
    }
}
