using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.SystemForms;

namespace SBO.AddonLogic
{
    // ReSharper disable once InconsistentNaming
    public static class ModuleFormAdapterExFormController
    {
        internal static readonly List<ModuleFormAdapterExWrapper> ModuleForms = new List<ModuleFormAdapterExWrapper>();
        private static readonly List<B1FormAttribute> DecoratedUserForms = new List<B1FormAttribute>();
        private static readonly List<KeyValuePair<B1FormAttribute, Type>> DecoratedSystemForms = new List<KeyValuePair<B1FormAttribute, Type>>();
        private static readonly Dictionary<string, List<string>> CachedModuleAdapters = new Dictionary<string, List<string>>();
        public static List<DeadFormAction> DeadFormActions { get; } = new List<DeadFormAction>();
        internal const string DeadFormReloadButtonItemUid = "BOYSBOREFR";
        internal static Dictionary<string, bool> DeadFormTypes { get; set; }

        internal static void AddNewForm(ModuleFormAdapterEx moduleForm)
        {
            // A form type must have been found by the attribute scan first; otherwise its events
            // would never pass the filter built in SetupEventFilter.
            if (DecoratedUserForms.All(x => x.FormType != moduleForm.FormType) &&
                DecoratedSystemForms.All(x => x.Key.FormType != moduleForm.FormType))
            {
                throw new Exception("Remember to add a B1Form attribute to your form instance before using it. FormType: " + moduleForm.FormType);
            }
            
            // ModuleForms is read and written under its own lock from every dispatcher; any new
            // access must take the same lock.
            lock (ModuleForms)
            {
                ModuleForms.Add(new ModuleFormAdapterExWrapper(moduleForm.TypeEx, moduleForm.UniqueID, moduleForm,GetFullNameFromType(moduleForm.GetType())));
            }

            // Runs after the wrapper is added, so setup code that looks the form up by unique id
            // can already find it.
            moduleForm.SetupLogInstanceSupport();
            moduleForm.SetupLastValueItems();
        }

        private static string GetFullNameFromType(Type type)
        {
            return type.Namespace + "." + type.Name;
        }

        internal static void SubscribeLogInstanceOpen(ModuleFormAdapterEx instance)
        {
            lock (ModuleForms)
            {
                // Without a registered wrapper the flag is not set, so AddNewForm must come before
                // this call.
                var form = ModuleForms.FirstOrDefault(x => x.UniqueId == instance.UniqueID);
                if (form != null)
                {
                    form.IsSubscribedToLogInstanceOpen = true;
                }
            }
        }

        internal static T GetFormFromUniqueId<T>(string uniqueId)
        {
            lock (ModuleForms)
            {
                var form = ModuleForms.FirstOrDefault(x => x.UniqueId == uniqueId);
                if (form != null)
                {
                    // T may be the form's type, a base type or interface of it, or a type it
                    // converts to; a mismatch throws instead of returning default.
                    return form.Form is T ? (T)(object)form.Form : (T)Convert.ChangeType(form.Form, typeof(T));
                }
                // An unknown unique id yields default(T), which is null for form classes.
                return default(T);
            }
        }

        internal static T GetFormFromUniqueId<T>(string uniqueId, string formType)
        {
            lock (ModuleForms)
            {
                var form = ModuleForms.FirstOrDefault(x => x.UniqueId == uniqueId && x.FormType == formType);
                if (form != null)
                {
                    return form.Form is T ? (T)(object)form.Form : (T)Convert.ChangeType(form.Form, typeof(T));
                }

                return default(T);
            }
        }

        internal static AddonEventFilter SetupEventFilter()
        {
            var finalFilter = new AddonEventFilter();

            foreach (var formAttribute in DecoratedUserForms)
            {
                // User forms without a form type are skipped; the scan may have filled the type
                // from a FormType constant, else it stays blank.
                if (!string.IsNullOrWhiteSpace(formAttribute.FormType))
                {
                    finalFilter.Add(new AddonFilterEntry(B1EventTypes.FormLoad, formAttribute.FormType));
                    foreach (var eventType in formAttribute.B1EventTypes)
                    {
                        finalFilter.Add(new AddonFilterEntry(eventType, formAttribute.FormType));
                    }
                }
            }

            foreach (var formAttribute in DecoratedSystemForms)
            {
                finalFilter.Add(new AddonFilterEntry(B1EventTypes.FormLoad, formAttribute.Key.FormType));
                // System forms always also get FormClosed (form unload), whatever their attribute lists.
                finalFilter.Add(new AddonFilterEntry(B1EventTypes.FormClosed, formAttribute.Key.FormType));
                foreach (var eventType in formAttribute.Key.B1EventTypes)
                {
                    finalFilter.Add(new AddonFilterEntry(eventType, formAttribute.Key.FormType));
                }
            }

            return finalFilter;
        }

        /// <summary>
        /// Will scan current assembly for any module forms and register them automatically
        /// </summary>
        public static void RegisterFormsWithAttributeAutomatically(IModule addonModule)
        {
            try
            {
                // Only the module's own assembly is scanned, not the assemblies it references.
                var assembly = Assembly.GetAssembly(addonModule.GetType());   
                FindAndRegisterFormsAutomatically(assembly);
            }
            catch (Exception ex)
            {
                Addon.ShowError(ex);
            }
        }

        public static void RegisterSboFunctionFormsWithAttributeAutomatically(AddonData addonData)
        {
            try
            {
                // GetCallingAssembly is the assembly calling this method, so it must be called
                // directly from the SBO functions assembly and not through a helper elsewhere.
                FindAndRegisterFormsAutomatically(Assembly.GetCallingAssembly());
            }
            catch (Exception ex)
            {
                Addon.ShowError(ex);
            }
        }

        /// <summary>
        /// Relays the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="moduleAdapter">ModuleAdapter in which the event is being triggered</param>
        internal static void EventItem(B1ItemEvent pVal, ModuleAdapter moduleAdapter)
        {
            var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
            var forms = GetFormsForModule(assembly);
            var systemForms = DecoratedSystemForms.Where(x => x.Key.FormType == pVal.FormTypeEx).ToList();

            // A system form only gets a wrapper on its load event, and only when its class lives
            // in this module's assembly; each matching attribute adds a separate wrapper for the
            // same form id.
            if (systemForms.Any() && pVal.IsFormLoading())
            {
                foreach (var systemForm in systemForms)
                {
                    // The cached list holds Namespace + "." + Name, so the name must be built the
                    // same way here; for nested types this differs from Type.FullName.
                    if (forms.Contains(GetFullNameFromType(systemForm.Value)))
                    {
                        if (Activator.CreateInstance(systemForm.Value) is ModuleFormSystemForm form)
                        {
                            var masterForm = new B1Form(pVal.FormUID);

                            lock (ModuleForms)
                            {
                                ModuleForms.Add(new ModuleFormAdapterExWrapper(pVal.FormTypeEx, pVal.FormUID, form, GetFullNameFromType(form.GetType())));
                            }

                            // The wrapper is added before reinflating so lookups by unique id made
                            // during ReinflateFromExistingForm can already find this instance.
                            form.ReinflateFromExistingForm(masterForm);
                        }
                    }
                }
            }


            var moduleForms = GetModuleFormsForModule(assembly);

            if (moduleForms.Count == 0)
            {
                return;
            }

            var formsToBeClosedAndRemoved = new List<ModuleFormAdapterExWrapper>();


            try
            {
                // Each wrapper is cloned so the loop runs on a snapshot; a handler that opens or
                // closes forms during dispatch changes ModuleForms without breaking this
                // enumeration.
                var clonedList = moduleForms.Select(x => x.Clone()).ToList();

                var logInstanceWasOpened = false;

                foreach (var moduleForm in clonedList)
                {
                    // Only the first subscribed form that reports an open log instance acts; once
                    // one returns true the rest are not asked again for this event.
                    if (moduleForm.IsSubscribedToLogInstanceOpen && !logInstanceWasOpened)
                    {
                        logInstanceWasOpened = moduleForm.Form.TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened(pVal);
                    }
                    
                    if (moduleForm.FormType == pVal.FormTypeEx && moduleForm.UniqueId == pVal.FormUID)
                    {
                        moduleForm.Form.EventItem(pVal);                   

                        if (pVal.IsFormClosed())
                        {
                            //instead of removing the Form directly on EventItem, we want to have a "buffer" period where the form still can access itself and perform closing actions.
                            //if the form is closed entirely on the UI thread this method won't be hit. As we assume the user has added event filtering we can rely on UnloadAfter not being sent after a form has been closed, but ultimately the UI gets the schnitzel here.
                            //If the user never adds event filtering against UnloadAfter we'd have a memory leak problem, which now we can fix properly here.
                            formsToBeClosedAndRemoved.Add(moduleForm);
                        }
                    }
                }
            }
            finally
            {
                // Closed forms are removed in finally, so a form whose EventItem throws is still
                // dropped from the registry instead of staying behind.
                lock (ModuleForms)
                {
                    foreach (var remove in formsToBeClosedAndRemoved)
                    {
                        // Removal matches on UniqueId alone, so the first wrapper with that id is
                        // removed even when its form type differs from the closed one.
                        var form = ModuleForms.FirstOrDefault(x => x.UniqueId == remove.UniqueId);
                        if (form != null)
                        {
                            ModuleForms.Remove(form);
                        }
                    }
                } // lock
            }
        }

        /// <summary>
        /// Relays the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="sboFunctionAssembly">ModuleAdapter in which the event is being triggered</param>
        internal static void EventItemForSboFunctions(B1ItemEvent pVal, Assembly sboFunctionAssembly)
        {
            var forms = GetFormsForModule(sboFunctionAssembly);
            var systemForms = DecoratedSystemForms.Where(x => x.Key.FormType == pVal.FormTypeEx).ToList();

            if (systemForms.Any() && pVal.IsFormLoading())
            {
                foreach (var systemForm in systemForms)
                {
                    // Type.FullName is compared here, unlike the other overload; for a nested
                    // class FullName uses '+' and will not match the cached Namespace.Name entry.
                    if (forms.Contains(systemForm.Value.FullName))
                    {
                        if (Activator.CreateInstance(systemForm.Value) is ModuleFormSystemForm form)
                        {
                            var masterForm = new B1Form(pVal.FormUID);

                            lock (ModuleForms)
                            {
                                ModuleForms.Add(new ModuleFormAdapterExWrapper(pVal.FormTypeEx, pVal.FormUID, form, GetFullNameFromType(form.GetType())));
                            }

                            form.ReinflateFromExistingForm(masterForm);
                        }
                    }
                }
            }

            var moduleForms = GetModuleFormsForModule(sboFunctionAssembly);

            if (moduleForms.Count == 0)
            {
                return;
            }

            var formsToBeClosedAndRemoved = new List<ModuleFormAdapterExWrapper>();

            try
            {
                var clonedList = moduleForms.Select(x => x.Clone()).ToList();

                var logInstanceWasOpened = false;

                foreach (var moduleForm in clonedList)
                {
                    if (moduleForm.IsSubscribedToLogInstanceOpen && !logInstanceWasOpened)
                    {
                        logInstanceWasOpened = moduleForm.Form.TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened(pVal);
                    }

                    if (moduleForm.FormType == pVal.FormTypeEx && moduleForm.UniqueId == pVal.FormUID)
                    {
                        moduleForm.Form.EventItem(pVal);

                        if (pVal.IsFormClosed())
                        {
                            //instead of removing the Form directly on EventItem, we want to have a "buffer" period where the form still can access itself and perform closing actions.
                            //if the form is closed entirely on the UI thread this method won't be hit. As we assume the user has added event filtering we can rely on UnloadAfter not being sent after a form has been closed, but ultimately the UI gets the schnitzel here.
                            //If the user never adds event filtering against UnloadAfter we'd have a memory leak problem, which now we can fix properly here.
                            formsToBeClosedAndRemoved.Add(moduleForm);
                        }
                    }
                }
            }
            finally
            {
                lock (ModuleForms)
                {
                    foreach (var remove in formsToBeClosedAndRemoved)
                    {
                        var form = ModuleForms.FirstOrDefault(x => x.UniqueId == remove.UniqueId);
                        if (form != null)
                        {
                            ModuleForms.Remove(form);
                        }
                    }
                } // lock
            }
        }

        private static List<ModuleFormAdapterExWrapper> GetModuleFormsForModule(Assembly callingAssembly)
        {
            lock (ModuleForms)
            {
                // The type-name list is fetched inside the ModuleForms lock, so the
                // CachedModuleAdapters lock is always taken second; keep that order to avoid
                // deadlock.
                var moduleFormsForThisModuleAdapter = GetFormsForModule(callingAssembly);

                return ModuleForms.Where(x => moduleFormsForThisModuleAdapter.Contains(x.FullTypeName)).ToList();
            }
        }

        private static List<string> GetFormsForModule(Assembly callingAssembly)
        {
            lock (CachedModuleAdapters)
            {
                var assemblyName = callingAssembly.FullName;
                List<string> forms;
                // Each assembly is scanned once and kept by its full name; types loaded later into
                // the same assembly name are not seen.
                if (CachedModuleAdapters.ContainsKey(assemblyName))
                {
                    forms = CachedModuleAdapters[assemblyName];
                }
                else
                {
                    forms = FindModuleFormAdapterExFormsForModule(callingAssembly);

                    CachedModuleAdapters.Add(assemblyName, forms);
                }

                // A copy is returned so callers cannot change the cached list.
                return forms.ToList();
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="moduleAdapter">ModuleAdapter in which the event is being triggered</param>
        /// <param name="activeForm">B1Form that is currently registered as the UI active form</param>
        internal static void EventMenu(B1MenuEvent pVal, ModuleAdapter moduleAdapter, B1Form activeForm)
        {
            var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
            var moduleForms = GetModuleFormsForModule(assembly);

            foreach (var form in moduleForms)
            {
                // Only the wrapper whose id matches the active form gets the menu event.
                if (form.UniqueId == activeForm.UniqueID)
                {
                    form.Form.EventMenu(pVal);

                    // Help handling runs only when the form left BubbleEvent true; a form that
                    // cancels the event also blocks help. The SBO functions version never calls
                    // help.
                    if (pVal.BubbleEvent)
                    {
                        //we should still handle help controller.
                        HelpController.ProcessHelpEventModuleFormAdapterEx(pVal, moduleAdapter, form.Form);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="activeForm">B1Form that is currently registered as the UI active form</param>
        /// <param name="sboFunctionAssembly">ModuleAdapter in which the event is being triggered</param>
        internal static void EventMenuForSboFunctions(B1MenuEvent pVal, B1Form activeForm, Assembly sboFunctionAssembly)
        {
            var moduleForms = GetModuleFormsForModule(sboFunctionAssembly);

            foreach (var form in moduleForms)
            {
                if (form.UniqueId == activeForm.UniqueID)
                {
                    form.Form.EventMenu(pVal);
                }
            }
        }


        /// <summary>
        /// Releases the B1FormData event to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="moduleAdapter">ModuleAdapter in which the event is being triggered</param>
        internal static void EventFormData(B1FormDataEvent pVal, ModuleAdapter moduleAdapter)
        {
            var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
            var moduleForms = GetModuleFormsForModule(assembly);

            foreach (var form in moduleForms)
            {
                if (form.FormType == pVal.FormTypeEx && form.UniqueId == pVal.FormUid)
                {
                    form.Form.EventFormData(pVal);
                }
            }
        }


        /// <summary>
        /// Releases the B1FormData event to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="sboFunctionAssembly">ModuleAdapter in which the event is being triggered</param>
        internal static void EventFormDataForSboFunctions(B1FormDataEvent pVal, Assembly sboFunctionAssembly)
        {
            var moduleForms = GetModuleFormsForModule(sboFunctionAssembly);

            foreach (var form in moduleForms)
            {
                if (form.FormType == pVal.FormTypeEx && form.UniqueId == pVal.FormUid)
                {
                    form.Form.EventFormData(pVal);
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="moduleAdapter">ModuleAdapter in which the event is being triggered</param>
        internal static void EventRightClick(B1RightClickEvent pVal, ModuleAdapter moduleAdapter)
        {
            var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
            var moduleForms = GetModuleFormsForModule(assembly);

            foreach (var form in moduleForms)
            {
                // Right-click and external events match by unique id only, not form type.
                if (form.UniqueId == pVal.FormUid)
                {
                    form.Form.EventRightClick(pVal);
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="sboFunctionAssembly">ModuleAdapter in which the event is being triggered</param>
        internal static void EventRightClickForSboFunctions(B1RightClickEvent pVal, Assembly sboFunctionAssembly)
        {
            var moduleForms = GetModuleFormsForModule(sboFunctionAssembly);

            foreach (var form in moduleForms)
            {
                if (form.UniqueId == pVal.FormUid)
                {
                    form.Form.EventRightClick(pVal);
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="moduleAdapter">ModuleAdapter in which the event is being triggered</param>
        internal static void EventExternal(ExternalEvent pVal, ModuleAdapter moduleAdapter)
        {
            var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
            var moduleForms = GetModuleFormsForModule(assembly);

            foreach (var form in moduleForms)
            {
                if (form.UniqueId == pVal.FormUid)
                {
                    form.Form.EventExternal(pVal);
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="sboFunctionAssembly">ModuleAdapter in which the event is being triggered</param>
        internal static void EventExternalForSboFunctions(ExternalEvent pVal, Assembly sboFunctionAssembly)
        {
            var moduleForms = GetModuleFormsForModule(sboFunctionAssembly);

            foreach (var form in moduleForms)
            {
                if (form.UniqueId == pVal.FormUid)
                {
                    form.Form.EventExternal(pVal);
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="moduleAdapter">ModuleAdapter in which the event is being triggered</param>
        internal static void EventWidget(B1WidgetEvent pVal, ModuleAdapter moduleAdapter)
        {
            var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
            var moduleForms = GetModuleFormsForModule(assembly);

            foreach (var form in moduleForms)
            {
                // The catch is per form, so an ignored widget error on one form still lets the
                // loop go on to the rest.
                try
                {
                    if (form.UniqueId == pVal.B1Form.UniqueID)
                    {
                        form.Form.EventWidget(pVal);
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions whose message holds this code are logged and swallowed; any
                    // other is rethrown and stops dispatch to later forms.
                    if (ex.Message.Contains("[66000-34]"))
                    {
                        Log.WriteDefaultLogEntry("Error from widget. Nothing to do so ignored: " + ex, LogEntryType.Error);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the event in the current ModuleAdapter to relevant master forms for further dispatching
        /// </summary>
        /// <param name="pVal">Event to be passed onwards</param>
        /// <param name="sboFunctionAssembly">ModuleAdapter in which the event is being triggered</param>
        internal static void EventWidgetForSboFunctions(B1WidgetEvent pVal, Assembly sboFunctionAssembly)
        {
            var moduleForms = GetModuleFormsForModule(sboFunctionAssembly);

            foreach (var form in moduleForms)
            {
                try
                {
                    if (form.UniqueId == pVal.B1Form.UniqueID)
                    {
                        form.Form.EventWidget(pVal);
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("[66000-34]"))
                    {
                        Log.WriteDefaultLogEntry("Error from widget. Nothing to do so ignored: " + ex, LogEntryType.Error);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        private static void FindAndRegisterFormsAutomatically(Assembly assembly)
        {

            try
            {
                foreach (Type type in assembly
                    .GetTypes()
                    .Where
                    (
                    type => typeof(IModuleFormEx).IsAssignableFrom(type)
                    && !type.IsAbstract
                    )
                    )
                {
                    // Inherited attributes count; only the first B1Form attribute is used.
                    object[] attribs = type.GetCustomAttributes(typeof(B1FormAttribute), true);
                    if (attribs.Length > 0)
                    {
                        B1FormAttribute attrib = attribs[0] as B1FormAttribute;
                        if (attrib != null)
                        {
                            // Subclasses of ModuleFormSystemForm go to the system list, once per
                            // type, so a repeat scan adds no duplicates.
                            if (type.IsSubclassOf(typeof(ModuleFormSystemForm)))
                            {
                                if (DecoratedSystemForms.All(x => x.Value != type))
                                {
                                    DecoratedSystemForms.Add(new KeyValuePair<B1FormAttribute, Type>(attrib, type));
                                }
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(attrib.FormType))
                                {
                                    // Reads a public field named FormType; GetRawConstantValue
                                    // works only for a const field, and a non-const one throws
                                    // here.
                                    var fieldInfo = type.GetField("FormType");// This is a bit hacky. It is used to access the constant FormType in the ConstantsB1Forms

                                    if (fieldInfo != null)
                                    {
                                        attrib.FormType = fieldInfo.GetRawConstantValue() as string;
                                    }
                                }

                                // User attributes are added without a duplicate check, so scanning
                                // one assembly twice adds them twice.
                                DecoratedUserForms.Add(attrib);
                            }
                        }
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Exception exSub in ex.LoaderExceptions)
                {
                    sb.AppendLine(exSub.Message);
                    if (exSub is FileNotFoundException exFileNotFound)
                    {
                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                        {
                            sb.AppendLine("Fusion Log:");
                            sb.AppendLine(exFileNotFound.FusionLog);
                        }
                    }
                    sb.AppendLine();
                }
                string errorMessage = sb.ToString();
                throw new Exception(errorMessage, ex);
            }
        }

        internal static void MarkCurrentOpenFormsAsDead()
        {
            var deadFormTypeWhichTakesActionOnReload = new List<string>
            {
                "BOY_SBO_FORMSPY"
            };

            // The set is rebuilt on each call; the bool is true for system forms, which always get
            // a reload button.
            DeadFormTypes = new Dictionary<string, bool>();

            foreach (string formType in DecoratedUserForms.Select(x => x.FormType).Distinct())
            {
                // User types with no resolved form type are left out, so their open windows are
                // never marked.
                if (formType != null)
                {
                    DeadFormTypes.Add(formType, false);
                }
            }

            foreach (var formType in DecoratedSystemForms.Select(x => x.Key.FormType).Distinct())
            {
                // Add throws if a system form type already appeared as a user form type, since
                // both loops share this dictionary.
                DeadFormTypes.Add(formType, true);
            }

            SAPbouiCOM.Forms openForms = Connection.SboApplication.Forms;

            var dict = new Dictionary<string, List<B1Form>>();

            // Open windows are grouped by TypeEx once, so each dead type can fetch its instances
            // with one lookup.
            for (int i = 0; i < openForms.Count; i++)
            {
                SAPbouiCOM.Form sboForm = openForms.Item(i);
                string typeEx = sboForm.TypeEx;
                if (dict.ContainsKey(typeEx))
                {
                    dict[typeEx].Add(new B1Form(sboForm));
                }
                else
                {
                    dict.Add(typeEx, new List<B1Form> { new B1Form(sboForm) });
                }
            }

            foreach (KeyValuePair<string, bool> formType in DeadFormTypes)
            {
                string iFormType = formType.Key;
                List<B1Form> forms = new List<B1Form>();
                if (dict.ContainsKey(iFormType))
                {
                    forms = dict[iFormType];
                }

                foreach (var form in forms)
                {
                    try
                    {
                        string prefix = "[DEAD FORM INSTANCE]";

                        // The title prefix is the marker: a form already titled this way is
                        // skipped, so repeat calls do not stack borders or buttons.
                        if (!form.Title.StartsWith(prefix))
                        {
                            form.Title = prefix + " " + form.Title;
                            using (form.Freeze())
                            {
                                string resFolder = Addon.AddonData.GetAddonResourceFolder();
                                // The four 4-pixel strips are 2000 long to cover any form size;
                                // right and bottom strips are placed at client width or height
                                // minus 4, e.g. width 800 puts the right strip at x 796.
                                const int thick = 4;
                                form.PictureBoxes.Add("SBOdeadL", resFolder + @"\deadLeftRight.bmp", thick, 2000);
                                form.PictureBoxes.Add("SBOdeadT", resFolder + @"\deadTopBottom.bmp", 2000, thick);
                                form.PictureBoxes.Add("SBOdeadR", resFolder + @"\deadLeftRight.bmp", thick, 2000)
                                    .Move(form.ClientWidth - thick, 0);
                                form.PictureBoxes.Add("SBOdeadB", resFolder + @"\deadTopBottom.bmp", 2000, thick)
                                    .Move(0, form.ClientHeight - thick);

                                // Only system forms, the listed form-spy type, or types with a
                                // registered reload action get the reload button.
                                if (formType.Value || deadFormTypeWhichTakesActionOnReload.Contains(iFormType))
                                {
                                    form.Buttons.Add(DeadFormReloadButtonItemUid, "RELOAD", 45);
                                }
                                else if (DeadFormActions.FirstOrDefault(x => x.FormType == iFormType)?.ActionOnReload != null)
                                {
                                    form.Buttons.Add(DeadFormReloadButtonItemUid, "RELOAD", 45);
                                }
                            }

                        }
                    }
                    catch
                    {
                        //ignored.
                    }
                }
            }
        }

        internal static List<string> FindModuleFormAdapterExFormsForModule(Assembly assembly)
        {
            try
            {
                List<string> formTypeNames = new List<string>();
                foreach (Type formType in assembly
                    .GetTypes()
                    .Where
                    (
                    type => typeof(IModuleFormEx).IsAssignableFrom(type)
                    && !type.IsAbstract
                    )
                )
                {
                    var fullName = GetFullNameFromType(formType);
                    formTypeNames.Add(fullName);
                }

                return formTypeNames;
            }
            catch (ReflectionTypeLoadException ex)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Exception exSub in ex.LoaderExceptions)
                {
                    sb.AppendLine(exSub.Message);
                    if (exSub is FileNotFoundException exFileNotFound)
                    {
                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                        {
                            sb.AppendLine("Fusion Log:");
                            sb.AppendLine(exFileNotFound.FusionLog);
                        }
                    }
                    sb.AppendLine();
                }
                string errorMessage = sb.ToString();
                throw new Exception(errorMessage, ex);
            }
        }

        internal static void SetupEventFilterForDeadForms(AddonEventFilter finalFilter)
        {
            // Null until MarkCurrentOpenFormsAsDead has run, so no dead-form filter is added
            // before the first reload.
            if (DeadFormTypes == null)
            {
                return;
            }

            foreach (KeyValuePair<string, bool> deadFormType in DeadFormTypes)
            {
                string formType = deadFormType.Key;
                // Every dead form type gets an ItemPressed filter for the reload button, even
                // types that never got one.
                finalFilter.Add(B1EventTypes.ItemPressed, new B1EventFilterForm(formType,
                    new B1EventFilterItem(DeadFormReloadButtonItemUid)));
            }
        }
    }
}
