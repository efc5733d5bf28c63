/*
 * Hoster view that initializes its components, fills its parent window, then runs FormLoaded.
 */
using System.Windows.Forms;

namespace SBO.UI.HostedForm.View
{
    public class DockedHosterForm : AbstractHosterForm
    {
        public override void InitializeForm()
        {
            CallInitializeComponents();
            Dock = DockStyle.Fill;
            FormLoaded();
        }
    }
}
