/*
 * Keeps a static registry of hosted form types and runs the WinForms window that hosts them. Forms
 * register once per HostedFormType. StartFormHosting, guarded by _isLoaded, starts a background
 * STA thread that creates MainHosterForm, reloads every registered form into it and runs its
 * message loop. The lookup methods delegate to MainHosterForm, so that thread must have assigned
 * it before they are called. AddHostedFormsToEventFilter subscribes the events those forms handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SBO.AddonLogic;
using SBO.Logging;
using SBO.UI.HostedForm.View;

namespace SBO.UI.HostedForm.Control {
    public static class HosterController {
        /// <summary>
        /// Assigned on the hoster thread in SetupHosterForm and null until then.
        /// </summary>
        internal static MainHosterForm MainHosterForm;
        private static readonly List<HostedB1Form> FormsHosted = new List<HostedB1Form>();
        private static bool _isLoaded;

        public static void RegisterFormForHosting(HostedB1Form formToHost) {
            // Only the first form of a given HostedFormType is kept; later registrations of the
            // same type are ignored.
            if (FormsHosted.All(x => x.HostedFormType != formToHost.HostedFormType))
                FormsHosted.Add(formToHost);
        }

        /// <summary>
        /// Returns null when no registered form matches the type.
        /// </summary>
        public static B1Form OpenFormOfType(string formType) {
            foreach (var formHosted in FormsHosted) {
                if (formHosted.HostedFormType == formType) {
                    return formHosted.OpenNewHostedForm();
                }
            }
            return null;
        }

        public static AbstractHosterForm GetFormByUniqueId(string uniqueId) {
            return MainHosterForm.GetFormByUniqueId(uniqueId);
        }

        public static int GetNumberOfOpenForms(string formType) {
            return MainHosterForm.GetNumberOfOpenForms(formType);
        }

        public static List<AbstractHosterForm> GetFormsByFormType(string formType) {
            return MainHosterForm.GetFormsByFormType(formType);
        }

        internal static void StartFormHosting() {
            Log.WriteExtendedDefaultLogEntry("StartFormHosting - Begin", ExtendedLogCategory.Startup);
            if (!_isLoaded) {
                _isLoaded = true;
                SetupHosterFormForUse();
            }
            Log.WriteExtendedDefaultLogEntry("StartFormHosting - End", ExtendedLogCategory.Startup);
        }

        internal static void AddHostedFormsToEventFilter(AddonEventFilter eventFilter) {
            // With nothing registered, no events are added, not even menu clicks.
            if (FormsHosted.Count <= 0)
                return;

            // Menu clicks are subscribed for all forms, while the other four event types are
            // subscribed only for each hosted form type.
            eventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            foreach (var formHosted in FormsHosted) {
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, formHosted.HostedFormType);
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_RESIZE, formHosted.HostedFormType);
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_CLOSE, formHosted.HostedFormType);
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE, formHosted.HostedFormType);
            }
        }

        private static void SetupHosterForm() {
            try {
                MainHosterForm = new MainHosterForm();
                MainHosterForm.Show();
                foreach (var formHosted in FormsHosted) {
                    formHosted.ReloadHostedForm();
                }
            } catch (Exception e) {
                Addon.ShowError(e);
            }
            // Blocks this thread in the form's message loop until MainHosterForm closes.
            Application.Run(MainHosterForm);
        }

        private static void SetupHosterFormForUse() {
            var hosterFormThread = new Thread(SetupHosterForm);
            // WinForms needs a single-threaded apartment, and IsBackground lets the process exit
            // without waiting for this loop.
            hosterFormThread.SetApartmentState(ApartmentState.STA);
            hosterFormThread.IsBackground = true;
            hosterFormThread.Start();
        }
    }
}
