/*
 * Checks that values on business objects exist in the company database: card codes, item codes,
 * and values of any field described by a linked table and field. Each check loads the allowed
 * values once with a SELECT through the best available data layer, upper-cases them and keeps them
 * in static lists. It then compares the upper-cased value against the list and appends a
 * BusinessObjectValidationError when the value is missing. Empty values are never checked. The
 * caches live for the whole process and are shared by all callers until RefreshCache clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal static class CommonValidator
    {
        private static List<string> _cachedCardCodes;
        private static List<string> _cachedItemCodes;
        private static CardCodeFilter _cachedCardCodeFilter;
        private static ItemCodeFilter _cachedItemCodeFilter;
        private static Dictionary<string, List<string>> _dynamicValidationCache;

        /// <summary>
        /// The comparison ignores case because both sides are upper-cased, so a value 'c001'
        /// matches a database code 'C001'.
        /// </summary>
        internal static void ValidateCardCodeExist(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, CardCodeFilter cardCodeFilter, ref List<BusinessObjectValidationError> result)
        {
            var valueAsString = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();
            // An empty value produces no error, so an empty card code always passes this check.
            if (string.IsNullOrEmpty(valueAsString)){ return; }
            
            // The list is cached with the filter that loaded it; a call with a different filter
            // reloads it.
            if (_cachedCardCodes == null || _cachedCardCodeFilter != cardCodeFilter)
            {
                // WHERE 1=1 lets each filter append its condition with AND; the None filter adds
                // nothing and loads every card code.
                var sqlQuery = "SELECT CardCode FROM OCRD WHERE 1=1 ";
                switch (cardCodeFilter)
                {
                    case CardCodeFilter.Lead:
                        {
                            sqlQuery += "AND CardType = 'L'";
                            break;
                        }
                    case CardCodeFilter.Customer:
                        {
                            sqlQuery += "AND CardType = 'C'";
                            break;
                        }
                    case CardCodeFilter.Supplier:
                        {
                            sqlQuery += "AND CardType = 'S'";
                            break;
                        }
                    case CardCodeFilter.LeadOrCustomer:
                        {
                            sqlQuery += "AND (CardType = 'L' OR CardType = 'C')";
                            break;
                        }
                    case CardCodeFilter.CustomerOrSupplier:
                        {
                            sqlQuery += "AND (CardType = 'C' OR CardType = 'S')";
                            break;
                        }
                    case CardCodeFilter.LeadOrSupplier:
                        {
                            sqlQuery += "AND (CardType = 'L' OR CardType = 'S')";
                            break;
                        }
                    case CardCodeFilter.None:
                        {
                            break;
                        }
                    default:
                        {
                            // An unknown filter value throws instead of loading an unfiltered
                            // list.
                            throw new ArgumentOutOfRangeException("cardCodeFilter");
                        }
                }
                // The query result is stored together with its filter, so later calls with the
                // same filter skip the database.
                _cachedCardCodes = DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings(sqlQuery).Select(x => x.ToUpperInvariant()).ToList();
                _cachedCardCodeFilter = cardCodeFilter;
            }

            // Contains scans the loaded list from the start for each checked value.
            if (_cachedCardCodes.Contains(valueAsString) == false)
            {
                // The error holds the upper-cased value, not the spelling found on the object.
                result.Add(new BusinessObjectValidationError(ValidationErrorType.CardCodeDoesNotExist,
                    sourceLocationDetails + " - Tested CardCode '" + valueAsString + "' was not found in the database when setting property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "'",
                    null,
                    businessObject,
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName,
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    valueAsString,
                    -1,
                    -1,
                    map.PropertyInfo.Name));
            }

        }

        internal static void ValidateItemCodeExist(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, ItemCodeFilter itemCodeFilter, ref List<BusinessObjectValidationError> result)
        {
            // Same rules as the card code check: ignores case, skips empty values, and the list
            // is reloaded when the filter changes.
            var valueAsString = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();
            if (string.IsNullOrEmpty(valueAsString)) { return; }
            
            if (_cachedItemCodes == null || _cachedItemCodeFilter != itemCodeFilter)
            {
                // Each filter keeps the items whose flag column is 'Y'; None loads every item
                // code.
                var sqlQuery = "SELECT ItemCode FROM OITM WHERE 1=1 ";
                switch (itemCodeFilter)
                {
                    case ItemCodeFilter.Inventory:
                        {
                            sqlQuery += "AND InvntItem='Y'";
                            break;
                        }
                    case ItemCodeFilter.Sales:
                        {
                            sqlQuery += "AND SellItem='Y'";
                            break;
                        }
                    case ItemCodeFilter.Purchase:
                        {
                            sqlQuery += "AND PrchseItem='Y'";
                            break;
                        }
                    case ItemCodeFilter.None:
                        {
                            break;
                        }
                    default:
                        {
                            throw new ArgumentOutOfRangeException("itemCodeFilter");
                        }
                }
                _cachedItemCodes = DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings(sqlQuery).Select(x => x.ToUpperInvariant()).ToList();
                _cachedItemCodeFilter = itemCodeFilter;
            }
            if (_cachedItemCodes.Contains(valueAsString) == false)
            {
                result.Add(new BusinessObjectValidationError(ValidationErrorType.ItemCodeDoesNotExist,
                    sourceLocationDetails + " - Tested ItemCode '" + valueAsString + "' was not found in the database when setting property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "'",
                    null,
                    businessObject,
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName,
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    valueAsString,
                    -1,
                    -1,
                    map.PropertyInfo.Name));
            }
        }

        /// <summary>
        /// Turns the value into a string according to the map's value type, then checks it against
        /// all values of LinkedField in LinkedTable.
        /// </summary>
        internal static void ValidateDynamicData(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, ref List<BusinessObjectValidationError> result)
        {

            string valueAsString;
            switch (map.ValueType)
            {
                // Standard values are upper-cased and skipped when empty.
                case B1ValueType.Standard:
                    var valueAsStringFromMap = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();
                    if (string.IsNullOrEmpty(valueAsStringFromMap)){ return; }
                    valueAsString = valueAsStringFromMap;
                    break;
                // For Int and EnumAssignedViaValue, 0 counts as no value and is not checked; a
                // value of 42 is compared as '42'.
                case B1ValueType.Int:
                case B1ValueType.EnumAssignedViaValue:
                    var valueAsIntFromMap = B1BusinessObjectController.GetValueAsInteger(map, businessObject);
                    if (valueAsIntFromMap == 0){ return; }
                    valueAsString = valueAsIntFromMap.ToString().ToUpperInvariant();
                    break;
                // NullableInt is checked only when it has a value, so here 0 is checked, unlike in
                // the Int case.
                case B1ValueType.NullableInt:
                    var valueAsNullableIntFromMap = B1BusinessObjectController.GetValueAsNullableInteger(map, businessObject);
                    if (valueAsNullableIntFromMap.HasValue == false){ return; }
                    valueAsString = valueAsNullableIntFromMap.Value.ToString().ToUpperInvariant();
                    break;
                // Any other value type passes without a database lookup.
                default:
                    return; // Don't validate !!
            }
            

            var linkedTable = map.B1BusinessObjectPropertyInformation.LinkedTable;
            var linkedField = map.B1BusinessObjectPropertyInformation.LinkedField;
            // Example: LinkedTable 'T' and LinkedField 'F' give the key 'T|F' and the query
            // 'SELECT F FROM T'.
            var cacheKey = linkedTable + "|" + linkedField;
            // The cache key is the table and field names, so each field has its own list.
            if ((_dynamicValidationCache == null) || (_dynamicValidationCache.ContainsKey(cacheKey) == false))
            {
                var sqlQuery = "SELECT " + linkedField + " FROM " + linkedTable;
                // The dictionary is created on first use and again after RefreshCache. Each
                // missing key costs one query, and later checks of the same field read from
                // memory.
                if (_dynamicValidationCache == null)
                {
                    _dynamicValidationCache = new Dictionary<string, List<string>>();
                }
                var queryResult = DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings(sqlQuery);
                _dynamicValidationCache.Add(cacheKey, queryResult.Select(x => x.ToUpperInvariant()).ToList());
            }

            var cache = _dynamicValidationCache[cacheKey];
            if (cache.Contains(valueAsString) == false)
            {
                result.Add(new BusinessObjectValidationError(ValidationErrorType.ValueDoesNotExistInDatabase, 
                    sourceLocationDetails + " - Tested " + map.PropertyInfo.Name +" '" + valueAsString + "' was not found in the database when setting property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "'", 
                    null,
                    businessObject, 
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName, 
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    valueAsString,
                    -1,
                    -1,
                    map.PropertyInfo.Name));
            }
        }

        /// <summary>
        /// Nulling the lists forces reloads on the next check; the stored filters stay but no
        /// longer matter because the null test comes first.
        /// </summary>
        public static void RefreshCache()
        {
            _cachedCardCodes = null;
            _cachedItemCodes = null;
            _dynamicValidationCache = null;
        }
    }
}
