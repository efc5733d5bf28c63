/*
 * Base for an add-on module whose B1 form shows a .NET hoster view. A hosted window is created
 * through the shared MainHosterForm when the configured widget is created, when the configured
 * menu is chosen (before its action), or through ReloadHostedForm and OpenNewHostedForm.
 * Subclasses supply the form type, the design form and the view. Item events for the hosted form
 * type are routed by form unique ID to the main hoster for resize, close and activation.
 */
using SBO.AddonLogic;
using SBO.UI.Events;
using SBO.UI.HostedForm.Control;

namespace SBO.UI.HostedForm.View
{
    public abstract class HostedB1Form : ModuleFormAdapter
    {
        public abstract string HostedFormType { get; }
        public abstract AbstractHosterForm HostedUserControl { get; }
        public abstract B1Form DesignForm { get; }
        public virtual string HostedWidgetType => string.Empty;
        public virtual string HostedMenuUid => string.Empty;

        protected HostedB1Form(AddonData addonData) : base(addonData)
        {
        }

        public virtual void FormLoaded(B1Form eventForm)
        {
        }

        /// <summary>
        /// Attaches a view to every visible form of HostedFormType that has none yet, matched by
        /// unique ID, so repeated calls skip forms that are already loaded.
        /// </summary>
        internal void ReloadHostedForm()
        {
            var b1Forms = B1Form.GetFormsOfType(HostedFormType);

            foreach (var b1Form in b1Forms)
            {
                if (b1Form.Visible && !HosterController.MainHosterForm.IsUserControlAlreadyLoaded(b1Form.UniqueID))
                {
                    HosterController.MainHosterForm.CreateHostedWindow(b1Form, this);
                }
            }
        }

        public override void EventWidget(B1WidgetEvent pVal)
        {
            base.EventWidget(pVal);

            if (!string.IsNullOrEmpty(HostedWidgetType))
            {
                if (pVal.IsWidgetCreated(HostedWidgetType))
                {
                    // Passing null makes the hoster open DesignForm; the new form is handed back
                    // on the event.
                    pVal.B1Form = HosterController.MainHosterForm.CreateHostedWindow(null, this);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (!string.IsNullOrEmpty(HostedMenuUid) && pVal.MenuUID == HostedMenuUid)
            {
                if (pVal.BeforeAction)
                {
                    HosterController.MainHosterForm.CreateHostedWindow(null, this);
                }
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // This adapter handles only its own form type, so events for other types stop here.
            if (pVal.FormTypeEx != this.HostedFormType)
            {
                return;
            }

            if (pVal.IsFormResized(eventForm))
            {
                HosterController.MainHosterForm.HandleResize(eventForm.UniqueID);
            }
            else if (pVal.IsFormClosing())
            {
                HosterController.MainHosterForm.HandleClose(eventForm.UniqueID);
            }
            else if (pVal.IsFormActivated())
            {
                HosterController.MainHosterForm.HandleActivate(eventForm.UniqueID);
            }
        }

        internal B1Form OpenNewHostedForm()
        {
            return HosterController.MainHosterForm.CreateHostedWindow(null, this);
        }
    }
}
