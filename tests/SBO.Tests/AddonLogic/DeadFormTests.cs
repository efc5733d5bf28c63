/*
 * Opens the form that the fixture left over from an earlier run, checks its dead-form title and
 * that both dead-form pictures point at existing files, then reloads it. Through the new form it
 * saves a note, to show that the replacement actually works.
 */
using System.IO;
using SAPbouiCOM;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    /// <summary>Forms of the add-on's types left open by an earlier run: marked dead at start, and reloaded.</summary>
    [Collection(AddonCollection.Name)]
    public class DeadFormTests
    {
        private readonly AddonFixture _addon;

        public DeadFormTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void FormLeftOpenByAnEarlierRunIsMarkedDeadAndReloadOpensALiveOne()
        {
            Form dead = SBO.UI.Connection.SboApplication.Forms.Item(AddonFixture.EarlierRunForm);
            Assert.StartsWith("[DEAD FORM INSTANCE]", dead.Title);
            Assert.True(File.Exists(((PictureBox)dead.Items.Item("SBOdeadL").Specific).Picture));
            Assert.True(File.Exists(((PictureBox)dead.Items.Item("SBOdeadB").Specific).Picture));

            // BOYSBOREFR is the dead form's reload button. After pressing it, the old form's UID
            // must no longer be found among the client's forms.
            Client.Press(dead, "BOYSBOREFR");

            Assert.Null(SBO.UI.Connection.SboApplication.Forms.Find(AddonFixture.EarlierRunForm));
            var reloaded = Client.LastForm(ExampleAddon.NotesForm.FormType);
            // Typing into EXA_1 and pressing EXA_2 saves a note. The success status proves that
            // the reloaded form's events reach the add-on.
            Client.Type(reloaded, "EXA_1", "reloaded");
            Client.Press(reloaded, "EXA_2");
            Assert.Contains("status [Success] Note saved: reloaded", _addon.ClientOutput);
        }
    }
}
