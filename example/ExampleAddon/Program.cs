/*
 * Starts a minimal add-on. Main builds one AddonData and hands it, with a single NotesModule, to
 * Addon.Start. The module declares a user table with one text field, adds a menu entry, and
 * filters events down to menu clicks. A click on its entry, after the client has handled it,
 * constructs a NotesForm. The form builds an edit bound to a user datasource and a button, shows
 * itself, and on a successful button press writes the edit's text to the status bar.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.Model;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.XmlMenu;

namespace ExampleAddon
{
    /// <summary>
    /// The shortest add-on: one module with a user table and field, a menu entry and a form.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The same AddonData instance is passed to the module, so both see one add-on
            // identity.
            var addonData = new AddonData("EXAMPLE_ADDON", "Example Add-on", doValidSystemCheck: false, singleSignon: true);
            Addon.Start(addonData, new AddonModules { new NotesModule(addonData) });
        }
    }

    public class NotesModule : ModuleAdapter
    {
        public const string MenuUid = "EXA_NOTES";

        public NotesModule(AddonData addonData) : base(addonData)
        {
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            // Named without the @ prefix here; SetupFields addresses the same table as @EXA_NOTES.
            UserDefinedTables.Add("EXA_NOTES", "Example notes", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular("@EXA_NOTES", "EXA_TEXT", "Note text", 100, ref metadataChanges);
        }

        public override IEnumerable<B1MenuStructure> SetupMenuItems()
        {
            yield return new B1MenuStructure("43520", new B1MenuEntry(MenuUid, "Example notes"));
        }

        public override AddonEventFilter SetupEventFilter()
        {
            var filter = new AddonEventFilter();
            // ItemPressed events for the form are declared by its B1Form attribute, not here.
            filter.Add(B1EventTypes.MenuClick);
            return filter;
        }

        // A notes form that an earlier run left open gets a RELOAD button, which opens a new one.
        public override List<DeadFormAction> SetupDebugDeadFormActions()
        {
            return new List<DeadFormAction> { new DeadFormAction(NotesForm.FormType, form => new NotesForm()) };
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // Ignores other menus and the pass with BeforeAction set, so one click opens one form.
            if (pVal.MenuUID == MenuUid && !pVal.BeforeAction)
            {
                new NotesForm();
            }
        }
    }

    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class NotesForm : ModuleFormAdapterEx
    {
        public const string FormType = "EXA_NOTES_FORM";
        private const string NoteEdit = "EXA_1";
        private const string SaveButton = "EXA_2";

        public NotesForm() : base("Example notes", SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 300, 100)
        {
            InitializeComponents(() =>
            {
                UserDatasources.Add(NoteEdit, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                // Edit and datasource share the UID NoteEdit, which EventItem uses to read the
                // text back.
                EditTexts.Add(NoteEdit, "Note", NoteEdit, 200).Move(5, 5);
                Buttons.Add(SaveButton, "Save", 65).Move(5, 30);
            });
            Visible = true;
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(SaveButton, EventState.ActionSuccess))
            {
                Notification.StatusbarSuccess("Note saved: " + UserDatasources[NoteEdit].ValueAsString);
            }
        }
    }
}
