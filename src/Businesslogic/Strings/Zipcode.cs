namespace SBO.Businesslogic.Strings
{
	public static class ZipCode
	{
		/// <summary>
		/// Splits lines into zip code and city
		/// </summary>
		public static string[] Split(string[] lines)
		{
            // The array is changed in place and the same instance is returned, so callers holding
            // the input see the new values; a null element throws.
            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i];

                line = line.Trim();
                // Spaces become tabs so that the first gap after the zip code can later be kept as
                // the one tab between zip code and city.
                line = line.Replace(" ", "\t");
                // Spaced separators such as " - ", " , " and " / " are rejoined first so they are
                // not treated as the zip/city gap.
                line = line.Replace("\t-\t", "-");
                line = line.Replace("\t,\t", ", ");
                line = line.Replace("\t/\t", "/");

                // With no tab, IndexOf gives -1, so head is empty and the whole line stays in tail
                // as a city with no zip code. For example, "8000 Aarhus C" gives head "8000\t" and
                // tail "Aarhus C".
                var head = line.Substring(0, line.IndexOf("\t") + 1);
                var tail = line.Substring(line.IndexOf("\t") + 1);
                // Only the first tab survives; later gaps in the city name go back to single
                // spaces.
                tail = tail.Replace("\t", " ");

                line = head + tail;

                lines[i] = line;
            }

            return lines;
		}
		
		/// <summary>
		/// Returns array with city or zipcode+city depending on keepZipCode.
		/// </summary>
        /// <param name="lines">Lines to process</param>
        /// <param name="keepZipCode">Preserve original zip code?</param>
        /// <returns>City name</returns>
        public static string[] GetCity(string[] lines, bool keepZipCode)
        {
            // Lines are overwritten in place with the lookup result.
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = lines[i].Trim();

                if (keepZipCode)
                {
                    // The trimmed input line is looked up as a zip code, so it should hold only
                    // the zip code.
                    lines[i] = lines[i] + "\t" + SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(lines[i]);
                }
                else
                {
                    lines[i] = SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(lines[i]);
                }
            }

            return lines;
        }

        /// <summary>
        /// Returns array with Zipcode or zipcode+city depending on keepCity.
        /// </summary>
        /// <param name="lines">Lines to process</param>
        /// <param name="keepCity">Preserve original city?</param>
        /// <param name="addLanguageIdentifier">Add language identifier en-/da-</param>
        /// <returns>Zip code</returns>
        public static string[] GetZipCode(string[] lines, bool keepCity, bool addLanguageIdentifier)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = lines[i].Trim();

                if (keepCity)
                {
                    // The result puts the zip code first and the city after the tab, matching the
                    // order Split produces.
                    lines[i] = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(lines[i], addLanguageIdentifier) + "\t" + lines[i];
                }
                else
                {
                    lines[i] = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(lines[i], addLanguageIdentifier);
                }
            }

            return lines;
        }



        public static string Split(string str)
        {
            var line = str;

            line = line.Trim();
            line = line.Replace(" ", "\t");
            line = line.Replace("\t-\t", "-");
            line = line.Replace("\t,\t", ", ");
            line = line.Replace("\t/\t", "/");

            // Same split rule as the array overload: a line without a tab comes back trimmed, with
            // no tab added.
            var head = line.Substring(0, line.IndexOf("\t") + 1);
            var tail = line.Substring(line.IndexOf("\t") + 1);
            tail = tail.Replace("\t", " ");

            line = head + tail;

            str = line;

			return str;
		}
		
		/// <summary>
		/// Returns city or zipcode+city depending on keepZipCode.
		/// </summary>
        /// <param name="str">Line to process</param>
        /// <param name="keepZipCode">Preserve original zip code?</param>
        /// <returns>City name</returns>
        public static string GetCity(string str, bool keepZipCode)
        {
            str = str.Trim();

            if (keepZipCode)
            {
                str = str + "\t" + SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(str);
            }
            else
            {
                str = SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(str);
            }

            return str;
        }

        /// <summary>
        /// Returns Zipcode or zipcode+city depending on keepCity.
        /// </summary>
        /// <param name="str">Line to process</param>
        /// <param name="keepCity">Preserve original city?</param>
        /// <param name="addLanguageIdentifier">Add language identifier en-/da-</param>
        /// <returns>Zip code</returns>
        public static string GetZipCode(string str, bool keepCity, bool addLanguageIdentifier)
        {
            str = str.Trim();

            if (keepCity)
            {
                str = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(str, addLanguageIdentifier) + "\t" + str;
            }
            else
            {
                str = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(str, addLanguageIdentifier);
            }

            return str;
        }
	
	}
}
