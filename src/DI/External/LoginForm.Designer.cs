using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SBO.DI.External.Model;

namespace SBO.DI.External
{
  public partial class LoginForm
  {
    public LoginForm(string connectionName = null)
    {
      InitializeComponent();

      AcceptButton = _login.buttonOK;
      CancelButton = _login.buttonCancel;

      if (!String.IsNullOrEmpty(connectionName))
      {
        _login.DefaultStoreAsThisName = connectionName;
        _login.SelectFavorite(connectionName);
      }
    }

    private void LoginLoginCancel(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void LoginLoginOk(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }

    private void LoginSwitchedMode(object sender, ModeEventArgs e)
    {
      Width += e.ChangeInWidth;
    }

    private void FormLoginLoad(object sender, EventArgs e)
    {
      CenterToParent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(LoginForm));
      _login = new UserControlLogin();
      SuspendLayout();
      // 
      // _login
      // 
      _login.DefaultStoreAsThisName = null;
      _login.Dock = DockStyle.Fill;
      _login.Location = new Point(0, 0);
      _login.Name = "_login";
      _login.Size = new Size(539, 196);
      _login.TabIndex = 0;
      _login.LoginCancel += new UserControlLogin.LoginCancelDelegate(LoginLoginCancel);
      _login.LoginOk += new UserControlLogin.LoginOkDelegate(LoginLoginOk);
      // 
      // LoginForm
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(539, 196);
      Controls.Add(_login);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      Icon = ((Icon)resources.GetObject("$this.Icon"));
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "LoginForm";
      StartPosition = FormStartPosition.CenterParent;
      Text = "SAP Business One Login";
      Load += new EventHandler(FormLoginLoad);
      ResumeLayout(false);
    }
  }
}
