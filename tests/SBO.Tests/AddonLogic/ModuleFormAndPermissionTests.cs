/*
 * Tests module plumbing. It covers finding the module form classes in an assembly and opening one
 * from a module's menu, and writing a module's permission tree into the company tables and
 * granting it to users. It also covers building the feedback XML and launching help files only
 * when they exist.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.Tests.Support;
using SBO.UI;
using Xunit;
using SboConnection = SBO.DI.Connection;

namespace SBO.Tests.AddonLogic
{
    /// <summary>Module form registration and event dispatch, the permission tree, feedback data and help.</summary>
    [Collection(AddonCollection.Name)]
    public class ModuleFormAndPermissionTests
    {
        private readonly AddonFixture _addon;

        public ModuleFormAndPermissionTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// A module that only supplies a permission tree: a parent entry marked true, with a child
        /// entry marked false.
        /// </summary>
        private class TreeModule : ModuleAdapter
        {
            public TreeModule() : base(Addon.AddonData)
            {
            }

            public override AddonEventFilter SetupEventFilter() => new AddonEventFilter();

            public override PermissionTree SetupUserPermissionTree() => new PermissionTree(null,
                new PermissionEntry("TST_NOTES", "Test notes", "EXA_NOTES_FORM", true, new PermissionEntry("TST_NOTES_E", "Test notes edit", "EXA_NOTES_E", false)));
        }

        [Fact]
        public void AttributedModuleFormIsFoundAndOpensFromTheModulesMenuEvent()
        {
            // The scan of the example assembly returns full type names, so NotesForm appears as
            // ExampleAddon.NotesForm.
            Assert.Contains("ExampleAddon.NotesForm", ModuleFormAdapterExFormController.FindModuleFormAdapterExFormsForModule(typeof(ExampleAddon.NotesForm).Assembly));

            Client.Menu(ExampleAddon.NotesModule.MenuUid);
            var form = Client.LastForm(ExampleAddon.NotesForm.FormType);
            Client.Type(form, "EXA_1", "hello");
            Client.Press(form, "EXA_2");
            // Pressing EXA_2 saves the typed note and reports it as a success status that contains
            // the note text.
            Assert.Contains("status [Success] Note saved: hello", _addon.ClientOutput);
        }

        [Fact]
        public void PermissionTreeIsWrittenAndGrantedToOrdinaryUsers()
        {
            var data = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // User 9 must exist before SetupPermissions runs so that it can receive grants; user
            // key 1 is checked further down as the manager.
            data.ExecuteCommand("INSERT INTO OUSR (INTERNAL_K, USERID, USER_CODE, U_NAME) VALUES (9, 9, 'tstuser', 'Test user')");

            PermissionTreeController.SetupPermissions(new AddonModules { new TreeModule() });

            // The child's ParentID in OUPT and the parent's FormId in UPT1 show that the tree was
            // written with its links.
            Assert.Equal("TST_NOTES", data.GetValueAsString("SELECT ParentID FROM OUPT WHERE PermId = 'TST_NOTES_E'"));
            Assert.Equal("EXA_NOTES_FORM", data.GetValueAsString("SELECT FormId FROM UPT1 WHERE PermId = 'TST_NOTES'"));
            var users = (Users)SboConnection.SboCompany.GetBusinessObject(BoObjectTypes.oUsers);
            Assert.True(users.GetByKey(9));
            var granted = new Dictionary<string, BoPermission>();
            // Collects user 9's permission lines by id, so both the presence of an entry and its
            // level can be checked.
            for (int i = 0; i < users.UserPermission.Count; i++)
            {
                users.UserPermission.SetCurrentLine(i);
                granted[users.UserPermission.PermissionID] = users.UserPermission.Permission;
            }
            // Full access only on the entry that asks for it by default; the manager gets nothing.
            Assert.Equal(BoPermission.boper_Full, granted["TST_NOTES"]);
            Assert.False(granted.ContainsKey("TST_NOTES_E"));
            Assert.Equal(0, data.GetValueAsInteger("SELECT COUNT(*) FROM USR3 WHERE INTERNAL_K = 1 AND PermId = 'TST_NOTES'"));
        }

        [Fact]
        public void FeedbackDataHoldsTheModulesEntriesAndTheSessionFacts()
        {
            var module = new SBO.Feedback.Control.FeedbackModule("TST_MODULE", "Notes <TST>");
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("NotesSaved", 3, SBO.Feedback.Model.Operation.Append));
            var modules = new SBO.Feedback.Control.ModuleController();
            modules.AddModule(module);

            // The module name appears escaped twice in the output: "<" in the name shows up as
            // "&amp;lt;" in the XML string.
            var xml = modules.GetAsXElement().ToString();

            Assert.Contains("<moduleIdentifier>TST_MODULE</moduleIdentifier>", xml);
            Assert.Contains("Notes &amp;lt;TST&amp;gt;", xml);
            Assert.Contains("key=\"NotesSaved\"", xml);
            Assert.Contains(">3</entry>", xml);
            // The database and user controllers add the session facts, and each must produce at
            // least one element.
            Assert.NotEmpty(new SBO.Feedback.Control.DatabaseController().GetAsXElement().Elements());
            Assert.NotEmpty(new SBO.Feedback.Control.UserController().GetAsXElement().Elements());
        }

        [Fact]
        public void HelpFileIsLaunchedOnlyWhenItExists()
        {
            var file = System.IO.Path.Combine(_addon.CompanyFolder, "Notes.chm");
            System.IO.File.WriteAllText(file, "help");

            // LaunchManually returns false when the path does not exist, and true for the help
            // file written above.
            Assert.False(HelpController.LaunchManually(new HelpEventArgs(true, "Notes"), System.IO.Path.Combine(_addon.CompanyFolder, "Missing.chm")));
            Assert.True(HelpController.LaunchManually(new HelpEventArgs(true, "Notes"), file));
        }
    }
}
