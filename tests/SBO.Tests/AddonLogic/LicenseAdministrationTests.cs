using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    /// <summary>License administration of an add-on that checks its licence, which the stand-ins never let pass.</summary>
    [Collection(AddonCollection.Name)]
    public class LicenseAdministrationTests
    {
        private const string Menu = "menu " + LicensedAddon.ProductIdentifier + "_LICENSE";
        private readonly AddonFixture _addon;

        public LicenseAdministrationTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void DuringTheCheckOnlyTheMessageAfterItTimedOutTheFormWhoseSeatsAreSaved()
        {
            // The licence server is on this machine: it takes the check's request and answers nothing until the test lets go.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var folder = Path.Combine(_addon.CompanyFolder, "licensed");
            using (var client = new LicensedAddon(folder))
            {
                // The first start waits for the restart message before it starts the check.
                client.WaitFor("needs a restart of the client");
                client.Sql("UPDATE [@BOY_SBO_LICCONF] SET U_BOY_URL = @p0", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/licensekey?ProductIdentifier=%1&CustomerIdentifier=%2");
                // The manager was given a seat before.
                client.Sql("INSERT INTO [@BOY_SBO_LICASSN] (Code, Name, U_BOY_ID, U_BOY_USR) VALUES ('1', '1', @p0, 'manager')", LicensedAddon.ProductIdentifier);
                client.Type("1");

                client.Type(Menu);
                client.WaitFor("message box: The license is still being evaluated");
                client.Type("1");
                client.Type("forms");
                var shown = client.WaitFor("form 169 ");
                Assert.DoesNotContain("error", shown, StringComparison.OrdinalIgnoreCase);
                Assert.DoesNotContain("BOY_SBO_LICENSEEX", shown);

                // The licence server lets go without an answer: the check times out.
                for (var waited = 0; !server.Pending(); waited += 100)
                {
                    Assert.True(waited < 60000, "The check sent no request to the licence server.");
                    Thread.Sleep(100);
                }
                server.AcceptTcpClient().Close();
                server.Stop();
                client.WaitFor("(BOY_SBO_LICFAIL)");
                client.Type(Menu);
                client.WaitFor("(BOY_SBO_LICENSEEX) \"License administration\"");
                client.Type("form BOY_SBO_LICENSEEX");
                Assert.Contains("BOY_DT0102=manager, BOY_DT0103=1, LIC_ADDON=Y", client.WaitFor("Head0"));

                // The licence has no seats: the manager's is given back, and a tick is refused.
                client.Type("click BOY_SBO_LICENSEEX BOY_G01 LIC_ADDON 0");
                client.Type("click BOY_SBO_LICENSEEX BOY_G01 LIC_ADDON 0");
                client.WaitFor("status [Error] All licenses are already assigned");
                client.Type("press BOY_SBO_LICENSEEX 1");
                client.WaitFor("message box: License assignments updated");
                client.Type("1");
                client.Type("form BOY_SBO_LICENSEEX");
                Assert.Contains("LIC_ADDON=N", client.WaitFor("Head0"));
                Assert.DoesNotContain("encountered an error", client.Output);
                Assert.Equal(0L, client.Sql("SELECT COUNT(*) FROM [@BOY_SBO_LICASSN]"));
            }
        }
    }
}
