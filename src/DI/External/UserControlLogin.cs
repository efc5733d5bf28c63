/*
 * A WinForms login panel that collects server, server type, credentials and company, connects
 * through Connection.Connect, and keeps named favorite connections as XML files. The constructor
 * fills the server-type list, loads the favorites and shows the last-used connection, and choosing
 * a favorite copies it into the fields. OK reads the fields into a StoredConnection, connects,
 * saves it as the last login and raises LoginOk; Cancel raises LoginCancel. Refresh asks the
 * server for its company list. Stored passwords pass through EncryptionController with
 * EncryptionController.EncryptPassword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SAPbobsCOM;
using SBO.AddonLogic.LRF;
using SBO.DI.External.Control;
using SBO.DI.External.Model;

namespace SBO.DI.External
{
    public partial class UserControlLogin : UserControl
    {
        public delegate void LoginCancelDelegate(object sender, EventArgs e);

        public delegate void LoginOkDelegate(object sender, EventArgs e);

        public delegate void SwitchedModeDelegate(object sender, ModeEventArgs e);

        #region Original

        /// <summary>
        /// When set, a successful OK also saves the connection as a favorite under this name, and
        /// SelectFavorite looks for a favorite with this exact name.
        /// </summary>
        public string DefaultStoreAsThisName { get; set; }

        public UserControlLogin()
        {
            InitializeComponent();

            comboBoxServerType.Items.AddRange(ServerTypeController.GetSupportedServerTypes().ToArray());

            // Server types and favorites must be loaded before the last connection is displayed,
            // because DisplayStoredConnection matches against both lists.
            ListFavorites();

            DisplayStoredConnection(StoredConnectionController.GetLastLoginConnection());
        }

        private void ListFavorites()
        {
            comboBoxFavorites.Items.Clear();

            // A null result leaves the favorites list empty rather than failing.
            var storedConnections = StoredConnectionController.GetStoredConnections();
            if (storedConnections != null)
                comboBoxFavorites.Items.AddRange(storedConnections.ToArray());
        }

        public event LoginCancelDelegate LoginCancel;
        public event LoginOkDelegate LoginOk;

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = LoginCancel;
            handler?.Invoke(this, e);
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            var storedConnection = GetConnectionFromGui();

            try
            {
                var serverType = ServerTypeController.GetSapValueFromCode(storedConnection.ServerType);

                var username = storedConnection.Username;
                var password = storedConnection.Password;

                // Windows-account logon sends a single backslash as the username and an empty
                // password in place of the typed values.
                if (checkBoxLoginWithWindowsAccount.Checked)
                {
                    username = "\\";
                    password = "";
                }

                Connection.Connect(storedConnection.Server, username, password, storedConnection.Database, string.Empty, BoSuppLangs.ln_English, serverType);

                // The typed password is encrypted only after Connect has used it in plain form;
                // with remember unchecked, an empty string is stored instead.
                var encryptedPassword = checkBoxSavePassword.Checked ? EncryptionController.Encrypt(storedConnection.Password, EncryptionController.EncryptPassword) : string.Empty;

                storedConnection.Password = encryptedPassword;
                // Every successful login overwrites the same last-login file, which the
                // constructor reads at the next start.
                storedConnection.Path = MyAddonsFolderController.GetLastLoginFile();
                storedConnection.Name = "Last used connection";

                StoredConnectionController.SaveStoredConnection(storedConnection);

                if (!string.IsNullOrEmpty(DefaultStoreAsThisName))
                {
                    SaveFavoriteConnection(DefaultStoreAsThisName);
                }

                var handler = LoginOk;
                handler?.Invoke(this, e);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }

            Cursor.Current = Cursors.Arrow;
        }

        private StoredConnection GetConnectionFromGui()
        {
            var server = textBoxServer.Text;
            var serverTypez = (ServerType)comboBoxServerType.SelectedItem;
            var username = textBoxUsername.Text;
            var password = textBoxPassword.Text;
            // A company picked from the list filled by Refresh gives its DbName; otherwise the
            // typed or restored combo text is used as the database name.
            var database = (comboBoxCompany.SelectedItem != null) ? ((Company)comboBoxCompany.SelectedItem).DbName : comboBoxCompany.Text;
            bool logonWithWindowsAccount = checkBoxLoginWithWindowsAccount.Checked;

            // With no server type selected, an empty code is stored; Path and Name stay null for
            // the caller to set.
            var serverTypeAsString = serverTypez != null ? serverTypez.Code : string.Empty;
     
            return new StoredConnection(path: null, name: null, server: server, serverType: serverTypeAsString, username: username, password: password, database: database, logonWithWindowsAccount: logonWithWindowsAccount);
        }

        private void DisplayStoredConnection(StoredConnection storedConnection)
        {
            textBoxServer.Text = storedConnection.Server;
            textBoxUsername.Text = storedConnection.Username;
            comboBoxCompany.Text = storedConnection.Database;

            // An empty stored password leaves the password box and the remember box as they were.
            if (!string.IsNullOrEmpty(storedConnection.Password))
            {
                textBoxPassword.Text = EncryptionController.Decrypt(storedConnection.Password, EncryptionController.EncryptPassword);
                checkBoxSavePassword.Checked = true;
            }

            // Changing this to true fires checkBoxLoginWithWindowsAccount_CheckedChanged, which
            // empties the username and password just filled in.
            checkBoxLoginWithWindowsAccount.Checked = storedConnection.LogonWithWindowsAccount;

            // An unknown or empty code leaves the current server-type selection unchanged.
            var serverType = comboBoxServerType.Items.Cast<ServerType>().FirstOrDefault(x => x.Code == storedConnection.ServerType);
            if (serverType != null)
            {
                comboBoxServerType.SelectedItem = serverType;
            }

            // Passwords are compared in their stored, encrypted form on both sides. Exactly one
            // match shows that favorite's name; zero or several matches show the connection's own
            // Name, such as "Last used connection".
            var matches = comboBoxFavorites.Items.Cast<StoredConnection>().Where(x => x.Database == storedConnection.Database &&
                                                                                        x.Password == storedConnection.Password &&
                                                                                        x.Server == storedConnection.Server &&
                                                                                        x.Username == storedConnection.Username).ToList();

            comboBoxFavorites.Text = matches.Count == 1 ? matches.First().Name : storedConnection.Name;
        }

        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            var server = textBoxServer.Text;
            if (server == string.Empty)
            {
                MessageBox.Show(SboTranslation.YouNeedToTypeInAServerInOrderToGetTheCompanyList);
                return;
            }

            try
            {
                // With no server type selected, this cast gives null and the property access
                // throws, which ends in the catch message.
                var serverType = ((ServerType)comboBoxServerType.SelectedItem).DataServerType;
                var companies = GetDatabasesForServer(server, serverType, SAPbobsCOM.BoSuppLangs.ln_English);

                // The list is sorted by DbName, while each entry is displayed through
                // Company.ToString.
                comboBoxCompany.DataSource = companies.OrderBy(x => x.DbName).ToList();

                // The drop-down width is fitted to the entry with the most characters. Example:
                // text measuring 180 pixels gives a width of 190.
                var longestCompany = companies.OrderByDescending(x => x.ToString().Length).FirstOrDefault();

                if (longestCompany != null)
                    comboBoxCompany.DropDownWidth = TextRenderer.MeasureText(longestCompany.ToString(), comboBoxCompany.Font).Width + 10;
            }
            catch (Exception exception)
            {
                var tempErrorMessage = exception.Message;
                // An empty message is replaced so the dialog never shows only the server hint in
                // parentheses.
                if (tempErrorMessage == "")
                    tempErrorMessage = "<Exception with empty error message>";

                MessageBox.Show(string.Format("{0} ({1})", tempErrorMessage, SboTranslation.PleaseMakeSureToEnterServerData));
            }

            Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// Lists databases without logging on: only server, server type and language are set on a
        /// fresh SAPbobsCOM.Company before GetCompanyList. Column 0 of each row is the database
        /// name and column 1 the readable name; MoveNext advances until EoF.
        /// </summary>
        private List<Company> GetDatabasesForServer(string server, BoDataServerTypes serverType, BoSuppLangs language)
        {
            List<Company> companyList = new List<Company>();

            SAPbobsCOM.Company sboCompany = new SAPbobsCOM.Company
            {
                Server = server,
                DbServerType = serverType,
                language = language
            };

            Recordset rs = sboCompany.GetCompanyList();
            while (!rs.EoF)
            {
                string dbName = rs.Fields.Item(0).Value.ToString();
                string humanreadable = rs.Fields.Item(1).Value.ToString();
                companyList.Add(new Company(dbName, humanreadable));

                rs.MoveNext();
            }

            return companyList;
        }

        /// <summary>
        /// Shadows SAPbobsCOM.Company inside this control, which is why the DI type is written
        /// fully qualified. Example: DbName "X1" with HumanName "Demo" displays as "X1 (Demo)", and
        /// an empty HumanName shows just "X1".
        /// </summary>
        class Company
        {
            public Company(string dbName, string humanName)
            {
                DbName = dbName;
                HumanName = humanName;
            }

            public string HumanName { get; set; }
            public string DbName { get; private set; }

            public override string ToString()
            {
                if (HumanName != string.Empty)
                    return DbName + " (" + HumanName + ")";
                else
                    return DbName;
            }
        }

        #endregion

        private void ButtonAddUpdateFavoriteClick(object sender, EventArgs e)
        {
            // The favorite name is whatever text is in the favorites combo, so typing a new name
            // creates a favorite and an existing name updates it.
            var name = comboBoxFavorites.Text;
            if (string.IsNullOrEmpty(name))
            {
                comboBoxFavorites.Focus();
                MessageBox.Show(SboTranslation.PleaseProvideAName);
                return;
            }

            SaveFavoriteConnection(name);

            // The list is reloaded so that a new or renamed favorite appears at once.
            ListFavorites();
            MessageBox.Show(SboTranslation.Saved);
        }

        private void SaveFavoriteConnection(string name)
        {
            // The name match ignores case, so saving "TEST" reuses the file of "Test" and
            // overwrites it under the new spelling.
            var existing = StoredConnectionController.GetStoredConnections().FirstOrDefault(x => x.Name.ToUpperInvariant() == name.ToUpperInvariant());
            var currentlySelected = GetConnectionFromGui();
            currentlySelected.Name = name;
            // The password is stored under the same rule as on OK: encrypted when remember is
            // checked, otherwise empty.
            var encryptedPassword = checkBoxSavePassword.Checked ? EncryptionController.Encrypt(currentlySelected.Password, EncryptionController.EncryptPassword) : string.Empty;
            currentlySelected.Password = encryptedPassword;

            if (existing != null)
            {
                currentlySelected.Path = existing.Path;
            }
            else
            {
                // A new favorite gets its own GUID-named XML file in the stored-connection folder,
                // so names never have to be valid file names.
                currentlySelected.Path = System.IO.Path.Combine(MyAddonsFolderController.GetStoredConnectionFolder(), Guid.NewGuid() + ".xml");
            }

            StoredConnectionController.SaveStoredConnection(currentlySelected);
        }

        private void ComboBoxFavoritesSelectedIndexChanged(object sender, EventArgs e)
        {
            var selected = comboBoxFavorites.SelectedItem as StoredConnection;
            // Only picking a list item loads a favorite; typed text that matches no item does
            // nothing.
            if (selected != null)
            {
                DisplayStoredConnection(selected);
            }
        }

        private void ButtonRemovedFavotiteClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(comboBoxFavorites.Text))
            {
                MessageBox.Show(SboTranslation.NoneSelected);
                return;
            }

            if (MessageBox.Show(SboTranslation.AreYouSureYouWishToRemoveTheSelectedFavorite, SboTranslation.Confirm, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Only a selected list item has a file to delete; for typed text the box is still
                // cleared and reloaded.
                var connectionToDelete = comboBoxFavorites.SelectedItem as StoredConnection;
                if (connectionToDelete != null)
                {
                    System.IO.File.Delete(connectionToDelete.Path);
                }

                comboBoxFavorites.Text = string.Empty;
                ListFavorites();
                MessageBox.Show(SboTranslation.Removed);
            }
        }

        /// <summary>
        /// Acts only when DefaultStoreAsThisName is set. A favorite with exactly that name is
        /// selected, which loads it through ComboBoxFavoritesSelectedIndexChanged; otherwise
        /// connectionName is written into the combo text.
        /// </summary>
        internal void SelectFavorite(string connectionName)
        {
            if (!string.IsNullOrEmpty(DefaultStoreAsThisName))
            {
                var storedConnection = comboBoxFavorites.Items.Cast<StoredConnection>().FirstOrDefault(x => x.Name == DefaultStoreAsThisName);

                if (storedConnection != null)
                {
                    comboBoxFavorites.SelectedItem = storedConnection;
                    return;
                }


                comboBoxFavorites.Text = connectionName;
            }

        }

        private void checkBoxLoginWithWindowsAccount_CheckedChanged(object sender, EventArgs e)
        {
            // Windows-account logon disables the username, password and remember fields; checking
            // it clears both text boxes, and unchecking does not restore them.
            textBoxUsername.Enabled = !checkBoxLoginWithWindowsAccount.Checked;
            textBoxPassword.Enabled = !checkBoxLoginWithWindowsAccount.Checked;
            checkBoxSavePassword.Enabled = !checkBoxLoginWithWindowsAccount.Checked;

            if (checkBoxLoginWithWindowsAccount.Checked)
            {
                textBoxUsername.Text = "";
                textBoxPassword.Text = "";
            }
        }

        internal enum SwitchModeEnum
        {
            Simple,
            Advanced
        }
    }

}
