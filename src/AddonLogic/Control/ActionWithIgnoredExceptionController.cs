using System;
using SBO.DataAccess.QueryProvider;
using SBO.AddonLogic.Model;
using SBO.DataAccess;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Runs an action and discards any exception; use only where failure is an acceptable outcome.
    /// A null action does nothing.
    /// </summary>
    internal static class ActionWithIgnoredExceptionController{
        internal static void ExecuteActionWithIgnoredException(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception)
            {
                //Intentionally empty. The action is an action that tries to do stuff.
                //If it tries to do something and fails, it is intentional. 
                //Maybe its a check thing and a false value is what is wanted.
            }
        }
    }
}
