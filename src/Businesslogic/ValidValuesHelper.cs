/*
 * Builds code-to-description string dictionaries that serve as valid values for formatted search
 * and choose-from-list results. The top-level static methods turn objects into such dictionaries
 * by reading named properties through reflection, and they merge or extend existing dictionaries.
 * The nested Common struct holds three kinds of lists: fixed lists with SboTranslation
 * descriptions, lists keyed by SAPbobsCOM enum values written as integer strings, and lists read
 * from the database. Most database-backed members build a DataLayerCommand and hand it to
 * GenerateValidValues, which takes column 0 as the code and column 1 as the description and keeps
 * the first row for a repeated code. Each Common member builds a new dictionary on every call, so
 * a database-backed member runs its query again on each access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using SAPbobsCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Used for generating the valid values for formatted search/choose from list results.
    /// </summary>
    public static class ValidValuesHelper
    {
        /// <summary>
        /// Gets valid values from an object.
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="descriptionPropertyName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValues<TKey, TValue>(IDictionary<TKey, TValue> objects, string descriptionPropertyName)
        {
            // The result starts empty, so an empty input dictionary gives an empty result and
            // never null.
            Dictionary<string, string> validValues;
            validValues = new Dictionary<string, string>();
            foreach (KeyValuePair<TKey, TValue> item in objects)
            {
                // The property is looked up on each value's runtime type, not on TValue. Values of
                // different derived types can therefore each supply their own property of that
                // name. A null value throws NullReferenceException here, before the lookup.
                PropertyInfo descriptionProperty = item.Value.GetType().GetProperty(descriptionPropertyName);
                // A missing property stops the whole call at the first value that lacks it.
                // Entries built so far are discarded with the local dictionary, so the caller
                // never gets a partial result.
                if (descriptionProperty == null)
                {
                    throw new ArgumentException("Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // The code is the dictionary key's ToString() and the description is the property
                // value's ToString(). Example: key 5 whose value has a Name property of "Main"
                // gives the entry {"5", "Main"}. A null property value throws
                // NullReferenceException. Two distinct keys whose ToString() results match make
                // Add throw ArgumentException.
                validValues.Add(item.Key.ToString(), descriptionProperty.GetValue(item.Value, null).ToString());
            }

            return validValues;
        }

        /// <summary>
        /// Gets valid values from an object.
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="descriptionPropertyName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValues<TKey, TValue>(IDictionary<TKey, TValue> objects, string valuePropertyName, string descriptionPropertyName)
        {
            Dictionary<string, string> validValues;
            validValues = new Dictionary<string, string>();
            // Unlike the previous overload, the dictionary key is ignored. Both the code and the
            // description are read from properties of each value.
            foreach (var item in objects)
            {
                // As above, each lookup uses the value's runtime type, so the property must exist
                // on every value in the dictionary, not only on TValue.
                var valueProperty = item.Value.GetType().GetProperty(valuePropertyName);
                if (valueProperty == null)
                {
                    throw new ArgumentException("Property: " + valuePropertyName + " was not found in getting Valid Values");
                }

                // The value property is checked first. If both names are missing, the exception
                // reports valuePropertyName.
                var descriptionProperty = item.Value.GetType().GetProperty(descriptionPropertyName);
                if (descriptionProperty == null)
                {
                    throw new ArgumentException("Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }


                // Both properties are read by reflection and converted with ToString(). Example: a
                // value with Code "A1" and Name "Alpha" becomes {"A1", "Alpha"}. The value
                // property must be unique across all entries, because Add throws ArgumentException
                // on a repeated code. A null in either property throws NullReferenceException.
                validValues.Add(valueProperty.GetValue(item.Value, null).ToString(), descriptionProperty.GetValue(item.Value, null).ToString());
            }

            return validValues;
        }

        /// <summary>
        /// Gets valid values from an object.
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="descriptionPropertyName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValues<T>(IList<T> objects, string valuePropertyName, string descriptionPropertyName)
        {
            Dictionary<string, string> validValues;
            validValues = new Dictionary<string, string>();
            // Items are processed in list order, so entries are inserted into the result in that
            // same order.
            foreach (var item in objects)
            {
                // Reflection runs per item on item.GetType(), so the list may mix derived types as
                // long as each has both properties. A null item throws NullReferenceException
                // before the property check is reached.
                var valueProperty = item.GetType().GetProperty(valuePropertyName);
                if (valueProperty == null)
                {
                    throw new ArgumentException("Property: " + valuePropertyName + " was not found in getting Valid Values");
                }

                var descriptionProperty = item.GetType().GetProperty(descriptionPropertyName);
                if (descriptionProperty == null)
                {
                    throw new ArgumentException("Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // The same rules apply as in the dictionary overload. A repeated code throws
                // ArgumentException and a null property value throws NullReferenceException.
                // Example: two items with Code "X" stop the call at the second one.
                validValues.Add(valueProperty.GetValue(item, null).ToString(), descriptionProperty.GetValue(item, null).ToString());
            }

            return validValues;
        }

        /// <summary>
        /// Converts some valid value sets into one by merging them.
        /// When there are double valid value key values (codes), the latest one will be excluded.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> CombineValidValueSets(params Dictionary<string, string>[] validValueSet)
        {
            // This empty dictionary is what comes back when no sets are passed, when the array is
            // null, or when every set in it is null.
            Dictionary<string, string> combinedValidValues = new Dictionary<string, string>();
            // A call with no arguments arrives here as an empty params array; an explicit null
            // array is handled by the same check.
            if (validValueSet == null || validValueSet.Length == 0)
            {
                return combinedValidValues;
            }

            bool first = true;
            // Null sets are filtered out. The first non-null set becomes the merge base, whatever
            // its position in the argument list.
            foreach (Dictionary<string, string> valueSet in validValueSet.Where(x => x != null))
            {
                if (first)
                {
                    // The first non-null set is not copied. The returned dictionary is that same
                    // instance, and entries from later sets are added into it, so the caller's
                    // first dictionary is changed by the merge.
                    combinedValidValues = valueSet;
                    first = false;
                }
                else
                {
                    Dictionary<string, string> valueSetCopy1 = combinedValidValues;
                    // Keys already present keep their description. Example: base {A:1, B:2} merged
                    // with {B:9, C:3} adds only C, giving {A:1, B:2, C:3}. If the same dictionary
                    // is passed twice, every key is already present and nothing is added.
                    foreach (var kvp in valueSet.Where(x => !valueSetCopy1.ContainsKey(x.Key)))
                    {
                        combinedValidValues.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            // The result is either the fresh empty dictionary from the start or the first non-null
            // input, now extended with the new keys from the later sets.
            return combinedValidValues;
        }

        /// <summary>
        /// Adds the fixed valid value in front.
        /// </summary>
        /// <param name="fixedValidValueToAddToFront">The fixed valid value to add to front.</param>
        /// <param name="validValues">The valid values.</param>
        public static void AddFixedValidValueInFront(KeyValuePair<string, string> fixedValidValueToAddToFront, ref Dictionary<string, string> validValues)
        {
            // If the key is already present, validValues is left untouched and the fixed
            // description is not applied, even when it differs from the existing one.
            if (validValues.ContainsKey(fixedValidValueToAddToFront.Key))
            {
                return;
            }

            // Passing this one-entry dictionary first makes it the merge base. The fixed entry is
            // therefore inserted before the existing entries, which are then added behind it.
            Dictionary<string, string> fixedValidValuesToAdd = new Dictionary<string, string> { { fixedValidValueToAddToFront.Key, fixedValidValueToAddToFront.Value } };
            // validValues is reassigned to the new base dictionary, which is why the parameter is
            // passed by ref. The caller's original dictionary object is only read. Example: fixed
            // {"", "-"} with {A:x, B:y} gives a new dictionary filled in the order "", A, B.
            validValues = CombineValidValueSets(fixedValidValuesToAdd, validValues);
        }

        /// <summary>
        /// Adds the fixed valid value in the back.
        /// </summary>
        /// <param name="fixedValidValueToAddToEnd">The fixed valid value to add to end.</param>
        /// <param name="validValues">The valid values.</param>
        public static void AddFixedValidValueInTheEnd(KeyValuePair<string, string> fixedValidValueToAddToEnd, ref Dictionary<string, string> validValues)
        {
            // This is the same no-op rule as AddFixedValidValueInFront. An existing key is neither
            // moved nor overwritten.
            if (validValues.ContainsKey(fixedValidValueToAddToEnd.Key))
            {
                return;
            }
            Dictionary<string, string> fixedValidValuesToAdd = new Dictionary<string, string> { { fixedValidValueToAddToEnd.Key, fixedValidValueToAddToEnd.Value } };
            // Here the existing dictionary is the merge base, so the fixed entry is added into
            // that same instance. validValues ends up referring to the object it already held, and
            // the caller sees the change through any other reference to it.
            validValues = CombineValidValueSets(validValues, fixedValidValuesToAdd);
        }


        /// <summary>
        /// The struct only groups static members. Every property and method returns a dictionary
        /// built during that call, so callers may change the result without affecting anyone else.
        /// Re-reading a database-backed property runs its query again.
        /// </summary>
        public struct Common
        {
            /// <summary>
            /// Gets the months.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Months
            {
                get
                {
                    // The keys are month numbers as strings with no leading zero, "1" to "12".
                    // Each is paired with the SboTranslation month name, so a lookup for "01"
                    // finds nothing.
                    return new Dictionary<string, string>
                               {
                                   {  "1", SboTranslation.January },
                                   {  "2", SboTranslation.February },
                                   {  "3", SboTranslation.March },
                                   {  "4", SboTranslation.April },
                                   {  "5", SboTranslation.May },
                                   {  "6", SboTranslation.June  },
                                   {  "7", SboTranslation.July },
                                   {  "8", SboTranslation.August },
                                   {  "9", SboTranslation.September },
                                   { "10", SboTranslation.October },
                                   { "11", SboTranslation.November },
                                   { "12", SboTranslation.December }
                               };
                }
            }

            /// <summary>
            /// Gets the yes no valid values.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> YesNo
            {
                get
                {
                    // Y is inserted before N here. NoYes below holds the same two entries inserted
                    // in the reverse order, which only matters where the caller relies on
                    // insertion order.
                    return new Dictionary<string, string>
                               {
                                   { "Y", SboTranslation.Yes },
                                   { "N", SboTranslation.No }
                               };
                }
            }

            /// <summary>
            /// Gets the no yes valid values.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> NoYes
            {
                get
                {
                    return new Dictionary<string, string>
                               {
                                   { "N", SboTranslation.No },
                                   { "Y", SboTranslation.Yes }
                               };
                }
            }

            /// <summary>
            /// Gets the BP customer groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BpCustomerGroups
            {
                get
                {
                    // Filters OCRG on GroupType C, while BpSupplierGroups filters the same table
                    // on S and BpGroups returns every row. The N prefix marks the literal as a
                    // Unicode string in SQL Server syntax.
                    var command = new DataLayerCommand(@"SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType=N'C'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the branches.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Branches
            {
                get
                {
                    // Under SQL comparison rules, Disabled <> 'Y' keeps only rows where Disabled
                    // is not null and not Y. Rows with a null Disabled are dropped as well.
                    var command = new DataLayerCommand(@"SELECT BPLId AS Code, BPLName AS Name FROM OBPL WHERE Disabled <> 'Y'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the BP supplier groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BpSupplierGroups
            {
                get
                {
                    var command = new DataLayerCommand(@"SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='S'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the volume units.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> VolumeUnits
            {
                get
                {
                    // Takes the VolDisply column of OLGT as the description. LengthAndWidthUoM
                    // reads UnitName from the same table and sorts by UnitCode.
                    DataLayerCommand command = new DataLayerCommand("SELECT UnitCode AS Code, VolDisply AS Name FROM OLGT");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the BP groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BpGroups
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT GroupCode AS Code, GroupName AS Name FROM OCRG");
                    // Unlike the customer and supplier variants above, this returns every OCRG row
                    // regardless of GroupType.
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the shipping types.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ShippingTypes
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT TrnspCode AS Code, TrnspName AS Name FROM OSHP");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the person genders.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Genders
            {
                get
                {
                    // E maps to an empty description. A list built from this shows a blank choice
                    // with code E next to M and F.
                    return new Dictionary<string, string>
                               {
                                   {  "M", SboTranslation.Male },
                                   {  "F", SboTranslation.Female },
                                   { "E", string.Empty }
                               };
                }
            }

            /// <summary>
            /// Gets the industries.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Industries
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT IndCode AS Code, IndName AS Name FROM OOND");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the customs groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> CustomsGroups
            {
                get
                {
                    // The ORDER BY makes rows arrive sorted by code, and GenerateValidValues
                    // inserts them in that order.
                    var command = new DataLayerCommand(@"SELECT CstGrpCode AS Code, CstGrpName AS Name FROM OARG ORDER BY CstGrpCode");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the countries.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Countries
            {
                get
                {
                    // This list is unfiltered. GetEuCountries further down reads the same table
                    // limited to rows with IsEC = 'Y'.
                    DataLayerCommand command = new DataLayerCommand(@"SELECT Code, Name FROM OCRY");
                    return GenerateValidValues(command);
                }
            }


            /// <summary>
            /// Gets the payment terms.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> PaymentTerms
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand("SELECT GroupNum AS Code, PymntGroup AS Name FROM OCTG");
                    // GroupNum is the code column. GenerateValidValues converts it with
                    // GetValueAsString, so numeric codes become their text form and have to be
                    // compared as strings.
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the item groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ItemGroups
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM OITB");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the price lists.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Pricelists
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT ListNum AS Code, ListName AS Name FROM OPLN");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the currencies.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Currencies
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT CurrCode AS Code, CurrName AS Name FROM OCRN");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the sales employees.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> SalesEmployees
            {
                get
                {
                    // This returns all rows, including inactive ones. GetSalesEmployees(false)
                    // adds an Active filter to the same query.
                    DataLayerCommand command = new DataLayerCommand(@"SELECT SlpCode AS Code, SlpName AS Name FROM OSLP ORDER BY SlpCode");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the sales employees.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetSalesEmployees(bool includeInactive)
            {
                // The trailing space lets the optional WHERE clause and the ORDER BY be appended
                // straight after the table name.
                string query = @"SELECT SlpCode AS Code, SlpName AS Name FROM OSLP ";

                if (!includeInactive)
                {
                    query += " WHERE Active = N'Y'";
                }

                // Example: includeInactive false gives "SELECT SlpCode AS Code, SlpName AS Name
                // FROM OSLP  WHERE Active = N'Y' ORDER BY SlpCode". With true, the same text comes
                // out without the WHERE clause.
                query += " ORDER BY SlpCode";
                DataLayerCommand command = new DataLayerCommand(query);
                return GenerateValidValues(command);
            }

            /// <summary>
            /// Gets the projects.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Projects
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT PrjCode AS Code, PrjName AS Name FROM OPRJ");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the distribution rules.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> DistributionRules
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT OcrCode AS Code, OcrName AS Name FROM OOCR");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the distribution rule for dimension.
            /// </summary>
            /// <param name="dimension"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GetDistributionRuleForDimension(int dimension)
            {
                // The table name comes from Constants.Catalog.OOCR, and the integer dimension is
                // formatted straight into the text. Example: dimension 2 gives "... WHERE DimCode
                // = 2". DistributionRules above returns every rule with no dimension filter.
                DataLayerCommand command = new DataLayerCommand(string.Format("SELECT OcrCode AS Code, OcrName AS Name FROM {0} WHERE DimCode = {1}", Constants.Catalog.OOCR, dimension));
                return GenerateValidValues(command);
            }

            /// <summary>
            /// Gets the indicators.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Indicators
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT Code, Name FROM OIDC");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Reads tax codes from OSTC, limited to rows with ValidForAR = 'Y'. TaxGroupsSales and
            /// TaxGroupsPurchase below read OVTG instead, split by Category O and I, and
            /// TaxGroupsEu reads OVTG with no filter.
            /// </summary>
            public static Dictionary<string, string> TaxGroupsSalesUs
            {
                get
                {
                    var command = new DataLayerCommand(@"SELECT Code, Name FROM OSTC WHERE ValidForAR='Y'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the tax groups sales.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> TaxGroupsSales
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT Code, Name FROM OVTG WHERE Category='O'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the tax groups purchase.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> TaxGroupsPurchase
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT Code, Name FROM OVTG WHERE Category='I'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the journal entry series.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> JournalEntrySeries
            {
                get
                {
                    // Only NNM1 rows whose ObjectCode is '30' are returned, sorted by series
                    // number. Series is the code and SeriesName the description.
                    DataLayerCommand command = new DataLayerCommand("SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series");
                    return GenerateValidValues(command);
                }
            }

            #region Activities

            /// <summary>
            /// Gets the activity.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Activity
            {
                get
                {
                    // The single-letter codes are fixed here and paired with translated names.
                    // ActivityTypes below reads its entries from the OCLT table instead.
                    return new Dictionary<string, string>()
                               {
                                   { "C", SboTranslation.PhoneCall },
                                   { "M", SboTranslation.Meeting },
                                   { "T", SboTranslation.Task },
                                   { "E", SboTranslation.Note },
                                   { "P", SboTranslation.Campaign },
                                   { "N", SboTranslation.Other }
                               };
                }
            }

            /// <summary>
            /// Gets the activity types.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ActivityTypes
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand("SELECT Code, Name FROM OCLT");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the activity assigned to.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ActivityAssignedTo
            {
                get
                {
                    // The columns carry no aliases. This does not matter, because
                    // GenerateValidValues reads by position: INTERNAL_K becomes the code and
                    // U_NAME the description. Rows whose GROUPS equals 99 are left out.
                    var command = new DataLayerCommand("SELECT T0.INTERNAL_K, T0.U_NAME FROM OUSR T0 WHERE T0.GROUPS!='99'");

                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the activity assigned to type.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ActivityAssignedToType
            {
                get
                {
                    // U and E are fixed codes with translated descriptions for the two kinds of
                    // assignee.
                    return new Dictionary<string, string>()
                               {
                                   { "U", SboTranslation.User },
                                   { "E", SboTranslation.Employee }
                               };
                }
            }

            #endregion

            #region Business Partners

            /// <summary>
            /// Gets the manufacturers.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Manufacturers
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT FirmCode AS Code, FirmName AS Name FROM OMRC");
                    // FirmCode is the code and FirmName the description, in the order OMRC returns
                    // them, since no ORDER BY is given.
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the holidays.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Holidays
            {
                get
                {
                    // HldCode fills both columns, so each entry's description equals its code.
                    DataLayerCommand command = new DataLayerCommand(@"SELECT HldCode AS Code, HldCode AS Name FROM OHLD");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the BP priorities.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BpPriorities
            {
                get
                {
                    var command = new DataLayerCommand(@"SELECT PrioCode AS Code, PrioDesc AS Name FROM OBPP");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the BP properties.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BpProperties
            {
                get
                {
                    // Sorted by GroupCode. The SQL sort decides insertion order, and the codes end
                    // up in the dictionary as text.
                    DataLayerCommand command = new DataLayerCommand("SELECT GroupCode AS Code, GroupName AS Name FROM OCQG ORDER BY GroupCode");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the business partners.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BusinessPartners
            {
                get
                {
                    // Uses the string overload, which wraps the text in a DataLayerCommand with
                    // QueryParsingOptions.None, so the result matches the command overloads.
                    // Customers, Leads and Suppliers narrow the same OCRD query by CardType C, L
                    // and S.
                    return GenerateValidValues("SELECT CardCode AS Code, CardName AS Name FROM OCRD");
                }
            }

            /// <summary>
            /// Gets the customers.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Customers
            {
                get
                {
                    var command = new DataLayerCommand("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='C'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the dunning terms.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> DunningTerms
            {
                get
                {
                    var command = new DataLayerCommand(@"SELECT TermCode AS Code, TermName AS Name FROM ODUT");
                    return GenerateValidValues(command);
                }
            }

            #endregion

            #region Chart of Accounts

            /// <summary>
            /// Gets the G l accounts.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GlAccounts
            {
                get
                {
                    // Every OACT row is returned with no filter, keyed by AcctCode.
                    DataLayerCommand command = new DataLayerCommand("SELECT AcctCode AS Code, AcctName AS Name FROM OACT");
                    return GenerateValidValues(command);
                }
            }

            #endregion

            /// <summary>
            /// Gets the inventory cycles.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> InventoryCycles
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT Code, Name FROM OCYC");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the item properties.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ItemProperties
            {
                get
                {
                    // Unlike ItemGroups, which reads OITB, this reads OITG: ItmsTypCod is the code
                    // and ItmsGrpNam the description.
                    var command = new DataLayerCommand("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM OITG ORDER BY ItmsTypCod");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the items.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Items
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT ItemCode AS Code, ItemName AS Name FROM OITM");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the languages.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Languages
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT Code, Name FROM OLNG");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the leads.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Leads
            {
                get
                {
                    var command = new DataLayerCommand("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='L'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the length and width u o M.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> LengthAndWidthUoM
            {
                get
                {
                    var command = new DataLayerCommand("SELECT UnitCode AS Code, UnitName AS Name FROM OLGT ORDER BY UnitCode");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the payment methods.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> PaymentMethods
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand("SELECT PayMethCod, Descript FROM OPYM");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the payment methods in.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> PaymentMethodsIn
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the payment methods out.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> PaymentMethodsOut
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the suppliers.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Suppliers
            {
                get
                {
                    var command = new DataLayerCommand("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='S'");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the freight.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Freight
            {
                get
                {
                    DataLayerCommand command = new DataLayerCommand(@"SELECT ExpnsCode AS Code, ExpnsName AS Name FROM OEXD");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the tax groups eu.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> TaxGroupsEu
            {
                get
                {
                    // This reads every OVTG row; the sales and purchase variants above restrict it
                    // by Category.
                    var command = new DataLayerCommand("SELECT Code, Name FROM OVTG");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the territories.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Territories
            {
                get
                {
                    // Sorted by territryID, with descript as the description.
                    var command = new DataLayerCommand("SELECT territryID AS Code, descript AS Name FROM OTER ORDER BY territryID");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the user query groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> UserQueryGroups
            {
                get
                {
                    var command = new DataLayerCommand("SELECT CategoryId AS Code, CatName AS Name FROM OQCN");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the weight u o M.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> WeightUoM
            {
                get
                {
                    var command = new DataLayerCommand("SELECT UnitCode AS Code, UnitName AS Name FROM OWGT ORDER BY UnitCode");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the budget distribution methods.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> BudgetDistributionMethods
            {
                get
                {
                    var command = new DataLayerCommand("SELECT BgdCode AS Code, BgdName AS Name FROM OBGD Order BY BgdCode ");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the users.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Users
            {
                get
                {
                    // Unlike most lists here, this one is sorted by the description column U_NAME,
                    // not by the code.
                    var command = new DataLayerCommand("SELECT USER_CODE AS Code, U_NAME AS Name FROM OUSR Order BY U_NAME");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the employees.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Employees
            {
                get
                {
                    // Name is firstName and lastName joined by one space in SQL; for example,
                    // "First" and "Last" give "First Last". Every OHEM row is returned.
                    // GetEmployees offers name order, active and user filters instead.
                    var command = new DataLayerCommand("SELECT empID AS Code, (firstName + ' '+ lastName) AS Name FROM OHEM");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the warehouses.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Warehouses
            {
                get
                {
                    var command = new DataLayerCommand("SELECT WhsCode AS Code, WhsName AS Name FROM OWHS");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the user queries.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> UserQueries
            {
                get
                {
                    // The inner join keeps only queries whose QCategory matches an OQCN category.
                    // Rows with QCategory -2 are excluded, and the result is sorted by query name.
                    var command = new DataLayerCommand("SELECT T0.IntrnalKey AS Code, T0.QName AS Name FROM OUQR T0 JOIN OQCN T1 ON T0.QCategory = T1.CategoryId WHERE T0.QCategory <> -2 ORDER BY T0.QName");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the user tables without udo tables.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> UserTablesWithoutUdoTables
            {
                get
                {
                    // Only OUTB rows with ObjectType 0 are kept. The next property also accepts
                    // ObjectType 5, and both sort by table name.
                    var command = new DataLayerCommand("SELECT T0.TableName AS Code, T0.Descr AS Name FROM OUTB T0  WHERE T0.ObjectType = 0 ORDER BY T0.TableName");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the user tables without udo tables.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> UserTablesWithAutoTablesWithoutUdoTables
            {
                get
                {
                    var command = new DataLayerCommand("SELECT T0.TableName AS Code, T0.Descr AS Name FROM OUTB T0  WHERE T0.ObjectType IN (0,5) ORDER BY T0.TableName");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the production order status.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ProductionOrderStatus
            {
                get
                {
                    // P, R, L and C are fixed letter codes with translated status names. Closed
                    // uses L, so C can stand for Canceled.
                    return new Dictionary<string, string>()
                               {
                                   { "P", SboTranslation.Planned },
                                   { "R", SboTranslation.Released },
                                   { "L", SboTranslation.Closed },
                                   { "C", SboTranslation.Canceled }
                               };
                }
            }

            /// <summary>
            /// Gets the resource type.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ResourceType
            {
                get
                {
                    // The codes are the integer values of the SAPbobsCOM ResourceTypeEnum members,
                    // converted with ToString(). They match the DI API enum rather than any letter
                    // code stored in the database.
                    return new Dictionary<string, string>()
                               {
                                   { ((int)ResourceTypeEnum.rtMachine).ToString(), SboTranslation.Machine },
                                   { ((int)ResourceTypeEnum.rtLabor).ToString(), SboTranslation.Labor },
                                   { ((int)ResourceTypeEnum.rtOther).ToString(), SboTranslation.Other }
                               };
                }
            }

            /// <summary>
            /// Gets the resource issue method.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ResourceIssueMethod
            {
                get
                {
                    // Keyed the same way, by the integer values of ResourceIssueMethodEnum
                    // members.
                    return new Dictionary<string, string>()
                               {
                                   { ((int)ResourceIssueMethodEnum.rimBackflush).ToString(), SboTranslation.Backflush },
                                   { ((int)ResourceIssueMethodEnum.rimManually).ToString(), SboTranslation.Manual }
                               };
                }
            }

            /// <summary>
            /// Gets the resource allocation.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ResourceAllocation
            {
                get
                {
                    // These descriptions are string literals, so they come out the same whatever
                    // SboTranslation returns. The keys are ResourceAllocationEnum integer values.
                    return new Dictionary<string, string>()
                               {
                                   { ((int)ResourceAllocationEnum.raOnStartDate).ToString(), "On start date" },
                                   { ((int)ResourceAllocationEnum.raOnEndDate).ToString(), "On end date" },
                                   { ((int)ResourceAllocationEnum.raStartDateForwards).ToString(), "Start Date Forwards" },
                                   { ((int)ResourceAllocationEnum.raEndDateBackwards).ToString(), "End Date Backwards" }
                               };
                }
            }

            /// <summary>
            /// Gets the resource groups.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ResourceGroups
            {
                get
                {
                    var command = new DataLayerCommand("SELECT ResGrpCod AS Code, ResGrpNam AS Name FROM ORSB");
                    // ResGrpCod is the code and ResGrpNam the description, read by position.
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the activity meeting location.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ActivityMeetingLocation
            {
                get
                {
                    var command = new DataLayerCommand("SELECT Code, Name FROM OCLO");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the activity priority.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ActivityPriority
            {
                get
                {
                    // The keys are BoMsgPriorities integer values; BoSvcCallPriorities does the
                    // same job for ServiceCallPriority below.
                    return new Dictionary<string, string>()
                               {
                                   { ((int)BoMsgPriorities.pr_Low).ToString(), SboTranslation.Low },
                                   { ((int)BoMsgPriorities.pr_Normal).ToString(), SboTranslation.Normal },
                                   { ((int)BoMsgPriorities.pr_High).ToString(), SboTranslation.High }
                               };
                }
            }

            /// <summary>
            /// Gets the activity reminder value type.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ActivityReminderValueType
            {
                get
                {
                    // The keys are BoDurations integer values for minutes, hours and days, in that
                    // insertion order.
                    return new Dictionary<string, string>()
                               {
                                   { ((int)BoDurations.du_Minuts).ToString(), SboTranslation.Minutes },
                                   { ((int)BoDurations.du_Hours).ToString(), SboTranslation.Hours },
                                   { ((int)BoDurations.du_Days).ToString(), SboTranslation.Days }
                               };
                }
            }

            /// <summary>
            /// Gets the service call priority.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ServiceCallPriority
            {
                get
                {
                    return new Dictionary<string, string>()
                               {
                                   { ((int)BoSvcCallPriorities.scp_Low).ToString(), SboTranslation.Low },
                                   { ((int)BoSvcCallPriorities.scp_Medium).ToString(), SboTranslation.Medium },
                                   { ((int)BoSvcCallPriorities.scp_High).ToString(), SboTranslation.High }
                               };
                }
            }

            /// <summary>
            /// Gets the service call status.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ServiceCallStatus
            {
                get
                {
                    // statusID is aliased as Code, while Name is taken as is.
                    var command = new DataLayerCommand("SELECT statusID AS Code, Name FROM OSCS");
                    return GenerateValidValues(command);
                }
            }


            /// <summary>
            /// Gets the service call origin.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ServiceCallOrigin
            {
                get
                {
                    // originID carries no alias. The positional read makes it the code, as with
                    // callTypeID, prblmTypID and queueID in the next three lists.
                    var command = new DataLayerCommand("SELECT originID, Name FROM OSCO");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the service call call type.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ServiceCallCallType
            {
                get
                {
                    var command = new DataLayerCommand("SELECT callTypeID, Name FROM OSCT");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the service call problem type.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ServiceCallProblemType
            {
                get
                {
                    var command = new DataLayerCommand("SELECT prblmTypID, Name FROM OSCP");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the service call queue.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> ServiceCallQueue
            {
                get
                {
                    var command = new DataLayerCommand("SELECT queueID, descript FROM OQUE");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the technician.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> Technician
            {
                get
                {
                    // Returns the employees listed in HEM6 with roleID -2. empID is the code, and
                    // first and last name joined by a space form the description.
                    var command = new DataLayerCommand(@"SELECT T0.empID, T0.firstName + ' ' + T0.lastName AS Name FROM OHEM T0 WHERE T0.empID IN (SELECT TS0.empID FROM HEM6 TS0 WHERE TS0.roleID = -2)");
                    return GenerateValidValues(command);
                }
            }


            /// <summary>
            /// Gets the planning method
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetPlanningMethod(PlanningMethodKeyOption keyOption)
            {
                // DatabaseValue keys are the letters stored in the database. DiApiValue keys are
                // the SAPbobsCOM BoPlanningSystem values as integer strings. Both use the same
                // descriptions, so a form shows the same choices against either representation.
                switch (keyOption)
                {
                    case PlanningMethodKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                                   {
                                       {  "M", SboTranslation.Mrp },
                                       { "N", SboTranslation.None }
                                   };
                    case PlanningMethodKeyOption.DiApiValue:
                        return new Dictionary<string, string>
                                   {
                                       {  ((int)BoPlanningSystem.bop_MRP).ToString(), SboTranslation.Mrp },
                                       { ((int)BoPlanningSystem.bop_None).ToString(), SboTranslation.None }
                                   };
                    default:
                        // Any other enum value, such as one cast from an undefined integer, throws
                        // ArgumentOutOfRangeException, which carries the offending value.
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Gets the procurement method.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetProcurementMethod(ProcurementMethodKeyOption keyOption)
            {
                switch (keyOption)
                {
                    // This follows the same two-representation pattern: letters B and M, or
                    // BoProcurementMethod integer values.
                    case ProcurementMethodKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                               {
                                   {  "B", SboTranslation.Buy },
                                   { "M", SboTranslation.Make }
                               };
                    case ProcurementMethodKeyOption.DiApiValue:
                        return new Dictionary<string, string>
                               {
                                   {  ((int)BoProcurementMethod.bom_Buy).ToString(), SboTranslation.Buy },
                                   { ((int)BoProcurementMethod.bom_Make).ToString(), SboTranslation.Make }
                               };
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Gets the order interval.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> OrderInterval
            {
                get
                {
                    // This is the same query as InventoryCycles, on OCYC, so both return identical
                    // dictionaries.
                    var command = new DataLayerCommand("SELECT Code, Name FROM OCYC");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the default unit of measure group.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> DefaultUomGroup
            {
                get
                {
                    // UgpEntry is the code and UgpCode the description, read by position. A form
                    // using this list stores the entry number, not the group code.
                    var command = new DataLayerCommand("SELECT UgpEntry, UgpCode FROM OUGP");
                    return GenerateValidValues(command);
                }
            }

            /// <summary>
            /// Gets the valuation method.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetValuationMethod(ValuationMethodKeyOption keyOption)
            {
                switch (keyOption)
                {
                    // The letters A, S and F pair with the BoInventorySystem values in the
                    // DiApiValue branch, and the descriptions are the same in both branches.
                    case ValuationMethodKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                              {
                              {  "A", SboTranslation.MovingAverage },
                              { "S", SboTranslation.Standard},
                              { "F", SboTranslation.Fifo }
                          };
                    case ValuationMethodKeyOption.DiApiValue:
                        return new Dictionary<string, string>
                              {
                              {  ((int)BoInventorySystem.bis_MovingAverage).ToString(), SboTranslation.MovingAverage  },
                              { ((int)BoInventorySystem.bis_Standard).ToString(), SboTranslation.Standard},
                              { ((int)BoInventorySystem.bis_FIFO).ToString(), SboTranslation.Fifo }
                          };
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Gets the vat status.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetVatStatus(BpVatStatusKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case BpVatStatusKeyOption.DiApiIntegerValue:
                        var valueDictionary = new Dictionary<string, string>
                                                  {
                                                      { ((int)BoVatStatus.vLiable).ToString(), SboTranslation.Liable },
                                                      { ((int)BoVatStatus.vExempted).ToString(), SboTranslation.Exempt }
                                                  };


                        // Us and Ca localizations get only the liable and exempt entries; every
                        // other localization also gets the vEC entry. Example: when
                        // CurrentDatabaseLocalization equals Constants.LocalizationIds.Us the
                        // result has two entries, and for any other localization it has three.
                        if (Addon.CurrentDatabaseLocalization != Constants.LocalizationIds.Us && Addon.CurrentDatabaseLocalization != Constants.LocalizationIds.Ca)
                        {
                            valueDictionary.Add(((int)BoVatStatus.vEC).ToString(), SboTranslation.Eu);
                        }

                        return valueDictionary;
                    case BpVatStatusKeyOption.DatabaseValue:
                        var databaseValueDictionary = new Dictionary<string, string>
                              {
                                  { "Y", SboTranslation.Liable },
                                  { "N", SboTranslation.Exempt }
                              };

                        // The database-value branch applies the same localization rule and adds
                        // the letter E as the third code.
                        if (Addon.CurrentDatabaseLocalization != Constants.LocalizationIds.Us && Addon.CurrentDatabaseLocalization != Constants.LocalizationIds.Ca)
                        {
                            databaseValueDictionary.Add("E", SboTranslation.Eu);
                        }

                        return databaseValueDictionary;

                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Gets the vat types.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetVatTypes(ItemVatTypeKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case ItemVatTypeKeyOption.DiApiIntegerValue:
                        // These are three BoTaxTypes values in the order regular, use, no tax; the
                        // DatabaseValue branch below maps the letters Y, U and N to the same
                        // descriptions.
                        return new Dictionary<string, string>
                              {
                                  { ((int)BoTaxTypes.tt_Yes).ToString(), SboTranslation.RegularTax },
                                  { ((int)BoTaxTypes.tt_UseTax).ToString(), SboTranslation.UseTax },
                                  { ((int)BoTaxTypes.tt_No).ToString(), SboTranslation.NoTax }
                              };
                    case ItemVatTypeKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                              {
                                  { "Y", SboTranslation.RegularTax },
                                  { "U", SboTranslation.UseTax },
                                  { "N", SboTranslation.NoTax }
                              };

                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Gets the bp types.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetBpTypes(BpTypeValidValueKeyOption key)
            {
                switch (key)
                {
                    case BpTypeValidValueKeyOption.DiApiIntegerValue:
                        return new Dictionary<string, string>
                                   {
                                       { ((int)BoCardTypes.cCustomer).ToString(CultureInfo.InvariantCulture), SboTranslation.Customer },
                                       { ((int)BoCardTypes.cSupplier).ToString(CultureInfo.InvariantCulture), SboTranslation.Supplier },
                                       { ((int)BoCardTypes.cLid).ToString(CultureInfo.InvariantCulture), SboTranslation.Lead }
                                   };
                    case BpTypeValidValueKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                                   {
                                       { "C", SboTranslation.Customer },
                                       { "S", SboTranslation.Supplier },
                                       { "L", SboTranslation.Lead }
                                   };

                    default:
                        // This throw passes only the parameter name, unlike the keyOption switches
                        // above, which also pass the value.
                        throw new ArgumentOutOfRangeException("key");
                }
            }

            /// <summary>
            /// Gets the customer and vendor option for bp types.
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GetBpCustomerAndVendor(BpTypeValidValueKeyOption key)
            {
                // This is the same as GetBpTypes without the lead entry, in both representations.
                switch (key)
                {
                    case BpTypeValidValueKeyOption.DiApiIntegerValue:
                        return new Dictionary<string, string>
                                   {
                                       { ((int)BoCardTypes.cCustomer).ToString(CultureInfo.InvariantCulture), SboTranslation.Customer },
                                       { ((int)BoCardTypes.cSupplier).ToString(CultureInfo.InvariantCulture), SboTranslation.Supplier }
                                   };
                    case BpTypeValidValueKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                                   {
                                       { "C", SboTranslation.Customer },
                                       { "S", SboTranslation.Supplier }
                                   };

                    default:
                        throw new ArgumentOutOfRangeException("key");
                }
            }

            /// <summary>
            /// Generate the valid values.
            /// </summary>
            /// <param name="rs"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GenerateValidValues(B1Recordset rs)
            {
                // Reading starts at the recordset's current position and runs until EoF. A
                // recordset that has already been advanced contributes only its remaining rows,
                // and an empty one gives an empty dictionary.
                Dictionary<string, string> validValues = new Dictionary<string, string>();

                while (!rs.EoF)
                {
                    // Column 0 is cast to IField and its Value converted with ToString() to form
                    // the code.
                    string code = ((IField)rs[0]).Value.ToString();
                    // A repeated code keeps the first description and later rows with it are
                    // skipped. The description column is read only for codes not seen before.
                    if (!validValues.ContainsKey(code))
                    {
                        string description = ((IField)rs[1]).Value.ToString();

                        validValues.Add(code, description);
                    }

                    // MoveNext runs on every pass, including skipped duplicate rows; without it
                    // the loop would never reach EoF.
                    rs.MoveNext();
                }

                // A full garbage collection runs on every call before the dictionary is returned.
                System.GC.Collect();

                return validValues;
            }

            public static Dictionary<string, string> GenerateValidValues(string commandText)
            {
                // Shorthand for the string-and-options overload with QueryParsingOptions.None,
                // which wraps the text in a DataLayerCommand.
                return GenerateValidValues(commandText, QueryParsingOptions.None);
            }

            /// <summary>
            /// Generates the valid values.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GenerateValidValues(DataLayerCommand command)
            {
                // Every property-backed list in Common reaches the data layer through this
                // overload with QueryParsingOptions.None.
                return GenerateValidValues(command, QueryParsingOptions.None);
            }

            /// <summary>
            /// Generates the valid values.
            /// </summary>
            /// <param name="command"></param>
            /// <param name="options"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GenerateValidValues(DataLayerCommand command, QueryParsingOptions options)
            {
                var validValues = new Dictionary<string, string>();
                // GetBestPossibleDataLayerInstance supplies the data layer that runs the command.
                // The using block disposes the reader once all rows are copied, so the returned
                // dictionary no longer depends on it.
                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command, options))
                {
                    // We will always find the data in the first column of every row
                    const int codeColumn = 0;

                    // We will find the description in the second column if available.
                    int descriptionColumn = 1;

                    // ... However, if the result does not contain a second column
                    // then we will merge the description in the first column.
                    if (reader.ColumnCount == 1)
                    {
                        // Example: a query selecting only Code that returns rows A and B gives
                        // {A:A, B:B}.
                        descriptionColumn = 0;
                    }

                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        string code = row.GetValueAsString(codeColumn);
                        // Duplicate codes keep the first row's description, so the query's ORDER
                        // BY decides which description survives. GetValueAsString is used for both
                        // columns, so numeric codes and descriptions come out as text.
                        if (!validValues.ContainsKey(code))
                        {
                            string description = row.GetValueAsString(descriptionColumn);
                            validValues.Add(code, description);
                        }
                    }
                }

                return validValues;
            }



            /// <summary>
            /// The text is wrapped unchanged in a DataLayerCommand without parameters, and the
            /// options are passed through.
            /// </summary>
            public static Dictionary<string, string> GenerateValidValues(string commandText, QueryParsingOptions options)
            {
                return GenerateValidValues(new DataLayerCommand(commandText), options);
            }

            public static Dictionary<string, string> GetStatesAsValidValues(string countryCode)
            {
                // countryCode is bound as @country. A code with no matching OCST rows gives an
                // empty dictionary.
                var command = new DataLayerCommand("SELECT Code, Name FROM OCST WHERE Country = @country");
                command.AddParameter("@country", countryCode);
                return GenerateValidValues(command);
            }

            public static Dictionary<string, string> GetContactPersonsAsValidValues(string cardCode)
            {
                // Uses a DI B1BOB recordset instead of the data layer. The recordset overload then
                // takes the first two columns of whatever GetContactEmployees returns as code and
                // description.
                DI.B1BOB bob = new DI.B1BOB();
                B1Recordset rs = bob.GetContactEmployees(cardCode);
                return GenerateValidValues(rs);
            }

            public static Dictionary<string, string> GetContactPersonsAsValidValues(string cardCode, bool includeInactive)
            {
                // CntctCode is the code and Name the description. The card code is bound as a
                // parameter, and only the fixed Active clause is appended as text.
                string cmd = @"SELECT CntctCode, Name FROM OCPR WHERE CardCode = @CardCode";

                if (!includeInactive)
                {
                    // Example: includeInactive false gives "SELECT CntctCode, Name FROM OCPR WHERE
                    // CardCode = @CardCode AND Active = 'Y'"; with true, every contact of the card
                    // is returned.
                    cmd += " AND Active = 'Y'";
                }

                var command = new DataLayerCommand(cmd);
                command.AddParameter("@CardCode", cardCode);

                return GenerateValidValues(command);
            }

            public static Dictionary<string, string> GetActivitySubjectLinkedToTypeAsValidValues(string selectedType)
            {
                DataLayerCommand command =
                    new DataLayerCommand("SELECT Code, Name FROM OCLS WHERE Type = @Type");
                // A null selectedType is sent as an empty string rather than as a null parameter
                // value.
                command.AddParameter("@Type", selectedType ?? string.Empty);
                return GenerateValidValues(command);
            }

            /// <summary>
            /// Gets the users.
            /// </summary>
            /// <param name="keyOption">The key option.</param>
            /// <param name="valueOption">The value option.</param>
            /// <returns></returns>
            public static Dictionary<string, string> GetUsers(UserValidValueKeyOption keyOption, UserValidValueValueOption valueOption)
            {
                // Passes includeDeleted as true, so unlike GetUsersEx with its default, rows whose
                // GROUPS is 99 are kept.
                return GetUsersEx(keyOption, valueOption, true);
            }

            /// <summary>
            /// Gets the employees.
            /// </summary>
            /// <param name="valueOption">The value option.</param>
            /// <returns></returns>
            public static Dictionary<string, string> GetEmployees(EmployeeValidValueOption valueOption, bool includeInactive = false,
                                                                  AdvancedEmployeeFilterOptions advancedEmployeeFilterOptions = AdvancedEmployeeFilterOptions.None)
            {
                string valueOptionString;
                // valueOption only selects the SQL expression for the description, and empID is
                // always the code. Unknown values throw before any SQL is built.
                switch (valueOption)
                {
                    case EmployeeValidValueOption.LastAndFirstName:
                        // Example: lastName "Last" and firstName "First" give the description
                        // "Last, First".
                        valueOptionString = "(lastName + ', ' + firstName)";
                        break;
                    case EmployeeValidValueOption.FirstAndLastName:
                        valueOptionString = "(firstName + ', ' + lastName)";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("valueOption");
                }

                string filterOptionString;

                switch (advancedEmployeeFilterOptions)
                {
                    case AdvancedEmployeeFilterOptions.None:
                        filterOptionString = string.Empty;
                        break;
                    case AdvancedEmployeeFilterOptions.EmployeesWithoutUserId:
                        // ISNULL turns a null userId into 0, so employees with a null userId and
                        // with 0 both pass this filter.
                        filterOptionString = "AND ISNULL(userId,0) = 0";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("advancedEmployeeFilterOptions");
                }

                string activeOptions = string.Empty;

                if (!includeInactive)
                {
                    // Without includeInactive, only rows with Active = 'Y' are returned.
                    activeOptions = "AND Active = 'Y'";
                }

                // WHERE 1=1 lets both optional fragments start with AND. Example with the defaults
                // and LastAndFirstName: "SELECT empID AS Code, (lastName + ', ' + firstName) AS
                // Name FROM OHEM WHERE 1=1  AND Active = 'Y' ORDER BY Name". The result is sorted
                // by the built display text, not by empID.
                return GenerateValidValues(new DataLayerCommand(string.Format("SELECT empID AS Code, {0} AS Name FROM OHEM WHERE 1=1 {1} {2} ORDER BY Name", valueOptionString, filterOptionString, activeOptions)));
            }

            /// <summary>
            /// Gets the users.
            /// </summary>
            /// <param name="keyOption">The key option.</param>
            /// <param name="valueOption">The value option.</param>
            /// <param name="includeDeleted">Include deleted option.</param>
            /// <returns></returns>
            public static Dictionary<string, string> GetUsersEx(UserValidValueKeyOption keyOption, UserValidValueValueOption valueOption, bool includeDeleted = false)
            {
                string keyOptionString;
                // keyOption picks the column used as the code. Only INTERNAL_K and USER_CODE are
                // offered, and anything else throws ArgumentOutOfRangeException.
                switch (keyOption)
                {
                    case UserValidValueKeyOption.InternalKey:
                        keyOptionString = "INTERNAL_K";
                        break;
                    case UserValidValueKeyOption.Username:
                        keyOptionString = "USER_CODE";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("keyOption");
                }
                string valueOptionString;
                // valueOption picks the description expression, which can be a single column or a
                // concatenation built in SQL.
                switch (valueOption)
                {
                    case UserValidValueValueOption.InternalKey:
                        valueOptionString = "INTERNAL_K";
                        break;
                    case UserValidValueValueOption.Username:
                        valueOptionString = "USER_CODE";
                        break;
                    case UserValidValueValueOption.Name:
                        valueOptionString = "U_NAME";
                        break;
                    case UserValidValueValueOption.Email:
                        valueOptionString = "E_Mail";
                        break;
                    case UserValidValueValueOption.UserNameAndName:
                        // Example: USER_CODE "u1" and U_NAME "Name1" give "u1 (Name1)", and
                        // NameAndUserName below gives "Name1 (u1)".
                        valueOptionString = "USER_CODE + ' (' + U_NAME + ')'";
                        break;
                    case UserValidValueValueOption.NameAndUserName:
                        valueOptionString = "U_NAME + ' (' + USER_CODE + ')'";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("valueOption");
                }

                string deletedOptions = "";
                if (!includeDeleted)
                {
                    // The spaces around the clause keep it apart from the table name and the ORDER
                    // BY when formatted into the query.
                    deletedOptions = " WHERE GROUPS <> 99 ";
                }

                // {1} appears twice, so rows are sorted by the same expression shown as the
                // description. Example: Username key, Name value and includeDeleted false give
                // "SELECT USER_CODE AS CODE, U_NAME AS NAME FROM OUSR  WHERE GROUPS <> 99  ORDER
                // BY U_NAME".
                return GenerateValidValues(new DataLayerCommand(string.Format("SELECT {0} AS CODE, {1} AS NAME FROM OUSR {2} ORDER BY {1}", keyOptionString, valueOptionString, deletedOptions)));
            }

            /// <summary>
            /// This list is built without a query. includeEmpty puts an empty code with an empty
            /// description first, then B, P and O follow with translated names.
            /// </summary>
            public static Dictionary<string, string> GetGlAccountCategorySourceAsValidValues(bool includeEmpty)
            {
                Dictionary<string, string> validValues = new Dictionary<string, string>();
                if (includeEmpty)
                {
                    validValues.Add(string.Empty, string.Empty);
                }
                validValues.Add("B", SboTranslation.BalanceSheet);
                validValues.Add("P", SboTranslation.ProfitAndLoss);
                validValues.Add("O", SboTranslation.Other);
                return validValues;
            }

            public static Dictionary<string, string> GetGlAccountCategoryAsValidValues(string source)
            {
                StringBuilder sb = new StringBuilder();
                // AppendFormat with no arguments appends each piece literally, because none
                // contains braces. The pieces join to " SELECT AbsId, Name FROM OACG WHERE Source
                // = @Source".
                sb.AppendFormat(" SELECT", Array.Empty<object>());
                sb.AppendFormat(" AbsId,", Array.Empty<object>());
                sb.AppendFormat(" Name", Array.Empty<object>());
                sb.AppendFormat(" FROM", Array.Empty<object>());
                sb.AppendFormat(" OACG", Array.Empty<object>());
                sb.AppendFormat(" WHERE", Array.Empty<object>());
                sb.AppendFormat(" Source = @Source", Array.Empty<object>());
                DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
                // source is bound as @Source. A value matching no OACG row gives an empty
                // dictionary.
                cmd.AddParameter("@Source", source);
                Dictionary<string, string> validValues = new Dictionary<string, string>();
                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        // Columns are read by name, so the SELECT list must keep AbsId and Name.
                        // Add runs without a ContainsKey check, so a repeated AbsId throws
                        // ArgumentException instead of being skipped as in GenerateValidValues.
                        validValues.Add(row.GetValueAsString("AbsId"), row.GetValueAsString("Name"));
                    }
                }
                return validValues;
            }

            /// <summary>
            /// Gets the nature of transactions.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatNatureOfTransactionsAsValidValues()
            {
                // Each Intrastat getter differs only in the single-letter ConfType it passes to
                // the shared private query below.
                return GetIntrastatConfigurationAsValidValues("N");
            }

            /// <summary>
            /// Gets the statistical procedure.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatStatisticalProcedureAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("S");
            }

            /// <summary>
            /// Gets the incoterms.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatIncotermsAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("I");
            }

            /// <summary>
            /// Gets the transport mode.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatTransportModeAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("T");
            }

            /// <summary>
            /// Gets the port of entry / port of exit.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatPortOfEntryOrExitAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("E");
            }

            /// <summary>
            /// Gets the Customs Procedures
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatCustomsProcedureAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("P");
            }

            /// <summary>
            /// Gets the commodity codes.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatCommodityCodeAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("C");
            }

            /// <summary>
            /// Gets the supplementary unit.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatSupplementaryUnitAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("M");
            }

            /// <summary>
            /// Gets the region/state.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetIntrastatRegionStateAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("G");
            }

            /// <summary>
            /// Gets the intrastat configuration as valid values.
            /// </summary>
            /// <param name="confType"></param>
            /// <returns></returns>
            private static Dictionary<string, string> GetIntrastatConfigurationAsValidValues(string confType)
            {
                StringBuilder sb = new StringBuilder();
                // The key is AbsEntry. The description joins Code and Descr in SQL; for example,
                // Code "10" and Descr "Sale" give "10 - Sale".
                sb.AppendFormat(" SELECT AbsEntry, Code + ' - ' + Descr AS Description", Array.Empty<object>());
                sb.AppendFormat(" FROM", Array.Empty<object>());
                sb.AppendFormat(" ODCI", Array.Empty<object>());
                sb.AppendFormat(" WHERE", Array.Empty<object>());
                sb.AppendFormat(" ConfType = @ConfType", Array.Empty<object>());

                DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
                // confType is bound as a parameter, so each caller's letter selects one
                // configuration type from ODCI.
                cmd.AddParameter("@ConfType", confType);

                Dictionary<string, string> validValues = new Dictionary<string, string>();
                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        // Read by column name, with Add and no duplicate check: a repeated
                        // AbsEntry throws ArgumentException.
                        validValues.Add(row.GetValueAsString("AbsEntry"), row.GetValueAsString("Description"));
                    }
                }
                return validValues;
            }

            /// <summary>
            /// Gets the eu countries.
            /// </summary>
            /// <returns></returns>
            public static Dictionary<string, string> GetEuCountries()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(" SELECT Code, Name", Array.Empty<object>());
                sb.AppendFormat(" FROM", Array.Empty<object>());
                sb.AppendFormat(" OCRY", Array.Empty<object>());
                // Only OCRY rows with IsEC = 'Y' are read. The Code and Name columns are read by
                // name, and a repeated Code throws ArgumentException.
                sb.AppendFormat(" WHERE IsEC = 'Y'", Array.Empty<object>());
                DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
                Dictionary<string, string> validValues = new Dictionary<string, string>();
                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        validValues.Add(row.GetValueAsString("Code"), row.GetValueAsString("Name"));
                    }
                }
                return validValues;
            }

            /// <summary>
            /// Gets the region state by country code as valid values.
            /// </summary>
            /// <param name="code"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GetRegionStateByCountryCodeAsValidValues(string code)
            {
                StringBuilder sb = new StringBuilder();
                // Reads ODCI like the Intrastat lookups but filters on TextVal rather than
                // ConfType. AbsEntry is the code and Descr alone is the description.
                sb.AppendFormat(" SELECT AbsEntry AS Code, Descr AS Name", Array.Empty<object>());
                sb.AppendFormat(" FROM ODCI", Array.Empty<object>());
                sb.AppendFormat(" WHERE TextVal = @Code", Array.Empty<object>());
                DataLayerCommand cmd = new DataLayerCommand(sb.ToString());
                // code is bound as @Code. A value with no matching TextVal gives an empty
                // dictionary.
                cmd.AddParameter("@Code", code);
                Dictionary<string, string> validValues = new Dictionary<string, string>();
                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        validValues.Add(row.GetValueAsString("Code"), row.GetValueAsString("Name"));
                    }
                }
                return validValues;
            }


            public static Dictionary<string, string> GetValidValuesFromUdf(string table, string udf, QueryParsingOptions options = QueryParsingOptions.None)
            {
                StringBuilder validValuesCommand = new StringBuilder();
                // The pieces join to "SELECT T1.FldValue, T1.Descr FROM CUFD T0 JOIN UFD1 T1 ON
                // T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID WHERE T0.AliasID = @UdfUid
                // AND T0.TableID = @Table ", pairing each stored field value with its description.
                validValuesCommand.AppendFormat("SELECT ", Array.Empty<object>());
                validValuesCommand.AppendFormat("T1.FldValue, ", Array.Empty<object>());
                validValuesCommand.AppendFormat("T1.Descr ", Array.Empty<object>());
                validValuesCommand.AppendFormat("FROM CUFD T0 ", Array.Empty<object>());
                validValuesCommand.AppendFormat("JOIN UFD1 T1 ON T0.TableID = T1.TableID ", Array.Empty<object>());
                validValuesCommand.AppendFormat("AND T0.FieldID = T1.FieldID ", Array.Empty<object>());
                validValuesCommand.AppendFormat("WHERE ", Array.Empty<object>());
                validValuesCommand.AppendFormat("T0.AliasID = @UdfUid ", Array.Empty<object>());
                validValuesCommand.AppendFormat("AND T0.TableID = @Table ", Array.Empty<object>());

                // When udf starts with Constants.Prefix.UserDefinedField, that prefix is removed
                // before matching AliasID; otherwise the name is used unchanged. A null udf throws
                // NullReferenceException at StartsWith.
                string trimmedUdfName = udf.StartsWith(Constants.Prefix.UserDefinedField) ? udf.Substring(Constants.Prefix.UserDefinedField.Length) : udf;
                var query = new DataLayerCommand(validValuesCommand.ToString());
                query.AddParameter("@UdfUid", trimmedUdfName);
                // Unlike most members, this passes the caller's options through to
                // GenerateValidValues instead of QueryParsingOptions.None. Rows then follow the
                // positional rule: FldValue is the code, Descr the description, and the first row
                // wins for a repeated value.
                query.AddParameter("@Table", table); return GenerateValidValues(query, options);
            }

            /// <summary>
            /// Get List of Recipients from ORCI table
            /// </summary>        
            /// <param name="activeOnly">Returns only active recipients</param>
            /// <returns>List of recipients</returns>
            public static Dictionary<string, string> GetRecipientList(bool activeOnly = true, bool nonMultipleOnly = true)
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.AppendFormat("SELECT ", Array.Empty<object>());
                sbQuery.AppendFormat("Code, ", Array.Empty<object>());
                sbQuery.AppendFormat("Name ", Array.Empty<object>());
                sbQuery.AppendFormat("FROM ", Array.Empty<object>());
                sbQuery.AppendFormat("ORCI ", Array.Empty<object>());
                // WHERE 1=1 lets each optional condition be appended with AND in any combination.
                // With both flags false, every ORCI row is returned.
                sbQuery.AppendFormat("WHERE 1=1 ", Array.Empty<object>());

                if (activeOnly)
                {
                    // The default activeOnly true keeps only rows with Active = 'Y'.
                    sbQuery.AppendFormat("AND Active = 'Y'", Array.Empty<object>());
                }

                if (nonMultipleOnly)
                {
                    // The default nonMultipleOnly true keeps only rows with IsMultiple = 'N', so
                    // both filters apply unless the caller turns them off.
                    sbQuery.AppendFormat("AND IsMultiple = 'N'", Array.Empty<object>());
                }

                return GenerateValidValues(sbQuery.ToString(), QueryParsingOptions.None);
            }

            #region Sub structures
            /// <summary>
            /// Groups the HR lookups under Common.Employee. Like Common it holds only static
            /// members, and each property runs its query on every access, with code and description
            /// taken by position.
            /// </summary>
            public struct Employee
            {
                /// <summary>
                /// Gets the departments.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> Departments
                {
                    get
                    {
                        DataLayerCommand command = new DataLayerCommand("SELECT Code, Name FROM OUDP");
                        return GenerateValidValues(command);
                    }
                }

                /// <summary>
                /// Gets the termination reason.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> TerminationReason
                {
                    get
                    {
                        DataLayerCommand command = new DataLayerCommand("SELECT reasonID AS Code, name AS Name FROM OHTR");
                        return GenerateValidValues(command);
                    }
                }


                /// <summary>
                /// Gets the employee roles.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> Roles
                {
                    get
                    {
                        // Sorted by role name, not by typeID, so insertion order follows the
                        // names.
                        DataLayerCommand command = new DataLayerCommand("SELECT typeID AS Code, name AS Name FROM OHTY ORDER BY name");
                        return GenerateValidValues(command);
                    }
                }

                /// <summary>
                /// Gets the teams.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> Teams
                {
                    get
                    {
                        // Teams are likewise sorted by name, with teamID as the code.
                        DataLayerCommand command = new DataLayerCommand("SELECT teamID AS Code, name AS Name FROM OHTM ORDER BY name");
                        return GenerateValidValues(command);
                    }
                }

                /// <summary>
                /// Gets the branches.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> Branches
                {
                    get
                    {
                        // This reads OUBR, whereas Common.Branches reads OBPL and drops disabled
                        // rows; the two lists are unrelated despite sharing a name.
                        DataLayerCommand command = new DataLayerCommand("SELECT Code, Name  FROM OUBR");
                        return GenerateValidValues(command);
                    }
                }

                /// <summary>
                /// Gets the position.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> Position
                {
                    get
                    {
                        DataLayerCommand command = new DataLayerCommand("SELECT posID AS Code, name AS Name FROM OHPS");
                        return GenerateValidValues(command);
                    }
                }

                /// <summary>
                /// Gets the status.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> Status
                {
                    get
                    {
                        // statusID is the code and name the description, in the order OHST returns
                        // them.
                        DataLayerCommand command = new DataLayerCommand("SELECT statusID AS Code, name AS Name FROM OHST");
                        return GenerateValidValues(command);
                    }
                }

                /// <summary>
                /// Gets the education type.
                /// </summary>
                /// <returns></returns>
                public static Dictionary<string, string> EducationType
                {
                    get
                    {
                        // edType is the code and name the description; no ORDER BY is given.
                        DataLayerCommand command = new DataLayerCommand("SELECT edType AS Code, name AS Name FROM OHED");
                        return GenerateValidValues(command);
                    }
                }
            }

            #endregion
        }
    }
}
