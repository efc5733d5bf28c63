/*
 * Holds the hosted login control whose OK and cancel events close this dialog.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External
{
  public partial class LoginForm : Form
  {
    #region Private and local variables
    private UserControlLogin _login;
    private readonly IContainer _components;
    #endregion
  }
}
