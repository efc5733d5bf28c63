/*
 * Contract for a user control: Design lays it out from a placement, and six handlers each take one
 * kind of event, namely item, menu, form data, right-click, external and widget.
 */
using SAPbouiCOM;
using SBO.UI.Events;

namespace SBO.UI
{
    public interface IB1UserControl
    {
        void Design(B1UserControlPlacement placement);
        void EventItem(B1ItemEvent pVal);
        void EventMenu(B1MenuEvent pVal);
        void EventFormData(B1FormDataEvent pVal);
        void EventRightClick(B1RightClickEvent pVal);
        void EventExternal(ExternalEvent pVal);
        void EventWidget(B1WidgetEvent pVal);
    }
}
