/*
 * Finds and creates the form classes of an add-on module. Every concrete type in the calling
 * module's assembly that implements IModuleForm is created with the given AddonData and added to
 * the collection, unless the collection already holds an entry for that type's full name. A type
 * load failure becomes one exception whose message lists each loader error, with its fusion log
 * where there is one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SBO.AddonLogic.Control
{
    static class ModuleFormAdapterController
    {
        internal static void FindAndRegisterIModuleForms(IModule callingModule, ModuleFormCollection moduleFormCollection, AddonData addonData)
        {
            try
            {
                var assembly = Assembly.GetAssembly(callingModule.GetType());
                // IsAbstract also excludes interfaces, including IModuleForm itself.
                Type[] moduleFormsTypes = assembly.GetTypes().Where(
                    type => typeof(IModuleForm).IsAssignableFrom(type) && !type.IsAbstract
                    ).ToArray();

                foreach (Type moduleFormType in moduleFormsTypes)
                {
                    string moduleFormTypeFullName = moduleFormType.FullName;
                    if (!moduleFormCollection.Exist(moduleFormTypeFullName))
                    {
                        // Needs a public constructor taking AddonData; otherwise Activator throws
                        // MissingMethodException, which is not caught here.
                        var moduleForm = (IModuleForm)Activator.CreateInstance(moduleFormType, new object[] { addonData });
                        moduleFormCollection.Add(moduleForm);
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                var sb = new StringBuilder();
                foreach (Exception loaderException in ex.LoaderExceptions)
                {
                    sb.AppendLine(loaderException.Message);
                    if (loaderException is FileNotFoundException fileNotFoundException)
                    {
                        if (!string.IsNullOrEmpty(fileNotFoundException.FusionLog))
                        {
                            sb.AppendLine("Fusion Log:");
                            sb.AppendLine(fileNotFoundException.FusionLog);
                        }
                    }
                    sb.AppendLine();
                }

                string errorText = sb.ToString();
                // The caught exception is kept as the inner exception.
                throw new Exception(errorText, ex);
            }
        }
    }
}
