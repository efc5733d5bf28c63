/*
 * Checks SboTranslation's texts: a client culture without texts of its own falls back to English,
 * and the table-creation text takes a table name and a description.
 */
using System.Globalization;
using SBO.AddonLogic.LRF;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    public class SboTranslationTests
    {
        [Fact]
        public void StartupTextsComeOutInEnglishForAClientLanguageWithoutItsOwnTexts()
        {
            // Addon.SetupLanguage sets Danish for a Danish client; there are only English texts.
            SboTranslation.Culture = new CultureInfo("da");

            Assert.Equal("Test of components, please wait...", SboTranslation.TestOfComponentsPleaseWait);
            Assert.Equal("Ready to use", SboTranslation.ReadyToUse);
        }

        [Fact]
        public void MetadataStatusTextTakesTableAndDescription()
        {
            // The culture is static and another test sets Danish, so this test sets English
            // explicitly.
            SboTranslation.Culture = new CultureInfo("en");

            // Formatted as Addon.UserDefinedTablesTableAdded does.
            Assert.Equal("Metadata initialization (this can take several minutes) - Creating table: @BOY_SBO_LICDATA (License data).",
                string.Format(SboTranslation.CreatingTable, "@BOY_SBO_LICDATA", "License data"));
        }
    }
}
