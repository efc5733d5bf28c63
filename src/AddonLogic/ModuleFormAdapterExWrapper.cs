/*
 * Records one form's type, unique id, instance and full type name, plus whether it subscribed to
 * log-instance opening. Clone copies all five values into a new wrapper that shares the same form
 * instance.
 */
namespace SBO.AddonLogic
{
    internal class ModuleFormAdapterExWrapper
    {
        public string FormType { get; }
        public string UniqueId { get; }
        public ModuleFormAdapterEx Form { get; }
        public string FullTypeName { get; set; }
        public bool IsSubscribedToLogInstanceOpen { get; set; }

        public ModuleFormAdapterExWrapper(string formType, string uniqueId, ModuleFormAdapterEx form, string fullTypeName)
        {
            FormType = formType;
            UniqueId = uniqueId;
            Form = form;
            FullTypeName = fullTypeName;
        }

        public ModuleFormAdapterExWrapper Clone()
        {
            return new ModuleFormAdapterExWrapper(FormType, UniqueId, Form, FullTypeName)
            {
                IsSubscribedToLogInstanceOpen = IsSubscribedToLogInstanceOpen
            };
        }
    }
}
