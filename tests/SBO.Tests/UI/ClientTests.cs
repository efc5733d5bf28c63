/*
 * Tests the client-facing parts of the add-on: the menu XML built from B1MenuStructure, adding and
 * removing menus, the event filter, and status bar and message box texts. Each test checks either
 * the client's own state, through Menus and GetFilter, or the text the fixture collects in
 * ClientOutput. EventFilterIsAppliedAsXml replaces the whole filter and restores the add-on's
 * filter in finally. The other filter test removes the form types it adds.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.Tests.Support;
using SBO.UI;
using SBO.UI.XmlMenu;
using SBO.UI.XmlMenu.Controller;
using Xunit;

namespace SBO.Tests.UI
{
    /// <summary>Menus, the event filter and the texts the client shows.</summary>
    [Collection(AddonCollection.Name)]
    public class ClientTests
    {
        /// <summary>
        /// Kept only for ClientOutput, the running record of what the client showed.
        /// </summary>
        private readonly AddonFixture _addon;

        public ClientTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// An add-on event type cast to BoEventTypes. The current filter must hold no entry for it
        /// at the start of the filter test.
        /// </summary>
        private const BoEventTypes Drag = (BoEventTypes)B1EventTypes.Drag;

        private static Menus ClientMenus => Connection.SboApplication.Menus;

        /// <summary>
        /// Returns the form types registered for one event type, in filter order, or null when the
        /// filter has no entry for that type.
        /// </summary>
        private static string[] FormsOf(EventFilters filters, BoEventTypes eventType)
        {
            var filter = Enumerable.Range(0, filters.Count).Select(i => filters.Item(i)).FirstOrDefault(f => f.EventType == eventType);
            return filter == null ? null : Enumerable.Range(0, filter.Count).Select(i => filter.Item(i).StringValue).ToArray();
        }

        [Fact]
        public void MenuStructureBecomesBatchXmlWithNewChildrenOfExistingMenus()
        {
            var structures = new List<B1MenuStructure>
            {
                new B1MenuStructure("43520",
                    new B1MenuEntry("TST_POP", "Pop & up", new B1MenuEntry("TST_POP1", "First")),
                    new B1MenuEntry("EXA_NOTES", "Example notes", new B1MenuEntry("TST_NEW", "New child")))
            };

            // EXA_NOTES already exists, so it gets no add action, but its new child is added under
            // FatherUID EXA_NOTES. The & becomes &amp;, an entry with children gets Type 2 and a
            // leaf gets Type 1, and Position stays empty.
            var xml = new B1MenuFormatToXmlController().CreateMenuStructure(structures);

            Assert.StartsWith("<Application><Menus><action type=\"add\"><Menu Checked=\"0\" Enabled=\"1\" FatherUID=\"43520\" Position=\"\" String=\"Pop &amp; up\" Type=\"2\" UniqueID=\"TST_POP\"", xml);
            Assert.Contains("<Menus><action type=\"add\"><Menu Checked=\"0\" Enabled=\"1\" FatherUID=\"TST_POP\" Position=\"\" String=\"First\" Type=\"1\" UniqueID=\"TST_POP1\"", xml);
            Assert.DoesNotContain("UniqueID=\"EXA_NOTES\"", xml);
            Assert.Contains("FatherUID=\"EXA_NOTES\" Position=\"\" String=\"New child\" Type=\"1\" UniqueID=\"TST_NEW\"", xml);
        }

        [Theory]
        [InlineData(2)] // one at a time
        [InlineData(7)] // as one XML batch
        public void MenuEntriesAreAddedAndRemoved(int count)
        {
            // The first uid is the popup and the rest are its children, so the last uid sits at
            // submenu index count − 2, which is 5 when count is 7.
            var uids = Enumerable.Range(1, count).Select(i => "TST_" + count + "_" + i).ToArray();
            new B1MenuStructure("43520", new B1MenuEntry(uids[0], "Entries " + count, uids.Skip(1).Select(uid => new B1MenuEntry(uid, "Entry " + uid)).ToArray()))
                .AddMenuStructure();

            Assert.All(uids, uid => Assert.True(ClientMenus.Exists(uid)));
            Assert.Equal(uids.Last(), ClientMenus.Item(uids[0]).SubMenus.Item(count - 2).UID);
            Assert.Contains("menu added: " + uids[0] + " \"Entries " + count + "\" under 43520", _addon.ClientOutput);

            // Removing the popup removes its children as well, as the check on the last uid shows.
            B1MenuItem.RemoveMenuItem(uids[0]);
            Assert.False(ClientMenus.Exists(uids[0]));
            Assert.False(ClientMenus.Exists(uids.Last()));
            Assert.Contains("menu removed: " + uids[0], _addon.ClientOutput);
        }

        [Fact]
        public void EventFilterIsAppliedAsXml()
        {
            // The two ITEM_PRESSED entries merge into one filter holding both form types. FormLoad
            // keeps "TST_<&>" unchanged after the XML. MENU_CLICK without a form becomes
            // ALL_FORMS. That makes three filters in all.
            var filter = new AddonEventFilter();
            filter.Add(BoEventTypes.et_ITEM_PRESSED, "TST_A");
            filter.Add(new AddonFilterEntry(BoEventTypes.et_ITEM_PRESSED, "TST_B"));
            filter.Add(B1EventTypes.FormLoad, new B1EventFilterForm("TST_<&>", new B1EventFilterItem("I1")));
            filter.Add(BoEventTypes.et_MENU_CLICK);
            try
            {
                filter.ApplyToSap();

                var applied = Connection.SboApplication.GetFilter();
                Assert.Equal(3, applied.Count);
                Assert.Equal(new[] { "TST_A", "TST_B" }, FormsOf(applied, BoEventTypes.et_ITEM_PRESSED));
                Assert.Equal(new[] { "TST_<&>" }, FormsOf(applied, BoEventTypes.et_FORM_LOAD));
                Assert.Equal(new[] { "ALL_FORMS" }, FormsOf(applied, BoEventTypes.et_MENU_CLICK));
            }
            finally
            {
                // Puts the add-on's own filter back so later tests receive the usual events.
                Addon.SetupEventFilter();
            }
        }

        [Fact]
        public void CurrentEventFilterGetsFormTypesAddedAndRemoved()
        {
            var current = Connection.SboApplication.GetFilter();
            Assert.Null(FormsOf(current, Drag));

            // TST_Y is added twice but kept once, and first-added order is preserved.
            AddonEventFilter.AddToCurrentEventFilter(Drag, "TST_X", "TST_Y");
            AddonEventFilter.AddToCurrentEventFilter(Drag, "TST_Y", "TST_Z");
            Assert.Equal(new[] { "TST_X", "TST_Y", "TST_Z" }, FormsOf(Connection.SboApplication.GetFilter(), Drag));

            AddonEventFilter.RemoveFromCurrentEventFilter(Drag, "TST_X", "TST_Z");
            Assert.Equal(new[] { "TST_Y" }, FormsOf(Connection.SboApplication.GetFilter(), Drag));

            // Removing the last form type drops the Drag entry entirely, so FormsOf returns null
            // again.
            AddonEventFilter.RemoveFromCurrentEventFilter(Drag, "TST_Y");
            Assert.Null(FormsOf(Connection.SboApplication.GetFilter(), Drag));
        }

        [Fact]
        public void StatusBarShowsFormattedTexts()
        {
            // The arguments are formatted into the text. A text given without arguments is shown
            // as is, braces included.
            Notification.StatusbarWarning("Test warning {0} of {1}", 1, 2);
            Notification.StatusbarError("Test error {braces}");
            Notification.StatusbarSuccess("Test done");

            Assert.Contains("status [Warning] Test warning 1 of 2", _addon.ClientOutput);
            Assert.Contains("status [Error] Test error {braces}", _addon.ClientOutput);
            Assert.Contains("status [Success] Test done", _addon.ClientOutput);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PromptShowsQuestionAndAnswersWithTheDefaultButton(bool yesIsDefault)
        {
            var question = "Test continue " + yesIsDefault + "?";
            Assert.Equal(yesIsDefault, Notification.Prompt(question, yesIsDefault));
            // Prompt returns the default answer here, true meaning Yes. Ampersands are removed
            // from the output before it is matched against the button captions.
            Assert.Contains("message box: " + question + " [1: Yes] [2: No]", _addon.ClientOutput.Replace("&", ""));
        }

        [Fact]
        public void MessageBoxShowsTextAndCaption()
        {
            // The second argument becomes the caption of the only button.
            Notification.MessageBox("Test hello", "Fine");
            Assert.Contains("message box: Test hello [1: Fine]", _addon.ClientOutput);
        }
    }
}
