/*
 * Reads the process command line into name/value pairs and turns them into either the requested
 * start-up action or the parameters for a background metadata run. Both entry points parse
 * Environment.GetCommandLineArgs afresh through ArgumentsParser, which keeps the first value seen
 * for each name and treats a name with no value as the flag "true".
 */
using SBO.AddonLogic.Model;
using SAPbobsCOM;
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace SBO.AddonLogic.Control
{
    internal static class ArgumentsController
    {
        /// <summary>
        /// Any parse error or non-numeric value falls through to None, so a start with broken
        /// arguments behaves the same as a start with none.
        /// </summary>
        internal static ParametersAction GetAction()
        {
            try
            {
                var parser = new ArgumentsParser(Environment.GetCommandLineArgs());
                if (parser.Contains("ParametersAction"))
                {
                    return (ParametersAction)Convert.ToInt32(parser["ParametersAction"]);
                }
            }
            catch
            {
                //Intentionally empty. If the parsing doesn't work, continue like there are no parameters...
                //it could also be some B1 Running process launcher that has not parased the parameters.
            }
            return ParametersAction.None;
        }

        #region Actions
        /// <summary>
        /// Not guarded: a missing name reads as null, which Convert.ToInt32 turns into 0 for
        /// language and server type, while a non-numeric value throws to the caller.
        /// </summary>
        internal static BackgroundMetadataParameters GetBackgroundMetadataParameters()
        {
            var parser = new ArgumentsParser(Environment.GetCommandLineArgs());
            var server = parser["Server"];
            var username = parser["Username"];
            var password = parser["Password"];
            var dbname = parser["DatabaseName"];
            var dbUsername = parser["DatabaseUsername"];
            var dbPassword = parser["DatabasePassword"];
            var trustedUsed = parser["UseTrusted"];
            var language = (BoSuppLangs)Convert.ToInt32(parser["Language"]);
            var servertype = (BoDataServerTypes)Convert.ToInt32(parser["ServerType"]);
            // Only the exact value "Y" enables trusted use; "y" or "true" do not.
            return new BackgroundMetadataParameters(server, username, password, dbname, dbUsername, dbPassword, language, servertype, trustedUsed == "Y");
        }

        #endregion Action
        #region ArgumentsParser

        internal class ArgumentsParser
        {
            /// <summary>
            /// StringDictionary keys are case-insensitive, so "-server" and "-Server" share one
            /// slot.
            /// </summary>
            private readonly StringDictionary _parameters;

            public ArgumentsParser(string[] args)
            {
                _parameters = new StringDictionary();
                // Splits on a leading -, -- or /, and on = or :. With a count of 3, "-Path=C:\x"
                // yields "", "Path" and "C:\x": the first element is the empty text before the
                // prefix, and later colons stay in the value.
                var spliter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                // Strips at most one leading and one trailing quote, single or double, so 'abc'
                // becomes abc.
                var remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

                string currentName = null;
                foreach (var subArgs in args)
                {
                    var parts = spliter.Split(subArgs, 3);
                    switch (parts.Length)
                    {
                        // A bare value belongs to the name read just before it, as in "-Server"
                        // followed by "host"; a value with no pending name is dropped.
                        case 1:
                            // Check for a closed double quote having spaces
                            if (currentName != null)
                            {
                                if (!_parameters.ContainsKey(currentName))
                                {
                                    parts[0] = remover.Replace(parts[0], "$1");
                                    _parameters.Add(currentName, parts[0]);
                                }

                                currentName = null;
                            }
                            break;
                        // A new name closes the pending one, which becomes a flag unless it
                        // already has a value.
                        case 2:
                            //Two parts. Double it is causes it to be interpreted as a flag.
                            if (currentName != null && !_parameters.ContainsKey(currentName))
                            {
                                _parameters.Add(currentName, "true");
                            }

                            currentName = parts[1];
                            break;
                        // A complete name=value pair: any pending name is closed as a flag first,
                        // and the pair leaves nothing pending.
                        case 3:
                            //Three parts implies -something=value.
                            if (currentName != null && !_parameters.ContainsKey(currentName))
                            {
                                _parameters.Add(currentName, "true");
                            }

                            currentName = parts[1];

                            // Original Comment: Remove possible apostrophe from value.
                            // This is not enough to handle a value with a double quote and a space in it

                            // Just add normally
                            if (!_parameters.ContainsKey(currentName))
                            {
                                parts[2] = remover.Replace(parts[2], "$1");
                                _parameters.Add(currentName, parts[2]);
                            }

                            currentName = null;
                            break;
                    }
                }
                // Last bit of the argument string.
                if (currentName != null && !_parameters.ContainsKey(currentName))
                {
                    // A trailing name with no value, such as a last "/verbose", becomes a flag.
                    _parameters.Add(currentName, "true");
                }
            }


            public bool Contains(string param)
            {
                return _parameters.ContainsKey(param);
            }

            public string this[string param]
            {
                get
                {
                    return RemoveDoubleQuoteParsing(_parameters[param]);
                }
            }

            internal static string RemoveDoubleQuoteParsing(string input)
            {
                // Turns each occurrence of the fixed marker token back into a literal double
                // quote; a null input stays null.
                return input?.Replace(@"<<ELDERIX_DOUBLEQUOTEVALUE_ELDERIX>>", "\"");
            }
        }
        #endregion ArgumentsParser

        /// <summary>
        /// These numbers are what GetAction expects after ParametersAction, so
        /// "-ParametersAction=1" selects BackgroundMetadata.
        /// </summary>
        public enum ParametersAction
        {
            None = 0,
            BackgroundMetadata = 1
        }
    }
}
