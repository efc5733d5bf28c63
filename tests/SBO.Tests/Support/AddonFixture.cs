using System;
using System.IO;
using System.Text;
using System.Threading;
using SBO.AddonLogic;
using Xunit;

namespace SBO.Tests.Support
{
    /// <summary>
    /// Starts the example add-on through Addon.Start on the stand-ins, over a company database in a
    /// temporary folder, the way its program does; tests then use the framework it set up.
    /// </summary>
    public sealed class AddonFixture
    {
        private static readonly StringBuilder Output = new StringBuilder();

        public AddonFixture()
        {
            CompanyFolder = Path.Combine(Path.GetTempPath(), "sbo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(CompanyFolder);
            Environment.SetEnvironmentVariable("SBO_COMPANY_DIR", CompanyFolder);
            // The add-on's user folder (event log, cached forms) starts empty too.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(CompanyFolder, "config"));
            // The connectivity check of the licence forms pings this machine, not a public host.
            Environment.SetEnvironmentVariable("BOY_CONNECTIVITY_HOST", "127.0.0.1");
            // The add-on's folder is the program's; its helper programs live in its resource folder.
            var resourceFolder = Path.Combine(System.Windows.Forms.Application.StartupPath, "ResourceFolder");
            Directory.CreateDirectory(resourceFolder);
            File.Copy(typeof(SendFeedback.Program).Assembly.Location, Path.Combine(resourceFolder, "SendFeedback.exe"), true);
            File.Copy(typeof(UacFileWriter.Program).Assembly.Location, Path.Combine(resourceFolder, "UacFileWriter.exe"), true);
            foreach (string picture in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(Addon).Assembly.Location), "ResourceFolder")))
                File.Copy(picture, Path.Combine(resourceFolder, Path.GetFileName(picture)), true);
            // No user types at the client: message boxes take their default button.
            Console.SetIn(new StringReader(string.Empty));
            Console.SetOut(TextWriter.Synchronized(new StringWriter(Output)));

            // A notes form that an earlier run of the add-on left open in the client.
            SAPbouiCOM.Application.Current.Forms.AddEx(new SAPbouiCOM.FormCreationParams { UniqueID = EarlierRunForm, FormType = ExampleAddon.NotesForm.FormType }).Visible = true;
            var addonData = new AddonData("EXAMPLE_ADDON", "Example Add-on", false, true);
            // The example's module, and one of the tests' own, whose forms and tables are the tests'.
            var module = new StartedModule(addonData);
            var thread = new Thread(() => Addon.Start(addonData, new AddonModules { new ExampleAddon.NotesModule(addonData), module })) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!module.Started.Wait(TimeSpan.FromMinutes(3)))
            {
                throw new TimeoutException("The add-on did not start:" + Environment.NewLine + ClientOutput);
            }
        }

        public const string EarlierRunForm = "EXA_EARLIER";

        public string CompanyFolder { get; }

        /// <summary>What the client has shown a user so far: status texts, message boxes, menus and forms.</summary>
        public string ClientOutput
        {
            get { lock (Output) return Output.ToString(); }
        }

        private sealed class StartedModule : ModuleAdapter
        {
            public readonly ManualResetEventSlim Started = new ManualResetEventSlim();

            public StartedModule(AddonData addonData) : base(addonData)
            {
            }

            public override AddonEventFilter SetupEventFilter()
            {
                return new AddonEventFilter();
            }

            public override void PostStartup()
            {
                Started.Set();
            }
        }
    }

    [CollectionDefinition(Name)]
    public class AddonCollection : ICollectionFixture<AddonFixture>
    {
        public const string Name = "Add-on on the stand-ins";
    }
}
