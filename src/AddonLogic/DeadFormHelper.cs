/*
 * Reopens a system form whose instance is no longer usable, choosing how to reload it from its
 * form type. ReloadDeadFormInstance first looks for a custom action registered for that type.
 * Failing that, it derives a menu, an object type and a record key from lookup tables and hands
 * them to CloseDeadFormAndReload, which either reopens a record by key or reactivates the menu.
 * Both of these paths close the old form before opening its replacement; when no route is found,
 * only a status bar error appears.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic.Model;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.AddonLogic
{
    internal static class DeadFormHelper
    {
        internal static void ReloadDeadFormInstance(B1ItemEvent pVal, B1Form eventForm)
        {
            var formType = pVal.FormTypeEx;
            DeadFormAction deadFormAction = ModuleFormAdapterExFormController.DeadFormActions.FirstOrDefault(x => x.FormType == formType);

            if (deadFormAction?.ActionOnReload != null)
            {
                // The action runs before Close, so it can still read the form; a failing Close is
                // only written to the console.
                deadFormAction.ActionOnReload(eventForm);

                try
                {
                    eventForm.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            else
            {
                var menuUid = Mainmenu.GetFromFormType(formType);
                var objectType = ObjectType.GetFromFormType(formType);
                var itemPrimaryKey = FormItems.GetPrimaryKeyItemUidFromFormType(formType);
                
                // The record key is read from the edit text that the lookup names, so all three
                // values must be present.
                if (new[] { menuUid, objectType, itemPrimaryKey }.All(x => !string.IsNullOrWhiteSpace(x)))
                {
                    CloseDeadFormAndReload(eventForm, objectType, menuUid, eventForm.EditTexts[itemPrimaryKey].ValueAsString);
                }
                else if (pVal.IsFormTypeSalesDocument || pVal.IsFormTypePurchaseDocument)
                {
                    var table = Table.GetFromFormType(formType);
                    // Sales and purchase documents are keyed by DocEntry, read from the form's
                    // table datasource.
                    var primaryKey = eventForm.DBDatasources[table].GetValueAsInteger("DocEntry");
                    CloseDeadFormAndReload(eventForm, objectType, menuUid, primaryKey.ToString());
                }
                else if (!string.IsNullOrWhiteSpace(menuUid))
                {
                    // Without a key, the form can only be reopened through its menu.
                    CloseDeadFormAndReload(eventForm, null, menuUid, null);
                }
                else
                {
                    ShowCouldNotRealodDeadFormMessage();
                }
            }
        }

        private static void ShowCouldNotRealodDeadFormMessage()
        {
            Notification.StatusbarError("This system form is not supported in the form instance reload system. Please implement in SBO.AddonLogic.Addon.ReloadDeadFormInstance method");
        }

        private static void CloseDeadFormAndReload(B1Form eventForm, string objectType, string menuUid, string primaryKey)
        {
            // When the key or the object type is missing, the reload falls back to the menu.
            if (string.IsNullOrWhiteSpace(primaryKey) || string.IsNullOrWhiteSpace(objectType))
            {
                CloseAndInvoke(eventForm, () => B1MenuItem.ActivateMenuItem(menuUid));
            }
            else switch (eventForm.Mode)
                {
                    // In find or add mode the form shows no saved record, so it is reopened
                    // through the menu rather than by key.
                    case BoFormMode.fm_FIND_MODE:
                    case BoFormMode.fm_ADD_MODE:
                        if (!string.IsNullOrWhiteSpace(menuUid))
                            CloseAndInvoke(eventForm, () => B1MenuItem.ActivateMenuItem(menuUid));
                        else
                            ShowCouldNotRealodDeadFormMessage();
                        break;
                    default:
                        // Any other mode reopens the same record by its object type and key.
                        CloseAndInvoke(eventForm, () => Connection.SboApplication.OpenForm(objectType, primaryKey));
                        break;
                }
        }

        private static void CloseAndInvoke(B1Form eventForm, Action action)
        {
            // Close runs first and is not caught here, so if it throws, the replacement form is
            // never opened.
            eventForm.Close();
            action();
        }
    }
}
