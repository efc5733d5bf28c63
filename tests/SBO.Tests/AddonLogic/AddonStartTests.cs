/*
 * Checks, against the shared fixture's database and captured client output, that starting the
 * add-on created the notes table with its text field, the licence configuration table and the
 * add-on's menus, and that it asked for a restart.
 */
using SBO.DataAccess;
using SBO.DI.Metadata;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    [Collection(AddonCollection.Name)]
    public class AddonStartTests
    {
        private readonly AddonFixture _addon;

        public AddonStartTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void StartCreatesTheModulesTableFieldAndMenus()
        {
            Assert.True(UserDefinedTables.ExistTable("EXA_NOTES"));
            // In CUFD, user-defined table names carry an '@' prefix in TableID. Requiring exactly
            // one row also fails if the field was added twice.
            Assert.Equal(1, DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM CUFD WHERE TableID = '@EXA_NOTES' AND AliasID = 'EXA_TEXT'"));
            Assert.True(UserDefinedTables.ExistTable("BOY_SBO_LICCONF"));
            // The " under 43520" suffix is what Menus.AddEx prints when the parent is not the
            // root, so this also checks that the menu went beneath that numeric client menu.
            Assert.Contains("menu added: EXA_NOTES \"Example notes\" under 43520", _addon.ClientOutput);
            Assert.Contains("menu added: SBO_EXAMPLE_ADDON_E \"Open event log\"", _addon.ClientOutput);
            Assert.Contains("Creating table: EXA_NOTES (Example notes)", _addon.ClientOutput);
            Assert.Contains("Restart required for use of the add-on", _addon.ClientOutput);
        }
    }
}
