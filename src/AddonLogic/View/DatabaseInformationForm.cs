/*
 * A Windows Forms dialog for editing the database login the add-on uses. The constructor loads the
 * stored username, password and integrated-security flag from DatabaseInformationController and
 * enables or disables the text boxes to match. Test connection builds a DatabaseInformation from
 * the typed credentials plus the live DI company's server, database and server type. OK saves the
 * values through the controller. OpenForm shows the dialog modally on its own STA thread, so the
 * thread that calls it returns at once.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Exception = System.Exception;

namespace SBO.AddonLogic.View
{
    using AddonLogic.LRF;
    using Control;
    using Model;
    using SBO.DI;
    using UI;

    public class DatabaseInformationForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelUsername;
        private Label labelPassword;
        private Button buttonOk;
        private Button buttonCancel;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private Button buttonTestConnection;
        private RadioButton radioButtonWindowsAuthentication;
        private RadioButton radioButtonUsenameAndPassword;

        public DatabaseInformationForm()
        {
            InitializeComponent();

            // The text boxes are filled even when Windows authentication is stored, so the saved
            // credentials are still there if the user switches back to username and password.
            DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();

            textBoxUsername.Text = databaseInformation.DatabaseUsername;
            textBoxPassword.Text = databaseInformation.DatabasePassword;

            // InitializeComponent has already wired the CheckedChanged handlers, so setting
            // Checked may itself run a Switch method. The explicit Switch call sets the text
            // boxes' enabled state whether or not an event fires.
            if (databaseInformation.UseIntegratedSecurity)
            {
                radioButtonWindowsAuthentication.Checked = true;
                SwitchToWindowsAuthentication();
            }
            else
            {
                radioButtonWindowsAuthentication.Checked = false;
                radioButtonUsenameAndPassword.Checked = true;
                SwitchToUsernameAndPassword();
            }
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            // The typed username and password are saved even when Windows authentication is
            // selected; only the flag records which mode applies.
            DatabaseInformationController.SetDatabaseInformation(textBoxUsername.Text, textBoxPassword.Text, radioButtonWindowsAuthentication.Checked);
            Close();
        }

        private void DatabaseInformationLoad(object sender, EventArgs e)
        {
            // OpenDatabaseInformationWindow shows the form with TopMost set, which brings it to
            // the front. Clearing TopMost here stops it staying above other windows, and Activate
            // gives it focus.
            TopMost = false;
            Activate();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        private static class DatabaseInformationThreadClass
        {
            public static void OpenDatabaseInformationWindow()
            {
                try
                {
                    // Visible is set to false first because ShowDialog refuses a form that is
                    // already visible. ShowDialog blocks this worker thread until the dialog
                    // closes.
                    new DatabaseInformationForm { Visible = false, ShowInTaskbar = true, TopMost = true }.ShowDialog();
                }
                catch (Exception e)
                {
                    // Any exception from building the form, including the controller lookup in the
                    // constructor, is reported in a message box with its message placed into the
                    // translated text.
                    Notification.MessageBox(string.Format(SboTranslation.ErrorShowingDatabaseInformation, e.Message));
                }
            }
        }

        public static void OpenForm()
        {
            // WinForms needs an STA thread. The thread keeps its default foreground status, so it
            // keeps the process running while the dialog is open.
            var thread = new Thread(DatabaseInformationThreadClass.OpenDatabaseInformationWindow);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void ButtonTestConnectionClick(object sender, EventArgs e)
        {
            DatabaseInformationController.RefreshCachedConnectionResults();

            // Only the credentials and the mode come from the form; the server, company database
            // and server type come from the current DI company connection.
            DatabaseInformation data = new DatabaseInformation(textBoxUsername.Text, textBoxPassword.Text, radioButtonWindowsAuthentication.Checked, DI.Connection.SboCompany.Server, DI.Connection.SboCompany.CompanyDB, DI.Connection.SboCompany.DbServerType);
            var connectionResult = DatabaseInformationController.CanConnect(data);

            MessageBox.Show(connectionResult.CanConnect ? @"Connected successfully" : "Could not connect: " + connectionResult.ErrorMessage);
        }

        private void RadioButtonWindowsAuthenticationCheckedChanged(object sender, EventArgs e)
        {
            SwitchToWindowsAuthentication();
        }

        private void SwitchToWindowsAuthentication()
        {
            textBoxUsername.Enabled = false;
            textBoxPassword.Enabled = false;
        }

        private void RadioButtonUsenameAndPasswordCheckedChanged(object sender, EventArgs e)
        {
            SwitchToUsernameAndPassword();
        }

        /// <summary>
        /// Focus puts the caret in the username box as soon as it becomes editable.
        /// </summary>
        private void SwitchToUsernameAndPassword()
        {
            textBoxUsername.Enabled = true;
            textBoxPassword.Enabled = true;
            textBoxUsername.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton map Enter to OK and Escape to Cancel. Neither radio button
        /// starts checked here, so the constructor decides which one is selected.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseInformationForm));
            labelUsername = new Label();
            labelPassword = new Label();
            buttonOk = new Button();
            buttonCancel = new Button();
            textBoxUsername = new TextBox();
            textBoxPassword = new TextBox();
            buttonTestConnection = new Button();
            radioButtonWindowsAuthentication = new RadioButton();
            radioButtonUsenameAndPassword = new RadioButton();
            SuspendLayout();
            // 
            // labelUsername
            // 
            labelUsername.AutoSize = true;
            labelUsername.Location = new Point(39, 61);
            labelUsername.Name = "labelUsername";
            labelUsername.Size = new Size(105, 13);
            labelUsername.TabIndex = 2;
            labelUsername.Text = "Database username:";
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Location = new Point(39, 87);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new Size(104, 13);
            labelPassword.TabIndex = 4;
            labelPassword.Text = "Database password:";
            // 
            // buttonOk
            // 
            buttonOk.Location = new Point(12, 127);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 6;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += ButtonOkClick;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(93, 127);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 7;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancelClick;
            // 
            // textBoxUsername
            // 
            textBoxUsername.Location = new Point(150, 58);
            textBoxUsername.Name = "textBoxUsername";
            textBoxUsername.Size = new Size(207, 20);
            textBoxUsername.TabIndex = 3;
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new Point(149, 84);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new Size(207, 20);
            textBoxPassword.TabIndex = 5;
            textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonTestConnection
            // 
            buttonTestConnection.Location = new Point(255, 127);
            buttonTestConnection.Name = "buttonTestConnection";
            buttonTestConnection.Size = new Size(101, 23);
            buttonTestConnection.TabIndex = 8;
            buttonTestConnection.Text = "Test connection";
            buttonTestConnection.UseVisualStyleBackColor = true;
            buttonTestConnection.Click += ButtonTestConnectionClick;
            // 
            // radioButtonWindowsAuthentication
            // 
            radioButtonWindowsAuthentication.AutoSize = true;
            radioButtonWindowsAuthentication.Location = new Point(12, 12);
            radioButtonWindowsAuthentication.Name = "radioButtonWindowsAuthentication";
            radioButtonWindowsAuthentication.Size = new Size(162, 17);
            radioButtonWindowsAuthentication.TabIndex = 0;
            radioButtonWindowsAuthentication.TabStop = true;
            radioButtonWindowsAuthentication.Text = "Use &Windows Authentication";
            radioButtonWindowsAuthentication.UseVisualStyleBackColor = true;
            radioButtonWindowsAuthentication.CheckedChanged += RadioButtonWindowsAuthenticationCheckedChanged;
            // 
            // radioButtonUsenameAndPassword
            // 
            radioButtonUsenameAndPassword.AutoSize = true;
            radioButtonUsenameAndPassword.Location = new Point(12, 35);
            radioButtonUsenameAndPassword.Name = "radioButtonUsenameAndPassword";
            radioButtonUsenameAndPassword.Size = new Size(232, 17);
            radioButtonUsenameAndPassword.TabIndex = 1;
            radioButtonUsenameAndPassword.TabStop = true;
            radioButtonUsenameAndPassword.Text = "Use &the following User Name and Password";
            radioButtonUsenameAndPassword.UseVisualStyleBackColor = true;
            radioButtonUsenameAndPassword.CheckedChanged += RadioButtonUsenameAndPasswordCheckedChanged;
            // 
            // DatabaseInformationForm
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(370, 163);
            Controls.Add(radioButtonUsenameAndPassword);
            Controls.Add(radioButtonWindowsAuthentication);
            Controls.Add(buttonTestConnection);
            Controls.Add(textBoxPassword);
            Controls.Add(textBoxUsername);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(labelPassword);
            Controls.Add(labelUsername);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DatabaseInformationForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Database Information";
            Load += DatabaseInformationLoad;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
