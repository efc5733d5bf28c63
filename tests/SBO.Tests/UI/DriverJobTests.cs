/*
 * Drives add-on forms the way a client user would, then checks what was stored or shown. Two tests
 * open forms in this process and work them through the Client helper: they type into grid cells,
 * press buttons, select row headers and follow cell links. Two others start a separate
 * LicensedAddon over a company folder of its own, send it text commands with Type, and read its
 * printed output with WaitFor. Every test shares the collection's AddonFixture, so xUnit runs them
 * one at a time against the same client and database.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.AddonLogic.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Tests.Support;
using Xunit;
using static SBO.Tests.Businesslogic.PriceTests;

namespace SBO.Tests.UI
{
    /// <summary>The client user's jobs in grids: typing into cells, ticking, selecting rows and following cell links; and typed answers to message boxes.</summary>
    [Collection(AddonCollection.Name)]
    public class DriverJobTests
    {
        /// <summary>
        /// The shared fixture; only its CompanyFolder and ClientOutput are read here.
        /// </summary>
        private readonly AddonFixture _addon;

        public DriverJobTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// Reaches the native DataTable behind a grid item; the cast throws if the item named
        /// gridUid is not a grid.
        /// </summary>
        private static SAPbouiCOM.DataTable Table(Form form, string gridUid) => ((Grid)form.Items.Item(gridUid).Specific).DataTable;

        [Fact]
        public void RatesTypedIntoTheMissingRatesAreStored()
        {
            // The day is fixed so that the query at the end finds exactly the row the form stored.
            var day = new DateTime(2024, 5, 2);
            // GetMissingRates is asked about EUR on that day, with "DKK" passed to the controller;
            // its MissingRates are what the form lists for the user to fill in.
            var missing = new ExchangeRateController(new BestPossibleConnectionContext(), "DKK").GetMissingRates(new[] { new CurrencyRateCheckEntry("EUR", day) });
            SetMissingCurrencyRatesForm.OpenForm(missing.MissingRates);
            var form = Client.LastForm(SetMissingCurrencyRatesForm.FormType);

            // The rate goes into column BOY_DT1EUR of row 0, and typing alone must switch the form
            // to update mode before item "1" is pressed.
            Client.TypeIntoCell(form, "BOY_G1", "BOY_DT1EUR", 0, "7.4612");
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, form.Mode);
            Client.Press(form, "1");

            var rate = new DataLayerCommand("SELECT Rate FROM ORTT WHERE Currency = @Currency AND RateDate = @Day");
            rate.AddParameter("@Currency", "EUR");
            rate.AddParameter("@Day", day);
            // Compared to four decimal places, so a rate read back as a double still matches
            // 7.4612.
            Assert.Equal(7.4612, DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(rate), 4);
        }

        [Fact]
        public void ASelectedRowOfTheCheckInLogIsRemoved()
        {
            // An add-on with server components logs their check-ins: its own start, over a company of its own.
            var folder = System.IO.Path.Combine(_addon.CompanyFolder, "checkin");
            // Disposing the LicensedAddon at the end of the using block ends this separate add-on
            // once the checks are done.
            using (var client = new LicensedAddon(folder))
            {
                // The first start asks for a client restart, and that prompt is answered before
                // any menu command is sent.
                client.WaitFor("needs a restart of the client");
                client.Type("1");
                foreach (var service in new[] { "Test import", "Test export" })
                {
                    // Two log rows are written straight into the table, each with Code, Name and
                    // component name set to the service; the timestamp uses the invariant culture
                    // in the dd-MM-yyyy HH:mm:ss shape.
                    client.Sql("INSERT INTO [@BOY_SBO_SCALOG] (Code, Name, U_BOY_LASTR, U_BOY_COMPONAME, U_BOY_VERS, U_BOY_MCNAME, U_BOY_IP) VALUES (@p0, @p0, @p1, @p0, '1.0', 'host1', '127.0.0.1')",
                        service, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                }
                client.Type("menu SBO_" + LicensedAddon.ProductIdentifier + "_SCCL");
                client.Type("form BOY_SBO_SCAL");
                // The form dump printed up to BOY_B2 decides which service counts as the second
                // row, and the row left after the delete must be the other one.
                var second = client.WaitFor("BOY_B2").Contains("| BOY_D1a=Test export,") ? "Test export" : "Test import";

                // Clicking row header 1 selects that row before BOY_B1 asks to delete it, and the
                // confirmation box is then answered with "1".
                client.Type("click BOY_SBO_SCAL BOY_G1 RowsHeader 1");
                client.Type("press BOY_SBO_SCAL BOY_B1");
                client.WaitFor("message box: Are you sure you want to delete the selected line?");
                client.Type("1");
                // Asking for the form again prints a fresh dump, which must now report a single
                // row.
                client.Type("form BOY_SBO_SCAL");

                Assert.Contains("BOY_G1 grid: 1 rows: ", client.WaitFor("BOY_B2"));
                // GROUP_CONCAT over the log table must return only the one remaining component
                // name.
                Assert.Equal(second == "Test export" ? "Test import" : "Test export", client.Sql("SELECT GROUP_CONCAT(U_BOY_COMPONAME) FROM [@BOY_SBO_SCALOG]"));
            }
        }

        [Fact]
        public void TheEventLogsMessageBoxFromAThreadOfItsOwnTakesTheAnswerAndTheNextLineIsAnAction()
        {
            // The event log's folder is opened by a program started on a thread of its own, which shows in a message box that there is none.
            var folder = System.IO.Path.Combine(_addon.CompanyFolder, "eventlog");
            using (var client = new LicensedAddon(folder))
            {
                client.WaitFor("needs a restart of the client");
                client.Type("1");
                // This menu makes the add-on open a folder from a thread of its own, and the
                // message box it raises must still take typed input.
                client.Type("menu SBO_" + LicensedAddon.ProductIdentifier + "_E");
                client.WaitFor("message box: Cannot find the specified file");
                // The answer and the next action are typed at once.
                client.Type("1\nforms");

                // The "1" must be taken as the box's answer and "forms" run as a new command,
                // whose listing includes form 169.
                Assert.Contains("message box answered: 1", client.WaitFor("form 169 "));
            }
        }

        [Fact]
        public void ASolutionLinkOfTheLicenceFailureFormIsFollowed()
        {
            // The connectivity check finds no connection: its host has no address.
            var host = Environment.GetEnvironmentVariable("BOY_CONNECTIVITY_HOST");
            Environment.SetEnvironmentVariable("BOY_CONNECTIVITY_HOST", "nohost.invalid");
            try
            {
                // The check runs while the form opens, so the variable only has to be changed
                // around OpenForm.
                LicenseCheckFailedForm.OpenForm();
            }
            finally
            {
                Environment.SetEnvironmentVariable("BOY_CONNECTIVITY_HOST", host);
            }
            var form = Client.LastForm(LicenseCheckFailedForm.FormType);
            // The first row of BOY_G1 must name the failure that was found.
            Assert.StartsWith("No internet detected", (string)Table(form, "BOY_G1").GetValue("BOY_D1A", 0));

            // Following the link in that cell shows the advice as a message box, which the client
            // prints into the fixture's ClientOutput.
            Client.PressLink(form, "BOY_G1", "BOY_D1A", 0);
            Assert.Contains("message box: Please ensure internet connectivity.", _addon.ClientOutput);
        }

        [Fact]
        public void LineSearchInTheLicenceGridFindsTheNextLineAfterTheSelectedOne()
        {
            // Two users with keys 141 and 142 whose names both start with "Test", the term
            // searched for below.
            Insert("INSERT INTO OUSR (INTERNAL_K, USERID, USER_CODE, U_NAME) VALUES (141, 141, @p0, @p1)", "tsta", "Test Anna");
            Insert("INSERT INTO OUSR (INTERNAL_K, USERID, USER_CODE, U_NAME) VALUES (142, 142, @p0, @p1)", "tstb", "Test Bert");
            LicenseForm.OpenForm();
            var form = Client.LastForm(LicenseForm.FormType);
            var users = Table(form, "BOY_G01");
            // Finds a user's row by the user code in column BOY_DT0102; Single throws if the code
            // is absent or repeated, so the grid's order never matters.
            int Row(string user) => Enumerable.Range(0, users.Rows.Count).Single(r => (string)users.GetValue("BOY_DT0102", r) == user);

            // The selected row of tsta is where the search starts; BOY_B02 then looks for "Test"
            // from the line after it.
            Client.ClickCell(form, "BOY_G01", "RowsHeader", Row("tsta"));
            Client.Type(form, "BOY_E07", "Test");
            Client.Press(form, "BOY_B02");

            var grid = (Grid)form.Items.Item("BOY_G01").Specific;
            // Only tstb's row may end up selected, which proves the search moved past tsta instead
            // of matching it again.
            Assert.Equal(new[] { Row("tstb") }, Enumerable.Range(0, users.Rows.Count).Where(grid.Rows.IsSelected));
        }
    }
}
