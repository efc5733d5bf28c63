/*
 * Drives three add-on paths through the shared fixture and the simulated client. The first sends
 * an error report while this process's standard output is pointed at a file. The other two save an
 * employee's remote-access form whose parent is either already closed or a bare form built by the
 * test. Each remote-access test reads only the client output written after its own start offset,
 * so messages from earlier tests in the shared fixture cannot satisfy its assertions.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.View;
using SBO.Tests.Businesslogic;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    /// <summary>Error reports handed to the feedback sender, and employee remote access saved after its parent form closed.</summary>
    [Collection(AddonCollection.Name)]
    public class FeedbackAndRemoteAccessTests
    {
        private readonly AddonFixture _addon;

        public FeedbackAndRemoteAccessTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// dup and dup2 come from the C library, so this test needs a Unix-like system. They let
        /// the test swap file descriptor 1 out and put it back.
        /// </summary>
        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [Fact]
        public void ErrorReportIsWrittenAndHandedToTheFeedbackSender()
        {
            // The user takes part in the feedback program, and the sender's standard output (this
            // process's, which it inherits) goes to a file while the report is sent.
            var marker = Path.Combine(Addon.AddonData.GetUserCachedDataFolder(), "SendErrorFeedback.txt");
            var senderOutput = Path.Combine(_addon.CompanyFolder, "SendFeedback.out");
            File.WriteAllText(marker, string.Empty);
            // dup(1) keeps a second descriptor for the real standard output, which the finally
            // block restores with dup2.
            var stdout = dup(1);
            string shown = string.Empty;
            using (var capture = new FileStream(senderOutput, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                // Pointing descriptor 1 at the capture file sends anything written to this
                // process's standard output into SendFeedback.out, including output from a child
                // that inherits it.
                dup2(capture.SafeFileHandle.DangerousGetHandle().ToInt32(), 1);
                try
                {
                    SBO.Feedback.Control.Controller.SendErrorData(new InvalidOperationException("Notes could not be archived"));
                    // Polls every 100 ms for up to 300 rounds, about 30 seconds, until the sender
                    // prints "nothing sent". The capture file is shared ReadWrite so it can be
                    // read while still open for writing.
                    for (var i = 0; i < 300 && !shown.Contains("nothing sent"); i++)
                    {
                        Thread.Sleep(100);
                        using (var reader = new StreamReader(new FileStream(senderOutput, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                            shown = reader.ReadToEnd();
                    }
                }
                finally
                {
                    dup2(stdout, 1);
                    // The marker is deleted in finally so that the feedback opt-in does not
                    // outlast this test, even when sending throws.
                    File.Delete(marker);
                }
            }

            // Group 1 is the report file's path and group 2 its stated size. The file must still
            // exist afterwards, and its length must equal that size.
            var report = Regex.Match(shown, @"report (.+) \((\d+) bytes\), use proxy False, proxy address NO_PROXY_SET");
            Assert.True(report.Success, shown);
            Assert.True(long.Parse(report.Groups[2].Value) > 0);
            Assert.Equal(long.Parse(report.Groups[2].Value), new FileInfo(report.Groups[1].Value).Length);
        }

        [Fact]
        public void RemoteAccessIsSavedWhenItsParentFormHasClosed()
        {
            // @p0 binds the first name. Employee 714 is the one the remote-access form is opened
            // for and whose user GetEmployeeData reads back.
            PriceTests.Insert("INSERT INTO OHEM (empID, firstName, lastName) VALUES (714, @p0, 'Remote')", "Anna");
            Client.Menu(ExampleAddon.NotesModule.MenuUid);
            var parent = Client.LastForm(ExampleAddon.NotesForm.FormType);
            EmployeeRemoteAccessForm.OpenForm(714, parent.UniqueID);
            var form = Client.LastForm(EmployeeRemoteAccessForm.FormType);
            // The parent is closed before saving, and the save must still report success with no
            // error status.
            parent.Close();
            var start = _addon.ClientOutput.Length;

            Client.Type(form, "BOY_E1", "anna.remote");
            Client.Type(form, "BOY_E2", "s3cret");
            // The form is switched to update mode before "1" is pressed, since that is the button
            // the save is expected on.
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Client.Press(form, "1");

            var shown = _addon.ClientOutput.Substring(start);
            Assert.Contains("status [Success] Remote access saved", shown);
            Assert.DoesNotContain("status [Error]", shown);
            Assert.Equal("anna.remote", EmployeeRemoteAccessController.GetEmployeeData(714).User);
        }

        [Fact]
        public void RemoteAccessSaveSearchesTheEmployeeOnItsParentInsteadOfCancellingIt()
        {
            PriceTests.Insert("INSERT INTO OHEM (empID, firstName, lastName) VALUES (715, @p0, 'Remote')", "Bert");
            // The employee form as the client has it: "33" the employee number, "1" OK/Find, "2" Cancel.
            var parent = new SBO.UI.B1Form("Employee", "EXA_EMPLOYEE", BoFormBorderStyle.fbs_Fixed, 300, 200, true);
            parent.EditTexts.Add("33", "Employee No.");
            parent.Buttons.AddOk();
            parent.Buttons.AddCancel();
            EmployeeRemoteAccessForm.OpenForm(715, parent.UniqueID);
            var form = Client.LastForm(EmployeeRemoteAccessForm.FormType);
            var start = _addon.ClientOutput.Length;

            Client.Type(form, "BOY_E1", "bert.remote");
            Client.Type(form, "BOY_E2", "s3cret");
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Client.Press(form, "1");

            var shown = _addon.ClientOutput.Substring(start);
            Assert.Contains("status [Success] Remote access saved", shown);
            // The parent must stay open, switch to find mode and hold 715 in item "33", rather
            // than being closed through its Cancel button.
            Assert.DoesNotContain("form closed: " + parent.UniqueID, shown);
            Assert.Equal(BoFormMode.fm_FIND_MODE, parent.InnerForm.Mode);
            Assert.Equal(715, parent.EditTexts["33"].ValueAsInteger);
            // The test closes the parent it built itself, so that it does not stay open in the
            // shared client.
            parent.Close();
        }
    }
}
