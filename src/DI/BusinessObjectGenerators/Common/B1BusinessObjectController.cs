/*
 * Copies values from a business object's properties into user-defined fields or into properties of
 * a target object, and builds the property maps that drive these copies.
 * GetAllB1BusinessObjectPropertyInformation reads attributes on an enum's members into a table
 * keyed by member name. GetPropertyMaps pairs each attributed property of a type with an entry of
 * that table, and GetPropertyMapFromMapEntry does the same for the element type of a list
 * property. SetUdfViaReflection and SetPropertyViaReflection take one map at a time, read the
 * source value with a GetValueAs helper, convert it and write it. Any failure is rethrown with the
 * field or property name and the value being written.
 */
using SBO.Businesslogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Has no fields and keeps no state between calls. Maps built once can therefore be reused for
    /// any number of objects.
    /// </summary>
    internal static class B1BusinessObjectController
    {
        /// <summary>
        /// Writes one user-defined field of udfFields from the source property that map points at.
        /// The switch on map.ValueType picks both the getter and the .NET type handed to SetValue.
        /// A nullable kind that reads null leaves the field untouched, and so does an empty string
        /// when IgnoreEmptyValues is set. propertyValueAsString keeps a text form of the value for
        /// the error message, so a failure inside SetValue reports the value, while a failure while
        /// reading reports an empty value.
        /// </summary>
        internal static void SetUdfViaReflection(IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, SAPbobsCOM.Fields udfFields)
        {
            // ReSharper disable once InlineOutVariableDeclaration
            var propertyValueAsString = string.Empty;

            // udfUid is read before the try block so that the catch can name the field even when
            // the getter itself throws.
            var udfUid = map.UdfUid;

            try
            {
                // Any ValueType without a case reaches the default branch and throws
                // ArgumentOutOfRangeException, which the catch below wraps like every other
                // failure.
                switch (map.ValueType)
                {
                    case B1ValueType.String:
                    case B1ValueType.NullableString:
                        {
                            // A null source string arrives here as an empty string, because
                            // GetValueAsString replaces null with string.Empty.
                            var stringValue = GetValueAsString(map, businessObject);
                            propertyValueAsString = stringValue;

                            // The write is skipped only when the text is empty and the property
                            // information asks to ignore empty values; otherwise an empty string
                            // is written and the field is cleared.
                            if (!string.IsNullOrEmpty(stringValue) || !map.B1BusinessObjectPropertyInformation.IgnoreEmptyValues)
                            {
                                udfFields.SetValue(udfUid, stringValue);
                            }
                        }
                        break;

                    case B1ValueType.Integer:
                    case B1ValueType.NullableInteger:
                    case B1ValueType.Numeric:
                        {
                            // Numeric is read exactly like Integer, so its source property must
                            // hold a boxed int. For a non-nullable kind the int result widens to
                            // int? and is never null, so the check below only filters
                            // NullableInteger.
                            var intValue = map.ValueType == B1ValueType.NullableInteger ? GetValueAsNullableInteger(map, businessObject) : GetValueAsInteger(map, businessObject);

                            if (intValue != null)
                            {
                                // Invariant culture keeps the message text the same whatever the
                                // thread culture is, e.g. 42 gives "42" and -7 gives "-7".
                                propertyValueAsString = intValue.Value.ToString(CultureInfo.InvariantCulture);
                                // SetValue receives the int itself, not the text built on the
                                // previous line.
                                udfFields.SetValue(udfUid, intValue.Value);
                            }
                        }
                        break;

                    case B1ValueType.Double:
                    case B1ValueType.NullableDouble:
                        {
                            // ReSharper disable once PossibleInvalidOperationException
                            var doubleValue = map.ValueType == B1ValueType.NullableDouble ? GetValueAsNullableDouble(map, businessObject) : GetValueAsDouble(map, businessObject);

                            // Only NullableDouble can be null here, and a null leaves the field
                            // unchanged. A value of 1.5 is shown as "1.5" in the message even
                            // under a culture that uses a decimal comma.
                            if (doubleValue != null)
                            {
                                propertyValueAsString = doubleValue.Value.ToString(CultureInfo.InvariantCulture);
                                udfFields.SetValue(udfUid, doubleValue.Value);
                            }
                        }
                        break;

                    case B1ValueType.Decimal:
                    case B1ValueType.NullableDecimal:
                        {
                            // ReSharper disable once PossibleInvalidOperationException
                            var decimalValue = map.ValueType == B1ValueType.NullableDecimal ? GetValueAsNullableDecimal(map, businessObject) : GetValueAsDecimal(map, businessObject);

                            // A plain Decimal map reads through Convert.ToDecimal, so its source
                            // may be a decimal or a double. NullableDecimal unboxes directly and
                            // needs a boxed decimal or null.
                            if (decimalValue != null)
                            {
                                propertyValueAsString = decimalValue.Value.ToString(CultureInfo.InvariantCulture);
                                udfFields.SetValue(udfUid, decimalValue.Value);
                            }
                        }
                        break;

                    case B1ValueType.DateTime:
                    case B1ValueType.NullableDateTime:
                        {
                            // ReSharper disable once PossibleInvalidOperationException
                            var dateTimeValue = map.ValueType == B1ValueType.NullableDateTime ? GetValueAsNullableDateTime(map, businessObject) : GetValueAsDateTime(map, businessObject);
                            if (dateTimeValue != null)
                            {
                                // The "yyyyMMdd" text only feeds the error message; SetValue is
                                // given the DateTime value itself.
                                propertyValueAsString = dateTimeValue.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                                udfFields.SetValue(udfUid, dateTimeValue.Value);
                            }
                            break;
                        }
                    case B1ValueType.B1Time:
                        // This branch has no null check and always calls SetValue. The B1Time's
                        // own ToString form is what the error message shows.
                        var b1TimeValue = GetValueAsB1Time(map, businessObject);
                        propertyValueAsString = b1TimeValue.ToString();
                        udfFields.SetValue(udfUid, b1TimeValue);

                        break;

                    case B1ValueType.YesNo:
                    case B1ValueType.Boolean:
                    case B1ValueType.NullableBoolean:
                        {
                            // ReSharper disable once InconsistentNaming
                            var boolValue = map.ValueType == B1ValueType.NullableBoolean ? GetValueAsNullableBoolean(map, businessObject) : GetValueAsBoolean(map, businessObject); ;

                            // YesNo and Boolean both read a bool. The field then receives the text
                            // "Y" or "N", never a bool.
                            if (boolValue != null)
                            {
                                var value = boolValue.Value ? "Y" : "N";
                                propertyValueAsString = value;
                                udfFields.SetValue(udfUid, value);
                            }
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("mapValueType");
                }
            }
            catch (Exception exc)
            {
                // The original exception stays as InnerException and its message is copied in
                // brackets. A failing write of 42 reports "with value '42'" after the field id.
                throw new Exception("Error setting UDF: '" + udfUid + "' with value '" + propertyValueAsString + "' (" + exc.Message + ")", exc);
            }
        }

        /// <summary>
        /// Sets one property of targetBusinessObject from the source property that map points at.
        /// The target property is found by name with InvokeMember on the target's runtime type. The
        /// outer switch chooses by the target kind in the property information, and the inner
        /// switches choose by how the source value is stored, so one target kind can accept several
        /// source kinds. Enum-like targets receive a plain int: a letter code translated through a
        /// fixed table, or an integer from the source passed through unchanged.
        /// </summary>
        internal static void SetPropertyViaReflection(IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, object targetBusinessObject)
        {
            // Read-only targets return before any source value is read, so their source getters
            // never run.
            if (map.B1BusinessObjectPropertyInformation.ReadOnly) return;

            // ReSharper disable once InlineOutVariableDeclaration
            object propertyValue = null;

            // propertyValue stays null until a value has been read. A failure in a getter, or in a
            // default branch, therefore shows an empty value in the message.
            try
            {
                var propertyType = map.B1BusinessObjectPropertyInformation.ValueType;
                var mapType = map.ValueType;

                // Unknown target kinds fall in with String and receive the source value as text.
                switch (propertyType)
                {
                    case B1BusinessObjectPropertyValueType.String:
                    case B1BusinessObjectPropertyValueType.Unknown:
                        {
                            var stringValue = GetValueAsString(map, businessObject);

                            // Same rule as for user-defined fields: an empty string is written
                            // unless IgnoreEmptyValues is set.
                            if (!string.IsNullOrEmpty(stringValue) || !map.B1BusinessObjectPropertyInformation.IgnoreEmptyValues)
                            {
                                propertyValue = stringValue;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { stringValue });
                            }
                            break;
                        }
                    case B1BusinessObjectPropertyValueType.Integer:
                        {
                            // Only NullableInteger uses the nullable getter. Every other map type
                            // goes through the int unboxing, so its source must hold an int.
                            var intValue = mapType == B1ValueType.NullableInteger ? GetValueAsNullableInteger(map, businessObject) : GetValueAsInteger(map, businessObject);
                            if (intValue != null)
                            {
                                propertyValue = intValue.Value;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { intValue.Value });
                            }
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.Double:
                        {
                            // Only NullableDouble reads through the nullable getter; any other map
                            // type needs a boxed double in the source property.
                            var doubleValue = mapType == B1ValueType.NullableDouble ? GetValueAsNullableDouble(map, businessObject) : GetValueAsDouble(map, businessObject);
                            if (doubleValue != null)
                            {
                                propertyValue = doubleValue.Value;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { doubleValue.Value });
                            }
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.Decimal:
                        {
                            // A non-nullable map type reads through Convert.ToDecimal, so a double
                            // source is accepted here. NullableDecimal needs a boxed decimal or
                            // null.
                            var decimalValue = mapType == B1ValueType.NullableDecimal ? GetValueAsNullableDecimal(map, businessObject) : GetValueAsDecimal(map, businessObject);
                            if (decimalValue != null)
                            {
                                propertyValue = decimalValue.Value;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { decimalValue.Value });
                            }
                            break;
                        }
                    case B1BusinessObjectPropertyValueType.DateTime:
                        {
                            // A DateTime target takes a DateTime, a nullable DateTime, or a B1Time
                            // converted with GetAsDateTime. Any other source kind throws, and the
                            // message names that kind.
                            switch (mapType)
                            {
                                case B1ValueType.DateTime:
                                case B1ValueType.NullableDateTime:
                                    {
                                        var dateTimeValue = mapType == B1ValueType.NullableDateTime ? GetValueAsNullableDateTime(map, businessObject) : GetValueAsDateTime(map, businessObject);
                                        if (dateTimeValue != null)
                                        {
                                            propertyValue = dateTimeValue.Value;
                                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { dateTimeValue.Value });
                                        }
                                        break;
                                    }
                                case B1ValueType.B1Time:
                                    var value = GetValueAsB1Time(map, businessObject).GetAsDateTime();
                                    propertyValue = value;
                                    targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType", $"A DateTime Property can't be set via a {mapType} value-type");
                            }
                            break;
                        }
                    case B1BusinessObjectPropertyValueType.YesNoEnum:
                        {
                            // Evaluate Map ValueType
                            // ReSharper disable once InconsistentNaming

                            int value;
                            // A string counts as yes only when it equals "Y" after upper-casing,
                            // so "y" gives 1 while "Yes", "N" or an empty string give 0. Bool
                            // sources give 1 or 0, and integer sources pass through unchanged.
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    value = GetValueAsString(map, businessObject).ToUpperInvariant() == "Y" ? 1 : 0;
                                    break;
                                case B1ValueType.YesNo:
                                case B1ValueType.Boolean:
                                    value = GetValueAsBoolean(map, businessObject) ? 1 : 0;
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;

                    // All following properties have an enum type, so the enum value is evaluated
                    case B1BusinessObjectPropertyValueType.BoDocumentTypes:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // Only "I" in either case gives 0. Every other string, an
                                    // empty one included, gives 1.
                                    value = GetValueAsString(map, businessObject).ToUpperInvariant() == "I" ? 0 : 1; // I = ItemArticle, else service
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoStatus:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // The whole upper-cased value is compared, so only single
                                    // letters match. "c" gives 1 and "d" gives 3, while "Closed"
                                    // or "" fall to the default 0.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "P":
                                            value = 2;
                                            break;
                                        case "C":
                                            value = 1;
                                            break;
                                        case "D":
                                            value = 3;
                                            break;
                                        default:
                                            value = 0; // O
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    // An integer source skips the letter table and is passed on as
                                    // it is, with no range check against the cases above.
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoItemTreeTypes:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // Five letters map to 1 through 5 as listed. Any other text,
                                    // empty included, gives 0.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "A":
                                            value = 1;
                                            break;
                                        case "S":
                                            value = 2;
                                            break;
                                        case "I":
                                            value = 5;
                                            break;
                                        case "P":
                                            value = 3;
                                            break;
                                        case "T":
                                            value = 4;
                                            break;
                                        default:
                                            value = 0; // N
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoDocSpecialLineType:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "S" in either case gives 1; every other string gives 0.
                                    value = GetValueAsString(map, businessObject).ToUpperInvariant() == "S" ? 1 :
                                        0; // S D
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoCardTypes:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "L" gives 2 and "S" gives 1. Any other text, empty included,
                                    // gives 0.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "L":
                                            value = 2;
                                            break;
                                        case "S":
                                            value = 1;
                                            break;
                                        default:
                                            value = 0; // C
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoFatherCardTypes:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "D" in either case gives 1; everything else gives 0.
                                    value = GetValueAsString(map, businessObject).ToUpperInvariant() == "D" ? 1 :
                                        0; // D S
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoVatStatus:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // Unlike most tables here, the fallback is 1 and not 0. "E"
                                    // gives 2, "N" gives 0, and any other text, an empty string
                                    // included, gives 1.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "E":
                                            value = 2;
                                            break;
                                        case "N":
                                            value = 0;
                                            break;
                                        default:
                                            value = 1; // Y
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoAddressType:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // This two-value table is inverted compared with the others:
                                    // "S" gives 0 and every other string gives 1.
                                    value = GetValueAsString(map, businessObject).ToUpperInvariant() == "S"
                                        ? 0
                                        : 1; // S B
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoGenderTypes:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // An empty string is listed on purpose. An unset or null
                                    // source, which GetValueAsString turns into "", gives 2 just
                                    // like "E". "F" gives 0 and all other text gives 1.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "":
                                        case "E":
                                            value = 2;
                                            break;
                                        case "F":
                                            value = 0;
                                            break;
                                        default: // M
                                            value = 1;
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoInventorySystem:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "F" gives 2 and "S" gives 1. Any other text, empty included,
                                    // gives 0.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "F":
                                            value = 2;
                                            break;
                                        case "S":
                                            value = 1; // S
                                            break;
                                        default:
                                            value = 0; // M
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoGlMethods:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "L" gives 2 and "C" gives 1. Everything else gives 0.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "L":
                                            value = 2;
                                            break;
                                        case "C":
                                            value = 1;
                                            break;
                                        default: // T A P
                                            value = 0;
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.BoIssueMethod:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "M" in either case gives 1; every other string gives 0.
                                    value = GetValueAsString(map, businessObject).ToUpperInvariant() == "M" ? 1 :
                                        0; // M B
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.ItemTypeEnum:
                        {
                            int value;
                            switch (mapType)
                            {
                                case B1ValueType.String:
                                    // "L" gives 1 and "T" gives 2. Every other string gives 0.
                                    switch (GetValueAsString(map, businessObject).ToUpperInvariant())
                                    {
                                        case "L":
                                            value = 1;
                                            break;
                                        case "T":
                                            value = 2;
                                            break;
                                        default:
                                            value = 0; // I F
                                            break;
                                    }
                                    break;
                                case B1ValueType.Integer:
                                case B1ValueType.Numeric:
                                    value = GetValueAsInteger(map, businessObject);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("mapValueType");
                            }

                            propertyValue = value;
                            targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { value });
                        }
                        break;

                    default:
                        // Target kinds without a case throw here. The catch below wraps this
                        // exception together with the property name.
                        throw new ArgumentOutOfRangeException("valueType");
                }
            }
            catch (Exception exc)
            {
                // The message names the target property and the value being set, with the original
                // exception kept as InnerException. A failed write of 3 reads "with value '3'".
                throw new Exception($"Exception setting property '{map.B1BusinessObjectPropertyInformation.PropertyName}' with value '{propertyValue}' ({exc.Message})", exc);
            }
        }

        /// <summary>
        /// Unboxes the value read from the property. It must be a boxed DateTime; a null or any
        /// other type makes the cast throw.
        /// </summary>
        private static DateTime GetValueAsDateTime(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (DateTime)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// The nullable cast lets a null property value through as null. A non-null value must
        /// still be a DateTime.
        /// </summary>
        internal static DateTime? GetValueAsNullableDateTime(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (DateTime?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// The value read must be a B1Time, otherwise the cast throws InvalidCastException.
        /// </summary>
        private static B1Time GetValueAsB1Time(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (B1Time)map.PropertyInfo.GetValue(businessObject, null);
        }

        // ReSharper disable once InconsistentNaming
        internal static string GetValueAsString(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // The ?? turns a null property into string.Empty, which the empty checks and letter
            // tables above rely on. A value that is not a string throws on the cast.
            return (string)map.PropertyInfo.GetValue(businessObject, null) ?? string.Empty;
        }

        private static bool GetValueAsBoolean(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Serves both YesNo and Boolean maps, so a YesNo source property must hold a bool. A
            // null value throws.
            return (bool)map.PropertyInfo.GetValue(businessObject, null);
        }

        // ReSharper disable once InconsistentNaming
        internal static bool? GetValueAsNullableBoolean(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (bool?)map.PropertyInfo.GetValue(businessObject, null);
        }

        // ReSharper disable once InconsistentNaming
        internal static int GetValueAsInteger(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Unboxing needs an exact int: a boxed long or short throws InvalidCastException even
            // when the number would fit.
            return (int)map.PropertyInfo.GetValue(businessObject, null);
        }

        // ReSharper disable once InconsistentNaming
        internal static int? GetValueAsNullableInteger(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // A null property gives null; any non-null value must be a boxed int.
            return (int?)map.PropertyInfo.GetValue(businessObject, null);
        }

        private static double GetValueAsDouble(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Needs an exact boxed double; a boxed float or decimal makes the cast throw.
            return (double)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Convert.ToDecimal returns 0 for a null value instead of throwing. The invariant culture
        /// only matters when the source holds text, e.g. "12.5" becomes 12.5.
        /// </summary>
        private static decimal GetValueAsDecimal(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // The source property may be a decimal or a double. Its value is converted to decimal.
            return Convert.ToDecimal(map.PropertyInfo.GetValue(businessObject, null), CultureInfo.InvariantCulture);
        }

        internal static double? GetValueAsNullableDouble(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // A null property gives null; a non-null value must be a boxed double.
            return (double?)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static decimal? GetValueAsNullableDecimal(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Unlike GetValueAsDecimal this is a plain unboxing cast, so a double source throws
            // here.
            return (decimal?)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Declared as an extension method, so it can be called as
        /// map.GetValueAsList(businessObject). A null property gives null; a value that does not
        /// implement IList throws.
        /// </summary>
        internal static IList GetValueAsList(this IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (IList)map.PropertyInfo.GetValue(businessObject, null);
        }

        /// <summary>
        /// Builds a table with one entry for every name of enumType, keyed by that name. Each entry
        /// copies the information found in the attribute on that enum member.
        /// </summary>
        internal static Dictionary<string, B1BusinessObjectPropertyInformation> GetAllB1BusinessObjectPropertyInformation(Type enumType)
        {
            var result = new Dictionary<string, B1BusinessObjectPropertyInformation>();

            foreach (var enumName in Enum.GetNames(enumType))
            {
                string propertyName = null;
                string fieldName = null;
                // Defaults for a member without the attribute: -1 length, both flags false, null
                // names and links, and the Unknown value type.
                var maxLenght = -1;
                var readOnly = false;
                var ignoreEmptyValues = false;
                string linkedTable = null;
                string linkedField = null;
                var valueType = B1BusinessObjectPropertyValueType.Unknown;

                // Only attributes declared directly on the enum field are searched (inherit is
                // false). If several are present, the first one returned is used.
                var element = enumType.GetField(enumName).GetCustomAttributes(typeof(B1BusinessObjectPropertyInformation), false).FirstOrDefault();

                if (element is B1BusinessObjectPropertyInformation attribute)
                {
                    fieldName = attribute.FieldName;
                    maxLenght = attribute.MaxLenght;
                    propertyName = attribute.PropertyName;
                    valueType = attribute.ValueType;
                    readOnly = attribute.ReadOnly;
                    ignoreEmptyValues = attribute.IgnoreEmptyValues;
                    linkedTable = attribute.LinkedTable;
                    linkedField = attribute.LinkedField;
                }

                // A new information object is built from the copied values, and a member without
                // the attribute still gets an entry. Lookups by any member name therefore always
                // find one.
                result.Add(enumName, new B1BusinessObjectPropertyInformation(propertyName, fieldName, valueType, maxLenght, readOnly, ignoreEmptyValues, linkedTable, linkedField));
            }

            return result;
        }

        /// <summary>
        /// Builds property maps for every public property of type that carries
        /// B1BusinessObjectProperty attributes. Each attribute's enum value is resolved against the
        /// information table. When ignoreReadOnlyProperties is true, maps whose information is
        /// read-only are dropped.
        /// </summary>
        internal static IEnumerable<IB1BusinessObjectPropertyMap> GetPropertyMaps(Type type, IDictionary<string, B1BusinessObjectPropertyInformation> allB1BusinessObjectPropertyInformation, Type enumType, bool ignoreReadOnlyProperties)
        {
            var result = new List<IB1BusinessObjectPropertyMap>();

            foreach (var x in type.GetProperties())
            {
                // Inherited attributes count as well (inherit is true). Select is lazy, but the
                // loop right below enumerates it at once.
                var attributeInformation = x.GetCustomAttributes(typeof(B1BusinessObjectProperty), true).Select(propertyAttibute =>
                {
                    return GetAttributeInformation(propertyAttibute, allB1BusinessObjectPropertyInformation, enumType);
                });

                foreach (var attr in attributeInformation)
                {
                    // One map is added per attribute, so a property that carries two attributes
                    // yields two maps. Each map also records the property's type as returned by
                    // ObjectGeneratorHelper.GetTypeOfProperty.
                    result.Add(new B1BusinessObjectPropertyMap(x, attr.TypeAsInteger, attr.B1BusinessObjectPropertyInformation, attr.UdfUid, ObjectGeneratorHelper.GetTypeOfProperty(x), attr.Validate));
                }
            }

            // When read-only properties are to be ignored, a filtered new list is returned.
            // Otherwise the full list is returned as built.
            return !ignoreReadOnlyProperties ?
                result :
                result.Where(x => !x.B1BusinessObjectPropertyInformation.ReadOnly).ToList();
        }

        internal static B1BusinessObjectPropertyMap GetPropertyMapEntry(this IEnumerable<IB1BusinessObjectPropertyMap> b1BusinessObjectPropertyMaps, int propertyTypeIntegerValue)
        {
            // Every element is cast to the concrete B1BusinessObjectPropertyMap, so another
            // IB1BusinessObjectPropertyMap implementation in the sequence throws
            // InvalidCastException. The first map with the given integer wins, and null is
            // returned when none matches.
            return b1BusinessObjectPropertyMaps.Cast<B1BusinessObjectPropertyMap>().FirstOrDefault(x => x.TypeAsInteger == propertyTypeIntegerValue);
        }

        private static B1BusinessObjectProperty GetAttributeInformation(object propertyAttibute, IDictionary<string, B1BusinessObjectPropertyInformation> allB1BusinessObjectPropertyInformation, Type enumType)
        {
            // TypeAsInteger is read through a non-public instance property, while UdfUid and
            // Validate are public. A missing property here would throw when GetValue is called on
            // null.
            var typeAsInteger = (int)propertyAttibute.GetType().GetProperty("TypeAsInteger", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(propertyAttibute, null);
            var udfUid = (string)propertyAttibute.GetType().GetProperty("UdfUid").GetValue(propertyAttibute, null);
            var validate = (bool)propertyAttibute.GetType().GetProperty("Validate").GetValue(propertyAttibute, null);

            // Enum.GetName returns null when no member of enumType has this integer value.
            var name = Enum.GetName(enumType, typeAsInteger);
            // Fallback information with Unknown type and -1 length. Its linked table and field are
            // empty strings, whereas GetAllB1BusinessObjectPropertyInformation leaves them null
            // for members without the attribute.
            var propertyInformation = new B1BusinessObjectPropertyInformation(null, null, B1BusinessObjectPropertyValueType.Unknown, -1, false, false, "", "");

            // The fallback is kept both when the integer matches no enum member and when the name
            // is absent from the table.
            if (name != null && allB1BusinessObjectPropertyInformation.ContainsKey(name))
            {
                propertyInformation = allB1BusinessObjectPropertyInformation[name];
            }

            return new B1BusinessObjectProperty(typeAsInteger, udfUid, validate, propertyInformation);
        }

        internal static IEnumerable<IB1BusinessObjectPropertyMap> GetPropertyMapFromMapEntry(this B1BusinessObjectPropertyMap headerLineMap, Type enumType, bool ignoreReadOnlyProperties)
        {
            // GetGenericArguments()[0] takes the element type of a generic collection property, so
            // List<T> gives T. A non-generic property type yields an empty array and the index
            // throws IndexOutOfRangeException. The information table is rebuilt from enumType on
            // every call.
            return GetPropertyMaps(headerLineMap.PropertyInfo.PropertyType.GetGenericArguments()[0], GetAllB1BusinessObjectPropertyInformation(enumType), enumType, ignoreReadOnlyProperties);
        }
    }
}
