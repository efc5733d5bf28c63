/*
 * Converts between an address's separate parts and a single text laid out by an address format,
 * where '$' tokens name the parts (1 street, T street number, 2 city, 3 zip, 4 county, 5 state, 6
 * country, 7 block, N newline). Constructing an instance runs DoSplit, which cuts a text address
 * into the public part properties and reports failure through ErrorDuringSplit and
 * ErrorDescription instead of throwing. The static GetAddressAsString goes the other way: it fills
 * a format fetched by GetFormatByBusinessPartner with the values of a B1Address. The GetFormat
 * methods read the format text from OADF, reached through a country's AddrFormat in OCRY.
 */
namespace SBO.Businesslogic
{
    using System;
    using System.Linq;

    using SAPbobsCOM;

    using SBO.DataAccess;
    using static SBO.DI.B1BusinessObjects;

    /// <summary>
    /// This class contains a variety of utility functions related to address formatting and formats.
    /// </summary>
    public class AddressFunctions
    {
        /// <summary>
        /// Backing fields for the country pair; the CountryShort and CountryLong setters and the
        /// country case of DoSplit each write both, so the two describe the same country.
        /// </summary>
        private string _countryLong;
        private string _countryShort;

        #region Constants

        // Realistically speaking there is no need to ever change these and its kinda hard to actually change em then, 
        // since changing them will break the lookups allready in the databases 
        private const string StreetCode = "1";
        private const string CityCode = "2";
        private const string ZipCodeCode = "3";
        private const string CountyCode = "4";
        private const string StateCode = "5";
        private const string CountryCode = "6";
        private const string BlockCode = "7";
        /// <summary>
        /// Each code is the first character of a token between '$' signs, after trimming; a token
        /// of exactly N also tells the field before it to end at a carriage return instead of at
        /// the alternative separator.
        /// </summary>
        private const string NewlineCode = "N";
        private const string StreetNoCode = "T";

        #endregion

        #region Properties

        /// <summary>
        /// Split from format. Correct indexes will vary depending on current format.
        /// </summary>
        public string Street
        {
            get; 
            set;
        }

        /// <summary>
        /// Filled from a T token by the same split rules as the other parts.
        /// </summary>
        public string StreetNo
        {
            get; 
            set;
        }

        /// <summary>
        /// Split from format. Correct indexes will vary depending on current format.
        /// </summary>
        public string City
        {
            get; 
            set;
        }

        /// <summary>
        /// Split from format. Correct indexes will vary depending on current format.
        /// </summary>
        public string ZipCode
        {
            get; 
            set;
        }

        /// <summary>
        /// Split from format. Correct indexes will vary depending on current format.
        /// </summary>
        public string Block
        {
            get; 
            set;
        }

        /// <summary>
        /// Country (short version), currently only used internally. Correct indexes will vary depending on current format.
        /// </summary>
        public string CountryShort
        {
            get
            {
                return _countryShort;
            }
            set
            {
                // Setting the code also replaces the long name with CountryHelper's name for that
                // code, keeping the pair matched.
                _countryShort = value;
                _countryLong = CountryHelper.GetNameFromCode(value);
            }
        }

        /// <summary>
        /// Country (long version), currently only used internally. Correct indexes will vary depending on current format.
        /// </summary>
        public string CountryLong
        {
            get
            {
                return _countryLong;
            }
            set
            {
                // Mirror of the CountryShort setter: the code is looked up from the name.
                _countryLong = value;
                _countryShort = CountryHelper.GetCodeFromName(value);
            }
        }

        /// <summary>
        /// Split from format. Correct indexes will vary depending on current format.
        /// </summary>
        public string County
        {
            get; 
            set;
        }

        /// <summary>
        /// Split from format. Correct indexes will vary depending on current format.
        /// </summary>
        public string State
        {
            get; 
            set;
        }

        /// <summary>
        /// Siganlizes if an error happend while splitting queries.
        /// </summary>
        public bool ErrorDuringSplit
        {
            // Set by DoSplit when the split throws or the resulting country code is longer than
            // two characters, and by the three-argument constructor when the code is empty; only a
            // thrown exception also fills ErrorDescription.
            get;
            private set;
        }

        /// <summary>
        /// Splitting Error (if occured) description.
        /// </summary>
        public string ErrorDescription
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Constructor, employing the main functionality of the AddressFunctions class.
        /// </summary>
        /// <param name="format">Format used for address string</param>
        /// <param name="address">Actual input data</param>
        /// <param name="altSplitString">Alternative string that is used not at the end of each element</param>
        public AddressFunctions(string format, string address, string altSplitString)
        {
            // All parts start empty, so a format that never mentions a part leaves an empty string
            // rather than null.
            Street = string.Empty;
            StreetNo = string.Empty;
            City = string.Empty;
            ZipCode = string.Empty;
            State = string.Empty;
            County = string.Empty;
            _countryLong = string.Empty;
            _countryShort = string.Empty;
            Block = string.Empty;

            // Denmark's code is the fixed default here; DoSplit puts it in whenever the address
            // yields no country.
            DoSplit(format, address, altSplitString, "DK");

            // Checked after the split: a code longer than two letters, or an empty one, marks the
            // split as failed even if no exception occurred.
            if ((_countryShort.Length > 2) || (_countryShort == string.Empty))
            {
                ErrorDuringSplit = true;
            }
        }

        /// <summary>
        /// Constructor, employing the main functionality of the AddressFunctions class.
        /// </summary>
        /// <param name="format">Format used for address string</param>
        /// <param name="address">Actual input data</param>
        /// <param name="altSplitString">Alternative string that is used not at the end of each element</param>
        /// <param name="defaultCountryShort">Default country (2 letter) to use</param>
        public AddressFunctions(string format, string address, string altSplitString, string defaultCountryShort)
        {
            Street = string.Empty;
            StreetNo = string.Empty;
            City = string.Empty;
            ZipCode = string.Empty;
            State = string.Empty;
            County = string.Empty;
            _countryLong = string.Empty;
            _countryShort = string.Empty;
            Block = string.Empty;

            // No check follows here, so the result rests on DoSplit's own length test; an empty
            // default leaves the country empty without raising the error flag.
            DoSplit(format, address, altSplitString, defaultCountryShort);
        }

        /// <summary>
        /// Renders an address as text: two lookups fetch the long country and state names, the
        /// format's $-tokens are replaced by the address values, and $N becomes a newline. The
        /// format always follows the partner's country in OCRD, even when the address carries its
        /// own country code. Every string part of address except CountryCode must be non-null,
        /// since each one is passed to ToFirstCase or ToUpperInvariant.
        /// </summary>
        public static string GetAddressAsString(SAPbobsCOM.BusinessPartners bp, B1Address address)
        {
            if (bp == null)
            {
                throw new ArgumentNullException(nameof(bp));
            }
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }

            // The address's own country wins; the partner's country is only the fallback when it
            // is null or empty.
            string country = (!string.IsNullOrEmpty(address.CountryCode))
                                 ? address.CountryCode
                                 : bp.Country;

            // Get data layer for general use
            DataLayerInstance instance = DataLayerHelper.GetBestPossibleDataLayerInstance();

            // Find corresponding long versions
            string countryLong = instance.GetValueAsString("SELECT Name FROM OCRY WHERE Code = '" + country?.Replace("'", "''") + "'");

            // The state is taken from the address being formatted.
            string stateLong = instance.GetValueAsString("SELECT Name FROM OCST WHERE Code = '" + address.StateCode?.Replace("'", "''") + "' AND Country = '" + country?.Replace("'", "''") + "'");
            
            // Get current address format
            string format = GetFormatByBusinessPartner(bp.CardCode);

            // clean it up!
            while (format.Contains("$L["))
            {
                // Each $L[...] block is cut out whole, from its '$L[' to the first ']' after it,
                // and the loop repeats until none is left; e.g. '$1$L[x]$N$2' becomes '$1$N$2'.
                int index = format.IndexOf("$L[");
                int end = format.IndexOf("]", index);
                format = format.Remove(index, (end - index) + 1);
            }

            // $1 = street
            format = format.Replace("$1[P]", ToFirstCase(address.Street));
            // P gives title case through ToFirstCase, U upper case and O lower case, all
            // culture-invariant.
            format = format.Replace("$1[U]", address.Street.ToUpperInvariant());
            format = format.Replace("$1[O]", address.Street.ToLowerInvariant());
            // The bare token goes last: had '$1' been replaced first, it would also match the
            // start of '$1[P]', '$1[U]' and '$1[O]' and leave the brackets behind in the output.
            format = format.Replace("$1", address.Street);

            // $2 = city
            format = format.Replace("$2[P]", ToFirstCase(address.City));
            format = format.Replace("$2[U]", address.City.ToUpperInvariant());
            format = format.Replace("$2[O]", address.City.ToLowerInvariant());
            format = format.Replace("$2", address.City);

            // $3 = zip
            format = format.Replace("$3[P]", ToFirstCase(address.ZipCode));
            format = format.Replace("$3[U]", address.ZipCode.ToUpperInvariant());
            format = format.Replace("$3[O]", address.ZipCode.ToLowerInvariant());
            format = format.Replace("$3", address.ZipCode);

            // $4 = county
            format = format.Replace("$4[P]", ToFirstCase(address.County));
            format = format.Replace("$4[U]", address.County.ToUpperInvariant());
            format = format.Replace("$4[O]", address.County.ToLowerInvariant());
            format = format.Replace("$4", address.County);

            // $7 = block
            format = format.Replace("$7[P]", ToFirstCase(address.Block));
            format = format.Replace("$7[U]", address.Block.ToUpperInvariant());
            format = format.Replace("$7[O]", address.Block.ToLowerInvariant());
            format = format.Replace("$7", address.Block);
            
            // $5 = state
            format = format.Replace("$5[P]", ToFirstCase(address.StateCode));
            format = format.Replace("$5[U]", address.StateCode.ToUpperInvariant());
            format = format.Replace("$5[O]", address.StateCode.ToLowerInvariant());
            // The D forms insert the long state name from OCST instead of the code; '$5[P]' cannot
            // match '$5[PD]' because the character after P differs, so only the bare '$5' has to
            // come last.
            format = format.Replace("$5[PD]", ToFirstCase(stateLong));
            format = format.Replace("$5[UD]", stateLong.ToUpperInvariant());
            format = format.Replace("$5[OD]", stateLong.ToLowerInvariant());
            format = format.Replace("$5[D]", stateLong);
            format = format.Replace("$5", address.StateCode);

            // $6 = country
            format = format.Replace("$6[P]", ToFirstCase(country ?? string.Empty));
            // Guarded because the country can be null.
            if (country != null)
            {
                format = format.Replace("$6[U]", country.ToUpperInvariant());
                format = format.Replace("$6[O]", country.ToLowerInvariant());
            }
            format = format.Replace("$6[PD]", ToFirstCase(countryLong));
            format = format.Replace("$6[UD]", countryLong.ToUpperInvariant());
            format = format.Replace("$6[OD]", countryLong.ToLowerInvariant());
            format = format.Replace("$6[D]", countryLong);
            // When country is null this removes every bare '$6', since String.Replace with a null
            // new value deletes the matches.
            format = format.Replace("$6", country);

            // $T = Street No.
            format = format.Replace("$T[P]", ToFirstCase(address.StreetNo));
            format = format.Replace("$T[U]", address.StreetNo.ToUpperInvariant());
            format = format.Replace("$T[O]", address.StreetNo.ToLowerInvariant());
            format = format.Replace("$T", address.StreetNo);

            // $N = newline
            return format.Replace("$N", Environment.NewLine);
        }

        /// <summary>
        /// Walks the format's tokens in order and cuts the matching slices out of address with a
        /// moving cursor, startpos. A field followed by an N token ends at the next carriage
        /// return, the last field takes the rest of the string, and any other field ends at the
        /// next altSplitString, which is then skipped. Example with separator ' ': format '$1
        /// $T$N$3 $2' and address 'Mainstreet 5\r2100 Copenhagen' give Street 'Mainstreet',
        /// StreetNo '5', ZipCode '2100' and City 'Copenhagen'.
        /// </summary>
        private void DoSplit(string format, string address, string altSplitString, string defaultCountryShort)
        {
            // A null or empty separator becomes a single space; otherwise IndexOf would throw on
            // null or match an empty string right at the cursor.
            if (string.IsNullOrEmpty(altSplitString))
            {
                altSplitString = " ";
            }

            // Now we do the splitting
            ErrorDuringSplit = false;

            try
            {
                // Thrown and caught below, so an empty format ends as a failed split with this
                // message in ErrorDescription instead of reaching the caller.
                if (string.IsNullOrEmpty(format))
                {
                    throw new ArgumentException("AddressFormat String was empty");
                }
                // Splitting on '$' with empty entries removed turns '$1 $T$N$3 $2' into '1 ', 'T',
                // 'N', '3 ', '2'; the leading '$' therefore produces no empty first token.
                string[] sa = format.Split(new[]
                                               {
                                                   "$"
                                               }, StringSplitOptions.RemoveEmptyEntries);
                int startpos = 0;

                // Trace for the example above: Street ends at the space at 10, so startpos becomes
                // 11; StreetNo ends at the carriage return at 12 and startpos stays 12; the N
                // token moves it to 13; ZipCode ends at the space at 17, so startpos becomes 18;
                // City, the last token, takes 'Copenhagen'.
                for (int i = 0; i <= (sa.Length - 1); i++)
                {
                    int pos;
                    // Only the first character after trimming picks the field, so suffixes such as
                    // '[P]' are ignored here; only the country case looks further, for 'D'. A
                    // token that trims to nothing makes Substring throw, which fails the whole
                    // split.
                    switch (sa[i].Trim().Substring(0, 1))
                    {
                        case StreetCode:
                            // The last token takes the rest of the address, including any further
                            // separators in it.
                            if (i == (sa.Length - 1))
                            {
                                Street = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                // This branch needs the next token to be exactly 'N', untrimmed;
                                // the cursor is left on the carriage return for the N case to step
                                // over.
                                pos = address.IndexOf("\r", startpos);
                                Street = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                // If the separator or carriage return is missing, IndexOf returns
                                // -1, Substring gets a negative length and throws, and the catch
                                // clears every part. The same three-way choice repeats for each
                                // field below.
                                pos = address.IndexOf(altSplitString, startpos);
                                Street = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case StreetNoCode:
                            if (i == (sa.Length - 1))
                            {
                                StreetNo = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                pos = address.IndexOf("\r", startpos);
                                StreetNo = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                pos = address.IndexOf(altSplitString, startpos);
                                StreetNo = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case CityCode:
                            if (i == (sa.Length - 1))
                            {
                                City = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                pos = address.IndexOf("\r", startpos);
                                City = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                pos = address.IndexOf(altSplitString, startpos);
                                City = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case ZipCodeCode:
                            if (i == (sa.Length - 1))
                            {
                                ZipCode = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                pos = address.IndexOf("\r", startpos);
                                ZipCode = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                pos = address.IndexOf(altSplitString, startpos);
                                ZipCode = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case StateCode:
                            if (i == (sa.Length - 1))
                            {
                                State = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                pos = address.IndexOf("\r", startpos);
                                State = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                pos = address.IndexOf(altSplitString, startpos);
                                State = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case CountyCode:
                            if (i == (sa.Length - 1))
                            {
                                County = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                pos = address.IndexOf("\r", startpos);
                                County = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                pos = address.IndexOf(altSplitString, startpos);
                                County = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case CountryCode:
                            {
                                string tmp;
                                if (i == (sa.Length - 1))
                                {
                                    tmp = address.Substring(startpos);
                                }
                                else if (sa[i + 1] == NewlineCode)
                                {
                                    pos = address.IndexOf("\r", startpos);
                                    tmp = address.Substring(startpos, pos - startpos);
                                    startpos = pos;
                                }
                                else
                                {
                                    pos = address.IndexOf(altSplitString, startpos);
                                    tmp = address.Substring(startpos, pos - startpos);
                                    startpos = pos + altSplitString.Length;
                                }
                                // A 'D' anywhere in the token, as in '6[D]', means the slice is
                                // the long country name and the code is looked up; otherwise the
                                // slice is taken as the code and the name is looked up.
                                if (sa[i].Contains("D"))
                                {
                                    _countryLong = tmp;
                                    _countryShort = CountryHelper.GetCodeFromName(tmp);
                                }
                                else
                                {
                                    _countryLong = CountryHelper.GetNameFromCode(tmp);
                                    _countryShort = tmp;
                                }
                            }
                            break;
                        case BlockCode:
                            if (i == (sa.Length - 1))
                            {
                                Block = address.Substring(startpos);
                            }
                            else if (sa[i + 1] == NewlineCode)
                            {
                                pos = address.IndexOf("\r", startpos);
                                Block = address.Substring(startpos, pos - startpos);
                                startpos = pos;
                            }
                            else
                            {
                                pos = address.IndexOf(altSplitString, startpos);
                                Block = address.Substring(startpos, pos - startpos);
                                startpos = pos + altSplitString.Length;
                            }
                            break;
                        case NewlineCode:
                            // Steps over exactly one character, the carriage return on which the
                            // previous field stopped.
                            startpos++;
                            break;
                        // Unknown tokens, such as an '$L[...]' block, are skipped without moving
                        // the cursor.
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure discards the partial results, so no part is left half filled; the
                // country is then set to the default below.
                Block = string.Empty;
                City = string.Empty;
                _countryLong = string.Empty;
                _countryShort = string.Empty;
                County = string.Empty;
                State = string.Empty;
                Street = string.Empty;
                StreetNo = string.Empty;
                ZipCode = string.Empty;

                ErrorDuringSplit = true;
                ErrorDescription = e.Message;
            }

            // Runs after success and after failure alike, so a failed split still reports the
            // default in CountryShort, while CountryLong is not filled in for the default.
            if (_countryShort == string.Empty)
            {
                _countryShort = defaultCountryShort;
            }

            // A code of more than two characters, as when a long name sits in a token without 'D',
            // is flagged, but ErrorDescription is not set for it.
            if (_countryShort.Length > 2)
            {
                ErrorDuringSplit = true;
            }
        }

        /// <summary>
        /// Get format, that is applicable to the specified country (short version).
        /// </summary>
        /// <param name="countryCode">Country code (short version) to find format for. E.g. "NL"</param>
        /// <returns>Format for selected country. Empty if none found.</returns>
        public static string GetFormatByCountry(string countryCode)
        {
            // Quotes in the code are doubled so that it stays inside the SQL string literal; a
            // null code is formatted as an empty literal.
            const string sql = "SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code WHERE T1.Code = '{0}'";

            var formattedQry = string.Format(sql, countryCode?.Replace("'", "''"));

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(formattedQry);
        }

        /// <summary>
        /// Get format, that is applicable to the country of the specified business partner.
        /// </summary>
        /// <param name="cardCode">Card code, for which to find country code</param>
        /// <returns>Format for the business partner's country. Empty if none found.</returns>
        public static string GetFormatByBusinessPartner(string cardCode)
        {
            const string sql = "SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code JOIN OCRD T2 ON T1.Code=T2.Country WHERE T2.CardCode = N'{0}'";

            // This dereferences cardCode directly, so it must not be null; the N prefix makes the
            // literal a Unicode string.
            var formattedQry = string.Format(sql, cardCode.Replace("'", "''"));

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(formattedQry);
        }

        /// <summary>
        /// Get format, that is applicable to the specified Document.
        /// </summary>
        /// <param name="docEntry">Entry of the document, whose business partner's country is used</param>
        /// <param name="docType">Document Type</param>
        /// <returns>Format for selected country. Empty if none found.</returns>
        public static string GetFormatByDocument(int docEntry, BoObjectTypes docType)
        {
            // The document table comes from the object type, and the format is reached through
            // that document's CardCode, the partner and the partner's country.
            string docTable = SBO.DI.B1BusinessObjects.Documents.GetTableNameFromDocumentType(docType);

            string sql = "SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code JOIN OCRD T2 ON T1.Code=T2.Country JOIN " + docTable + " T3 ON T3.CardCode = T2.CardCode " + "WHERE T3.DocEntry = '" + docEntry + "'";

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql);
        }

        // Formats a string with the first letter of each word in upper case and the rest in lower case
        private static string ToFirstCase(string stringValue)
        {
            // Lower-cases everything, then upper-cases the first letter of each space-separated
            // word; empty pieces are dropped, so runs of spaces collapse: '  nEW   yORK' gives
            // 'New York'. Only spaces separate words, so "o'neil-smith" gives "O'neil-smith". A
            // null input throws.
            stringValue = stringValue.ToLowerInvariant();
            string[] s2 = (from stringPart in stringValue.Split(' ') where stringPart.Length > 0 select stringPart.Substring(0, 1).ToUpperInvariant() + stringPart.Substring(1)).ToArray();
            return string.Join(" ", s2);
        }
    }
}
