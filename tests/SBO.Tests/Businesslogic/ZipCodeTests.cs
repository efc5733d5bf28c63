/*
 * Tests the Danish and Norwegian zip code lookups, which read files from the add-on's resource
 * folder, and the ZipCode helpers that split "code city" text. The constructor writes both files
 * before every test, so the lookups see only these few lines.
 */
using System.IO;
using System.Text;
using SBO.AddonLogic;
using SBO.Businesslogic.Strings;
using SBO.Businesslogic.ZipCodes;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.Businesslogic
{
    [Collection(AddonCollection.Name)]
    public class ZipCodeTests
    {
        public ZipCodeTests(AddonFixture addon)
        {
            // The add-on reads its zip code files, UTF-16 "code;city" lines, from its resource folder.
            var folder = Addon.AddonData.GetAddonResourceFolder();
            // CreateDirectory does nothing when the folder exists, and WriteAllText overwrites, so
            // running this before each test leaves the same two files. Encoding.Unicode writes
            // UTF-16 with a byte order mark.
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "\\ZipCodes_Denmark.csv", "8000;Aarhus C\r\n2100;København Ø\r\n", Encoding.Unicode);
            File.WriteAllText(folder + "\\ZipCodes_Norway.csv", "0150;Oslo\r\n5003;Bergen\r\n", Encoding.Unicode);
        }

        [Theory]
        [InlineData("8000", "Aarhus C")]
        [InlineData(" dk-2100 ", "København Ø")]
        [InlineData("(DK)8000", "Aarhus C")]
        [InlineData("9999", "")]
        public void DanishCityFromZipCode(string zip, string city)
        {
            // Spaces, case and a DK prefix with a dash or parentheses are ignored. A code missing
            // from the file gives an empty string.
            Assert.Equal(city, Denmark.GetCityFromZipcode(zip));
        }

        [Fact]
        public void NorwegianAndDanishZipCodesFromTheResourceFiles()
        {
            Assert.Equal("Oslo", Norway.GetCityFromZipcode("NO-0150"));
            Assert.Equal("NO5003", Norway.GetZipCodeFromCity("Bergen", true));
            Assert.Equal("2100", Denmark.GetZipCodeFromCity("København Ø", false));
            Assert.Equal(string.Empty, Denmark.GetZipCodeFromCity("Nowhere", true));
        }

        [Fact]
        public void ZipCodeAndCityAreSplit()
        {
            // Split trims the text and puts a tab between code and city, and it closes up a spaced
            // prefix into DK-8000. Text without a leading code comes back unchanged. GetCity
            // returns "code\tcity" only when its flag is true.
            Assert.Equal("8000\tAarhus C", ZipCode.Split("  8000 Aarhus C "));
            Assert.Equal("DK-8000\tAarhus C", ZipCode.Split("DK - 8000 Aarhus C"));
            Assert.Equal("Aarhus", ZipCode.Split("Aarhus"));
            Assert.Equal(new[] { "8000\tAarhus C", "2100\tKøbenhavn Ø" }, ZipCode.Split(new[] { "8000 Aarhus C", "2100 København Ø" }));
            Assert.Equal("Aarhus C", ZipCode.GetCity("8000", false));
            Assert.Equal("8000\tAarhus C", ZipCode.GetCity("8000", true));
        }
    }
}
