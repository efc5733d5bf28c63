using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static SBO.AddonLogic.Addon;

namespace SBO.Businesslogic.ZipCodes {
    /// <summary>
    /// Danish postal code lookup with the same normalization rules as France, but the table
    /// comes from a CSV file in the add-on resource folder.
    /// </summary>
    public static class Denmark {
        public static Dictionary<string, string> ZipCodes { get; private set; }

        public static string GetCityFromZipcode(string zipCode) {
            Initialize();

            // Normalization order matters for the same reason as in France: separator forms first,
            // then the bare "DK", so that "DK-8000" becomes "8000". Danish keys are kept
            // exactly as the file writes them, including any leading zeros.
            zipCode = zipCode.Trim();
            zipCode = zipCode.ToUpperInvariant();
            zipCode = zipCode.Replace("DK-", string.Empty);
            zipCode = zipCode.Replace("DK_", string.Empty);
            zipCode = zipCode.Replace("DK:", string.Empty);
            zipCode = zipCode.Replace("DK.", string.Empty);
            zipCode = zipCode.Replace("DK|", string.Empty);
            zipCode = zipCode.Replace("DK/", string.Empty);
            zipCode = zipCode.Replace("(", string.Empty);
            zipCode = zipCode.Replace(")", string.Empty);
            zipCode = zipCode.Replace("DK", string.Empty);
            zipCode = zipCode.Trim();

            if (!ZipCodes.ContainsKey(zipCode)) {
                return string.Empty;
            }

            return ZipCodes[zipCode];
        }

        /// <summary>
        /// Returns the first matching code in enumeration order, or an empty string. The match is
        /// case-sensitive and exact against the names as read from the file.
        /// </summary>
        public static string GetZipCodeFromCity(string city, bool includeLanguageIdentifier) {
            Initialize();

            if (!ZipCodes.ContainsValue(city)) {
                return string.Empty;
            }

            var found = ZipCodes.Keys.FirstOrDefault(key => ZipCodes[key] == city);

            if (!includeLanguageIdentifier) {
                return found;
            }

            return "DK" + found;
        }

        /// <summary>
        /// A missing file leaves an empty table. Because that empty table is not null, the file is
        /// never looked for again, and every lookup returns empty until the process restarts.
        /// </summary>
        private static void Initialize() {
            if (ZipCodes != null) {
                return;
            }

            ZipCodes = new Dictionary<string, string>();
            var csv = AddonData.GetAddonResourceFolder() + "\\ZipCodes_Denmark.csv";
            if (File.Exists(csv)) {
                // The file is read as UTF-16 (Encoding.Unicode). A file saved in any other
                // encoding will decode into garbage keys.
                using (var r = new StreamReader(csv, Encoding.Unicode)) {
                    while (r.Peek() != -1) {
                        var line = r.ReadLine();
                        if (line != null) {
                            // Each line must hold exactly "code;city". Lines with more or fewer
                            // non-empty fields are skipped. Because empty fields are removed, a
                            // line like "8000;;Aarhus C" still counts as two parts.
                            var parts = line.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length == 2) {
                                var zipCode = parts[0];
                                // On a duplicate code the first line in the file wins, and later
                                // lines for that code are ignored.
                                if (!ZipCodes.ContainsKey(zipCode)) {
                                    var cityName = parts[1];
                                    ZipCodes.Add(zipCode, cityName);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
