/*
 * Drives the add-on's WinForms windows from the test thread, while each window runs its own
 * message loop on a separate STA thread. Show creates and shows a control on such a thread, and
 * OpenForm finds a window the program opened itself. Every read or write of a control goes through
 * OnUi, which marshals to the owning thread with Invoke. Clicks are queued with BeginInvoke,
 * because Invoke would block the caller until a modal box opened by the click closes. WaitFor then
 * polls up to 20 seconds for the effect, and tests that change global connection or settings state
 * restore it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.View;
using SBO.DataAccess;
using SBO.DI.External;
using SBO.DI.External.Control;
using SBO.Tests.Support;
using SBO.UI.HostedForm.Control;
using SBO.UI.HostedForm.View;
using Xunit;
using DiConnection = SBO.DI.Connection;

namespace SBO.Tests.UI
{
    /// <summary>The WinForms windows, each shown on its own STA thread as the program opens it.</summary>
    [Collection(AddonCollection.Name)]
    public class WinFormsTests
    {
        private readonly AddonFixture _addon;

        public WinFormsTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void LoginDialogRefusesAWrongPasswordThenSavesAndListsTheConnectionEncrypted()
        {
            const string name = "EXA_LOGIN_TEST";
            // The last login and the lazy flag are kept so that finally can restore both.
            var lastLogin = StoredConnectionController.GetLastLoginConnection();
            var lazy = Addon.LazyDiApiConnection;
            // A run that stopped half-way may have left the connection stored.
            foreach (var left in StoredConnectionController.GetStoredConnections().Where(x => x.Name == name)) File.Delete(left.Path);
            // The dialog logs in itself: no lazy connection through the client's session meanwhile.
            Addon.LazyDiApiConnection = false;
            // Disconnecting first means only the dialog's own login can connect, which the
            // Connected checks then prove.
            DiConnection.Disconnect();
            try
            {
                // ShowDialog runs a modal loop on the STA thread, and Show returns once the dialog
                // is visible.
                var form = Show(() => new LoginForm(name), f => f.ShowDialog());
                OnUi(form, () =>
                {
                    Find<TextBox>(form, "textBoxServer").Text = "localhost";
                    Find<TextBox>(form, "textBoxUsername").Text = "manager";
                    Find<TextBox>(form, "textBoxPassword").Text = "wrong";
                    Find<ComboBox>(form, "comboBoxCompany").Text = "SBODEMO";
                    Find<CheckBox>(form, "checkBoxSavePassword").Checked = true;
                });

                form.BeginInvoke(new Action(() => Find<Button>(form, "buttonOK").PerformClick()));
                // The refused login raises a message box; CloseMessageBox reads its text and
                // closes it so the dialog can continue.
                Assert.Contains("Wrong password for user: manager", CloseMessageBox());
                Assert.False(DiConnection.SboCompany.Connected);
                // A refused login must neither connect nor store the connection, even though
                // saving the password was ticked.
                Assert.DoesNotContain(StoredConnectionController.GetStoredConnections(), x => x.Name == name);

                OnUi(form, () => Find<TextBox>(form, "textBoxPassword").Text = "manager");
                form.BeginInvoke(new Action(() => Find<Button>(form, "buttonOK").PerformClick()));
                // On success the dialog closes with OK and leaves the DI connection on SBODEMO.
                Assert.True(WaitFor(() => form.IsDisposed || !form.Visible));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(DiConnection.SboCompany.Connected);
                Assert.Equal("SBODEMO", DiConnection.GetCompanyDb());

                var stored = StoredConnectionController.GetStoredConnections().Single(x => x.Name == name);
                // The password must be stored, but never as the typed text.
                Assert.False(string.IsNullOrEmpty(stored.Password));
                Assert.NotEqual("manager", stored.Password);

                // Opening the dialog again with the same name must select the stored favourite and
                // fill in the decoded password.
                var again = Show(() => new LoginForm(name), f => f.ShowDialog());
                OnUi(again, () =>
                {
                    Assert.Equal(stored.Path, ((DI.External.Model.StoredConnection)Find<ComboBox>(again, "comboBoxFavorites").SelectedItem).Path);
                    Assert.Equal("manager", Find<TextBox>(again, "textBoxPassword").Text);
                    again.Close();
                });

                // Connecting by name alone must work from the stored file, which is then deleted.
                DiConnection.Disconnect();
                StoredConnectionController.Connect(name);
                Assert.True(DiConnection.SboCompany.Connected);
                File.Delete(stored.Path);
            }
            finally
            {
                // The last login is saved back, and the DI connection is rebuilt through the
                // client's application before the lazy flag is restored.
                StoredConnectionController.SaveStoredConnection(lastLogin);
                DiConnection.Disconnect();
                DiConnection.Connect(SBO.UI.Connection.SboApplication);
                Addon.LazyDiApiConnection = lazy;
            }
        }

        [Fact]
        public void DebuggerListsTheAddonsEventsAsTheyCome()
        {
            SBO.UI.Connection.SboApplication.ActivateMenuItem(SboFunctionMenuItems.AddonHelpAndSupportAddonDebugging);
            AddOnDebuggerForm form = null;
            // The menu opens the debugger on its own thread, so the form is polled for until that
            // thread has made its window.
            Assert.True(WaitFor(() => (form = OpenForm<AddOnDebuggerForm>()) != null));
            var grid = Find<DataGridView>(form, "dataGridViewEvents");
            // The grid's DataSource is set after the window appears, so the events are read only
            // once it exists.
            Assert.True(WaitFor(() => OnUi(form, () => grid.DataSource != null)));
            try
            {
                // An event logged by hand must be the first row, and the query run after it must
                // appear in a later row naming its table.
                Addon.LogDebugAddonEvent(() => new AddOnDebugEventArgs("NotesModule", "note saved"));
                DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM [@EXA_NOTES]");

                var rows = OnUi(form, () => grid.Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells["Type"].Value + ": " + r.Cells["Description"].Value).ToList());
                Assert.Equal("NotesModule: note saved", rows[0]);
                Assert.Contains(rows.Skip(1), r => r.Contains("@EXA_NOTES"));
            }
            finally
            {
                // The debugger is closed on its own thread.
                OnUi(form, form.Close);
            }
        }

        [Fact]
        public void DatabaseInformationFormSavesTheCredentialsAndReadsThemBack()
        {
            // The add-on created its tables on this start; after the restart it asks for, the settings row is read (and made).
            DatabaseInformationController.Refresh();
            var form = OpenDatabaseInformation();
            // The current credentials are read first so that finally can save them back.
            var username = OnUi(form, () => Find<TextBox>(form, "textBoxUsername").Text);
            var password = OnUi(form, () => Find<TextBox>(form, "textBoxPassword").Text);
            try
            {
                // Save closes the form, so opening it again rereads the stored row.
                Save(form, "dbuser", "secret");

                form = OpenDatabaseInformation();
                Assert.Equal("dbuser", OnUi(form, () => Find<TextBox>(form, "textBoxUsername").Text));
                Assert.Equal("secret", OnUi(form, () => Find<TextBox>(form, "textBoxPassword").Text));
                var saved = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString("SELECT U_BOY_DB_PASS FROM [@BOY_SBO_DBINFO] WHERE Code = 'Setup'");
                Assert.False(string.IsNullOrEmpty(saved));
                // The stored password must not be the plain text.
                Assert.NotEqual("secret", saved);
            }
            finally
            {
                Save(form, username, password);
            }
        }

        [Fact]
        public void DatabaseInformationFormShowsTheSavedUserNameAndPasswordOption()
        {
            DatabaseInformationController.Refresh();
            // The settings row must not use integrated security, so the form must tick user name
            // and password and enable the user name box.
            Assert.False(DatabaseInformationController.GetDatabaseInformation().UseIntegratedSecurity);
            var form = OpenDatabaseInformation();
            try
            {
                Assert.True(OnUi(form, () => Find<RadioButton>(form, "radioButtonUsenameAndPassword").Checked));
                Assert.False(OnUi(form, () => Find<RadioButton>(form, "radioButtonWindowsAuthentication").Checked));
                Assert.True(OnUi(form, () => Find<TextBox>(form, "textBoxUsername").Enabled));
            }
            finally
            {
                // The close is queued, and the wait lasts until no such form is open, so later
                // tests start without one.
                form.BeginInvoke(new Action(form.Close));
                Assert.True(WaitFor(() => OpenForm<DatabaseInformationForm>() == null));
            }
        }

        /// <summary>
        /// FormClosing records the thread it runs on; the field is volatile so that the polling
        /// test thread sees the write.
        /// </summary>
        private class UnplacedHostedControl : DotNetForm
        {
            public volatile Thread ShowThread;
            public override void FormClosing() { ShowThread = Thread.CurrentThread; }
        }

        [Fact]
        public void HostedControlWhoseClientFormIsNotFoundEndsItsThread()
        {
            var control = new UnplacedHostedControl();
            var parent = control.OpenForm("EXA_DOTNET_FORM", "Hosted", 300, 200, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable,
                SBO.AddonLogic.Model.DefaultWindowPosition.Centered, SAPbouiCOM.BoFormStateEnum.fs_Restore, loadFromXml: false);
            try
            {
                // No native window has the title: the show fails, the control closes itself and its thread must end.
                Assert.True(WaitFor(() => control.ShowThread != null));
                // Join with a 20 second limit proves that the thread the close ran on really ends.
                Assert.True(control.ShowThread.Join(TimeSpan.FromSeconds(20)));
            }
            finally
            {
                parent.Close();
            }
        }

        [Fact]
        public void UserControlIsPlacedInTheClientFormDockedAndFree()
        {
            var form = new HostForm();
            try
            {
                // No native client window exists to parent the control into: the hoster says so.
                var error = Assert.ThrowsAny<Exception>(() => form.DotNetUserControls.Add(() => new UserControl(), new DockedPlacement()));
                Assert.Contains("Could not find the form created", error.ToString());

                // The control is placed on a plain Form run with Application.Run on the STA
                // thread, which gives it a real window to resize.
                var control = Show(() => new UserControl(), c => Application.Run(new Form { Controls = { c } }));
                OnUi(control, () =>
                {
                    // Docked placement must size the control to the host form's whole client area.
                    control.HandleResize(new DockedPlacement(), form);
                    Assert.Equal(new System.Drawing.Size(form.ClientWidth, form.ClientHeight), control.Size);

                    // FreePlacement(10, 20, 30, 40) must put the control at (10, 20) and make it
                    // 50 smaller than the client area in each direction.
                    control.HandleResize(new FreePlacement(10, 20, 30, 40), form);
                });
                // Mono's X11 driver sets a window's bounds from its configure events on whatever thread reads them, so a
                // size read at once can still be the one before the move; the control's own loop ends with the last.
                Assert.True(WaitFor(() => OnUi(control, () => control.Location == new System.Drawing.Point(10, 20)
                    && control.Size == new System.Drawing.Size(form.ClientWidth - 50, form.ClientHeight - 50))));
                OnUi(control, () =>
                {
                    // FreePlacementHosterForm(20, 10, 40, 30) must take bounds at (10, 20), 40
                    // narrower and 60 lower than the client area.
                    var hosted = new FreePlacementHosterForm(20, 10, 40, 30) { ParentB1Form = form };
                    hosted.InitializeForm();
                    Assert.Equal(new System.Drawing.Rectangle(10, 20, form.ClientWidth - 40, form.ClientHeight - 60), hosted.Bounds);
                    // Windows are left to no thread that has ended: Mono's X11 driver may crash on them.
                    hosted.Dispose();
                    // Both windows are closed on the control's thread before that thread ends.
                    control.FindForm().Close();
                });
            }
            finally
            {
                form.Close();
            }
        }

        [B1Form("EXA_HOST_FORM")]
        public class HostForm : ModuleFormAdapterEx
        {
            public HostForm() : base("Hosted control", SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 400, 300)
            {
                InitializeComponents(() => { });
                // The form is made visible only after its components are set up.
                Visible = true;
            }
        }

        private static DatabaseInformationForm OpenDatabaseInformation()
        {
            // OpenForm shows the form on a thread of its own, so the helper waits until the form
            // is both found and visible.
            DatabaseInformationForm.OpenForm();
            DatabaseInformationForm form = null;
            Assert.True(WaitFor(() => (form = OpenForm<DatabaseInformationForm>()) != null && OnUi(form, () => form.Visible)));
            return form;
        }

        private static void Save(DatabaseInformationForm form, string username, string password)
        {
            OnUi(form, () =>
            {
                Find<RadioButton>(form, "radioButtonUsenameAndPassword").Checked = true;
                Find<TextBox>(form, "textBoxUsername").Text = username;
                Find<TextBox>(form, "textBoxPassword").Text = password;
            });
            // The OK click is queued, and the wait lasts until the form is gone and its window
            // handle destroyed.
            form.BeginInvoke(new Action(() => Find<Button>(form, "buttonOk").PerformClick()));
            Assert.True(WaitFor(() => OpenForm<DatabaseInformationForm>() == null && !form.IsHandleCreated));
        }

        /// <summary>Creates the control on a new STA thread, shows it there and returns once it is shown.</summary>
        private static T Show<T>(Func<T> create, Action<T> show) where T : Control
        {
            // Set by the new thread and polled by the caller until it is non-null.
            T control = null;
            var thread = new Thread(() =>
            {
                control = create();
                show(control);
            }) { IsBackground = true };
            // WinForms windows need a single-threaded apartment, so it is set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // InvokeRequired only becomes true once the window handle exists on the other thread,
            // and Visible is then read through Invoke.
            Assert.True(WaitFor(() => control != null && control.InvokeRequired && OnUi(control, () => control.Visible)));
            return control;
        }

        /// <summary>The open form once its own thread has made its window: till then Mono's Invoke runs on the caller.</summary>
        private static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed && f.InvokeRequired);
        }

        /// <summary>Closes the message box the user sees and returns its text.</summary>
        private static string CloseMessageBox()
        {
            Form box = null;
            // The box is found by its type name, and only once its thread owns a window.
            Assert.True(WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.InvokeRequired)) != null));
            // Its text is read by reflection from the non-public field msgbox_text.
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
            // The close is queued so that the box's own thread carries it out.
            box.BeginInvoke(new Action(box.Close));
            return text;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested children; Single throws unless exactly one control has the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void OnUi(Control control, Action action)
        {
            // Invoke blocks until the action has run on the control's thread, and an exception
            // thrown there comes back to the caller.
            control.Invoke(action);
        }

        private static T OnUi<T>(Control control, Func<T> func)
        {
            return (T)control.Invoke(func);
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Polls every 50 ms for up to 20 seconds and returns false on timeout; every caller
            // asserts the result.
            var end = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < end)
            {
                if (condition()) return true;
                Thread.Sleep(50);
            }
            return false;
        }
    }
}
