namespace SBO.DI.External
{
    partial class UserControlLogin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.checkBoxSavePassword = new System.Windows.Forms.CheckBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.comboBoxCompany = new System.Windows.Forms.ComboBox();
            this.labelCompany = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.comboBoxServerType = new System.Windows.Forms.ComboBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxFavorites = new System.Windows.Forms.ComboBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonRemovedFavotite = new System.Windows.Forms.Button();
            this.buttonAddUpdateFavorite = new System.Windows.Forms.Button();
            this.groupBoxLogin = new System.Windows.Forms.GroupBox();
            this.checkBoxLoginWithWindowsAccount = new System.Windows.Forms.CheckBox();
            this.groupBoxFavorites = new System.Windows.Forms.GroupBox();
            this.labelFavorite = new System.Windows.Forms.Label();
            this.groupBoxLogin.SuspendLayout();
            this.groupBoxFavorites.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxSavePassword
            // 
            this.checkBoxSavePassword.AutoSize = true;
            this.checkBoxSavePassword.Location = new System.Drawing.Point(317, 42);
            this.checkBoxSavePassword.Name = "checkBoxSavePassword";
            this.checkBoxSavePassword.Size = new System.Drawing.Size(125, 17);
            this.checkBoxSavePassword.TabIndex = 4;
            this.checkBoxSavePassword.Text = "R&emember password";
            this.checkBoxSavePassword.UseVisualStyleBackColor = true;
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(10, 17);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(58, 13);
            this.labelUsername.TabIndex = 0;
            this.labelUsername.Text = "&Username:";
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(10, 43);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(56, 13);
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = "&Password:";
            // 
            // comboBoxCompany
            // 
            this.comboBoxCompany.FormattingEnabled = true;
            this.comboBoxCompany.Location = new System.Drawing.Point(90, 92);
            this.comboBoxCompany.Name = "comboBoxCompany";
            this.comboBoxCompany.Size = new System.Drawing.Size(221, 21);
            this.comboBoxCompany.TabIndex = 6;
            // 
            // labelCompany
            // 
            this.labelCompany.AutoSize = true;
            this.labelCompany.Location = new System.Drawing.Point(10, 95);
            this.labelCompany.Name = "labelCompany";
            this.labelCompany.Size = new System.Drawing.Size(54, 13);
            this.labelCompany.TabIndex = 5;
            this.labelCompany.Text = "&Company:";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(90, 14);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(221, 20);
            this.textBoxUsername.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(90, 40);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(221, 20);
            this.textBoxPassword.TabIndex = 3;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // comboBoxServerType
            // 
            this.comboBoxServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServerType.FormattingEnabled = true;
            this.comboBoxServerType.Location = new System.Drawing.Point(317, 118);
            this.comboBoxServerType.Name = "comboBoxServerType";
            this.comboBoxServerType.Size = new System.Drawing.Size(125, 21);
            this.comboBoxServerType.TabIndex = 2;
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(10, 122);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(41, 13);
            this.labelServer.TabIndex = 0;
            this.labelServer.Text = "&Server:";
            // 
            // textBoxServer
            // 
            this.textBoxServer.Location = new System.Drawing.Point(90, 119);
            this.textBoxServer.Name = "textBoxServer";
            this.textBoxServer.Size = new System.Drawing.Size(221, 20);
            this.textBoxServer.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(457, 9);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(457, 38);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // comboBoxFavorites
            // 
            this.comboBoxFavorites.FormattingEnabled = true;
            this.comboBoxFavorites.Location = new System.Drawing.Point(90, 13);
            this.comboBoxFavorites.Name = "comboBoxFavorites";
            this.comboBoxFavorites.Size = new System.Drawing.Size(221, 21);
            this.comboBoxFavorites.TabIndex = 1;
            this.comboBoxFavorites.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFavoritesSelectedIndexChanged);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRefresh.Location = new System.Drawing.Point(317, 90);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(125, 23);
            this.buttonRefresh.TabIndex = 7;
            this.buttonRefresh.Text = "&Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
            // 
            // buttonRemovedFavotite
            // 
            this.buttonRemovedFavotite.Image = global::SBO.Properties.Resources.delete;
            this.buttonRemovedFavotite.Location = new System.Drawing.Point(383, 11);
            this.buttonRemovedFavotite.Name = "buttonRemovedFavotite";
            this.buttonRemovedFavotite.Size = new System.Drawing.Size(61, 23);
            this.buttonRemovedFavotite.TabIndex = 3;
            this.buttonRemovedFavotite.UseVisualStyleBackColor = true;
            this.buttonRemovedFavotite.Click += new System.EventHandler(this.ButtonRemovedFavotiteClick);
            // 
            // buttonAddUpdateFavorite
            // 
            this.buttonAddUpdateFavorite.Image = global::SBO.Properties.Resources.save;
            this.buttonAddUpdateFavorite.Location = new System.Drawing.Point(317, 11);
            this.buttonAddUpdateFavorite.Name = "buttonAddUpdateFavorite";
            this.buttonAddUpdateFavorite.Size = new System.Drawing.Size(60, 23);
            this.buttonAddUpdateFavorite.TabIndex = 2;
            this.buttonAddUpdateFavorite.UseVisualStyleBackColor = true;
            this.buttonAddUpdateFavorite.Click += new System.EventHandler(this.ButtonAddUpdateFavoriteClick);
            // 
            // groupBoxLogin
            // 
            this.groupBoxLogin.Controls.Add(this.labelServer);
            this.groupBoxLogin.Controls.Add(this.comboBoxServerType);
            this.groupBoxLogin.Controls.Add(this.checkBoxLoginWithWindowsAccount);
            this.groupBoxLogin.Controls.Add(this.checkBoxSavePassword);
            this.groupBoxLogin.Controls.Add(this.buttonRefresh);
            this.groupBoxLogin.Controls.Add(this.labelUsername);
            this.groupBoxLogin.Controls.Add(this.textBoxServer);
            this.groupBoxLogin.Controls.Add(this.textBoxPassword);
            this.groupBoxLogin.Controls.Add(this.comboBoxCompany);
            this.groupBoxLogin.Controls.Add(this.textBoxUsername);
            this.groupBoxLogin.Controls.Add(this.labelCompany);
            this.groupBoxLogin.Controls.Add(this.labelPassword);
            this.groupBoxLogin.Location = new System.Drawing.Point(3, 45);
            this.groupBoxLogin.Name = "groupBoxLogin";
            this.groupBoxLogin.Size = new System.Drawing.Size(448, 148);
            this.groupBoxLogin.TabIndex = 1;
            this.groupBoxLogin.TabStop = false;
            // 
            // checkBoxLoginWithWindowsAccount
            // 
            this.checkBoxLoginWithWindowsAccount.AutoSize = true;
            this.checkBoxLoginWithWindowsAccount.Location = new System.Drawing.Point(90, 66);
            this.checkBoxLoginWithWindowsAccount.Name = "checkBoxLoginWithWindowsAccount";
            this.checkBoxLoginWithWindowsAccount.Size = new System.Drawing.Size(168, 17);
            this.checkBoxLoginWithWindowsAccount.TabIndex = 8;
            this.checkBoxLoginWithWindowsAccount.Text = "&Logon with Windows Account";
            this.checkBoxLoginWithWindowsAccount.UseVisualStyleBackColor = true;
            this.checkBoxLoginWithWindowsAccount.CheckedChanged += new System.EventHandler(this.checkBoxLoginWithWindowsAccount_CheckedChanged);
            // 
            // groupBoxFavorites
            // 
            this.groupBoxFavorites.Controls.Add(this.labelFavorite);
            this.groupBoxFavorites.Controls.Add(this.comboBoxFavorites);
            this.groupBoxFavorites.Controls.Add(this.buttonRemovedFavotite);
            this.groupBoxFavorites.Controls.Add(this.buttonAddUpdateFavorite);
            this.groupBoxFavorites.Location = new System.Drawing.Point(3, 3);
            this.groupBoxFavorites.Name = "groupBoxFavorites";
            this.groupBoxFavorites.Size = new System.Drawing.Size(448, 44);
            this.groupBoxFavorites.TabIndex = 0;
            this.groupBoxFavorites.TabStop = false;
            // 
            // labelFavorite
            // 
            this.labelFavorite.AutoSize = true;
            this.labelFavorite.Location = new System.Drawing.Point(10, 16);
            this.labelFavorite.Name = "labelFavorite";
            this.labelFavorite.Size = new System.Drawing.Size(53, 13);
            this.labelFavorite.TabIndex = 0;
            this.labelFavorite.Text = "&Favorites:";
            // 
            // UserControlLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxFavorites);
            this.Controls.Add(this.groupBoxLogin);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Name = "UserControlLogin";
            this.Size = new System.Drawing.Size(535, 197);
            this.groupBoxLogin.ResumeLayout(false);
            this.groupBoxLogin.PerformLayout();
            this.groupBoxFavorites.ResumeLayout(false);
            this.groupBoxFavorites.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.ComboBox comboBoxCompany;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.TextBox textBoxServer;
        private System.Windows.Forms.ComboBox comboBoxServerType;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxSavePassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.ComboBox comboBoxFavorites;
        private System.Windows.Forms.Button buttonAddUpdateFavorite;
        private System.Windows.Forms.Button buttonRemovedFavotite;
        private System.Windows.Forms.GroupBox groupBoxLogin;
        private System.Windows.Forms.GroupBox groupBoxFavorites;
        private System.Windows.Forms.Label labelFavorite;
        private System.Windows.Forms.CheckBox checkBoxLoginWithWindowsAccount;
    }
}
