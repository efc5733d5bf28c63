/*
 * Holds module forms, at most one per runtime type. Add records each form's full type name and
 * ignores a form whose type name is already registered. Enumeration returns the forms in the order
 * they were added.
 */
using System.Collections;
using System.Collections.Generic;

namespace SBO.AddonLogic
{
    public class ModuleFormCollection : IEnumerable<IModuleForm>
    {
        private readonly List<string> _registeredModuleForms;
        private readonly List<IModuleForm> _forms;
        public ModuleFormCollection()
        {
            _registeredModuleForms = new List<string>();
            _forms = new List<IModuleForm>();
        }

        public void Add(IModuleForm item)
        {
            string name = item.GetType().FullName;
            // Type names are compared exactly, so of two instances of the same class only the
            // first is kept.
            if (!Exist(name))
            {
                _forms.Add(item);
                _registeredModuleForms.Add(name);
            }
        }

        public bool Exist(string moduleFormFullName)
        {
            return _registeredModuleForms.Contains(moduleFormFullName);
        }

        public IEnumerator<IModuleForm> GetEnumerator()
        {
            return _forms.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _forms.GetEnumerator();
        }

    }
}
