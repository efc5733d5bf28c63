/*
 * Finds every concrete form class in the calling module's assembly whose direct base type is
 * HostedB1Form, creates one instance of each with the add-on data, and registers it with
 * HosterController for hosting. If the assembly's types cannot all be loaded, the loader errors
 * are gathered into one message and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SBO.AddonLogic.Model;
using SBO.UI.HostedForm.Control;
using SBO.UI.HostedForm.View;

namespace SBO.AddonLogic.Control
{
    internal static class HostedB1FormAdapterController
    {
        public static void FindAndRegisterHostedB1Forms(IModule callingModule, AddonData addonData)
        {
            try
            {
                // Only types deriving directly from HostedB1Form qualify, so a class that inherits
                // from another HostedB1Form subclass is skipped.
                List<Type> theTypes = Assembly.GetAssembly(callingModule.GetType())
                    .GetTypes()
                    .Where(type => !type.IsAbstract)
                    .ToList();

                foreach (var theType in theTypes)
                {
                    if (theType.BaseType != typeof(HostedB1Form)) continue;

                    // The type needs a constructor that accepts the AddonData argument; otherwise
                    // the exception from Activator propagates uncaught.
                    var hostedB1Form = (IModuleForm)Activator.CreateInstance(theType, addonData);
                    HosterController.RegisterFormForHosting(hostedB1Form as HostedB1Form);
                }
            }
            catch (ReflectionTypeLoadException typeLoadException)
            {
                var sb = new StringBuilder();
                // Each loader exception becomes one block: its message, then the fusion log if it
                // is a non-empty FileNotFoundException log, then a blank line.
                foreach (Exception ex in typeLoadException.LoaderExceptions)
                {
                    sb.AppendLine(ex.Message);
                    if (ex is FileNotFoundException exFileNotFound)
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
                // The original exception is kept as the inner exception.
                throw new Exception(errorMessage, typeLoadException);
            }
        }
    }
}
