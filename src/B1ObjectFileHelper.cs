/*
 * Saves a B1 object to a UTF-16 XML file and rebuilds one from such a file, using the attribute
 * maps from ObjectGeneratorHelper to choose which properties become elements. WriteFile emits a
 * root element named after the class uid with '@' removed. Under it come the object's simple
 * fields, then the fields and sub-tables of each non-null sub-object flattened into the same
 * level, then the object's own sub-tables, each with one Entry child per line. ReadFile walks the
 * root's children and matches each by name: first against the object's fields, then against every
 * sub-object, then against sub-table names. WriteSimpleValue and SetPropertyValueOnObject hold the
 * matching text formats for each value type, and both use the shared static password and the
 * extended data store reached through the connection context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using SBO.Businesslogic;
using SBO.DI;
using SBO.DataAccess;

namespace SBO
{
    /// <summary>
    /// Holds only the connection context, which is handed to ExtendedDataStore whenever an
    /// extended-storage string is written or read; every map is reflected from the object's type on
    /// each call.
    /// </summary>
    public class B1ObjectFileHelper
    {
        private readonly IConnectionContext _connectionContext;

        public B1ObjectFileHelper(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        /// <summary>
        /// Creates or overwrites the file at path, using maps taken from the runtime type so a
        /// derived type is written with its own attributes. Because the reader matches by name and
        /// tries root fields first, a sub-object field that shares a uid with a root field is read
        /// back into the root.
        /// </summary>
        public void WriteFile(IB1Object @object, string path)
        {
            Type objectType = @object.GetType();

            ObjectGeneratorHelper.B1ClassIdentiferInformation classInformation 
                = ObjectGeneratorHelper.GetInformationFromClassAttribute(objectType);
            List<ObjectGeneratorHelper.PropertyMap> propertyMap 
                = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType);
            List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps 
                = ObjectGeneratorHelper.GetB1PropertySubObjectMap(objectType);
            List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMaps
                = ObjectGeneratorHelper.GetB1PropertySubTableMap(objectType);

            // Encoding.Unicode makes the file UTF-16, and WriteStartDocument(true) marks it
            // standalone.
            using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.Unicode))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(true);
                // '@' is not legal in an XML name, so it is dropped here; ReadFile and
                // ReadListObject strip it the same way before comparing.
                writer.WriteStartElement(classInformation.Uid.Replace("@", ""));

                this.WriteSimpleValue(@object, propertyMap, writer);

                // Sub-objects get no wrapping element: their fields and sub-tables land directly
                // under the root, which is why ReadFile offers unmatched names to every
                // sub-object. A null sub-object writes nothing.
                foreach (ObjectGeneratorHelper.SubObjectMap objectMap in subObjectMaps)
                {
                    object obj = objectMap.PropertyInfo.GetValue(@object, null);
                    if (obj != null)
                    {
                        List<ObjectGeneratorHelper.PropertyMap> propertyMaps 
                            = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(obj.GetType(), default(B1PropertyIdentifierType), false);
                        this.WriteSimpleValue((IB1Object)obj, propertyMaps, writer);
                        List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMaps
                            = ObjectGeneratorHelper.GetB1PropertySubTableMap(obj.GetType());
                        this.WriteSubTable((IB1Object)obj, subTablePropertyMaps, writer);
                    }
                }

                this.WriteSubTable(@object, subTableMaps, writer);

                // WriteEndDocument closes every element still open, including the root, so no
                // explicit WriteEndElement is needed.
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Each sub-table property must be a non-null generic list whose first type argument is the
        /// line type. It becomes one element named after the table uid without '@', holding one
        /// Entry per line in list order, and an empty list still writes the empty table element. A
        /// line's sub-objects are flattened into its Entry, but their own sub-tables are not
        /// written.
        /// </summary>
        private void WriteSubTable(
            IB1Object @object, 
            List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMaps, 
            XmlTextWriter writer)
        {
            foreach (var subTableMap in subTableMaps)
            {
                // Line-type maps are looked up once per table, not once per line.
                Type typeOfLineObject = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];

                List<ObjectGeneratorHelper.PropertyMap> propertyMaps 
                    = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeOfLineObject);
                List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps
                    = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeOfLineObject);
                
                string subTableName = subTableMap.Uid;
                writer.WriteStartElement(subTableName.Replace("@", ""));
                foreach (object lineObject in ((IList)subTableMap.PropertyInfo.GetValue(@object, null)))
                {
                    // The reader does not check this name and treats every child of the table
                    // element as a line.
                    writer.WriteStartElement("Entry");
                    this.WriteSimpleValue((IB1Object)lineObject, propertyMaps, writer);
                    foreach (var objectMap in subObjectMaps)
                    {
                        object obj = objectMap.PropertyInfo.GetValue(lineObject, null);
                        if (obj == null)
                        {
                            continue;
                        }

                        List<ObjectGeneratorHelper.PropertyMap> subObjectPropertyMaps = 
                            ObjectGeneratorHelper.GetB1PropertyIdentiferMap(obj.GetType(), default(B1PropertyIdentifierType), false);
                        this.WriteSimpleValue((IB1Object) obj, subObjectPropertyMaps, writer);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// Writes one element per mapped property, named by the property uid unchanged, with the
        /// value's invariant-culture text; SetPropertyValueOnObject parses the same forms back.
        /// Computed properties are skipped, so a file written here never carries them.
        /// </summary>
        private void WriteSimpleValue(IB1Object @object, 
            List<ObjectGeneratorHelper.PropertyMap> propertyMaps, XmlTextWriter writer)
        {
            foreach (var map in propertyMaps)
            {
                if (map.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.Computed))
                {
                    continue;
                }

                // Nullable types that are null keep this empty string, which the reader turns back
                // into null; a null String or Text is also written empty but comes back as an
                // empty string.
                string valueAsString = string.Empty;
                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        string column = (((string) map.PropertyInfo.GetValue(@object, null)) ?? string.Empty);
                        // Encrypted takes priority over ExtendedStorage: a property flagged with
                        // both has its stored value encrypted as-is, without being resolved
                        // through the extended store.
                        if (map.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.Encrypted))
                        {
                            column = Encryption.Encrypt(column, _encrytionPassword);
                        }
                        else if (map.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.ExtendedStorage) 
                            && !string.IsNullOrEmpty(column))
                        {
                            // For ExtendedStorage the property holds a key, and the text stored
                            // under that key is written instead. On read a new key is created for
                            // the text, so a round trip never keeps the original key.
                            ExtendedDataStore extendedDataStore = new ExtendedDataStore(_connectionContext);
                            column = extendedDataStore.GetData(column);
                        }

                        valueAsString = column;
                        break;
                    case B1ValueType.Int:
                        valueAsString = ((int)map.PropertyInfo.GetValue(@object, null)).ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.SByte:
                        valueAsString = ((int)map.PropertyInfo.GetValue(@object, null)).ToString();
                        break;
                    case B1ValueType.Double:
                        valueAsString = ((double)map.PropertyInfo.GetValue(@object, null)).ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.Decimal:
                        valueAsString = ((decimal)map.PropertyInfo.GetValue(@object, null)).ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.DateTime:
                        // Dates are written as eight digits (year, month, day), and the time of
                        // day is dropped.
                        valueAsString = ((DateTime)map.PropertyInfo.GetValue(@object, null)).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.Time:
                        B1Time time = ((B1Time)map.PropertyInfo.GetValue(@object, null));
                        // The hour's text is followed by the minute padded to two digits, so
                        // minute 5 becomes "05".
                        valueAsString = time.Hour + time.Minute.ToString("00", CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.Boolean:
                        // Booleans become "Y" or "N", and the reader treats anything but exactly
                        // "Y" as false.
                        valueAsString = ((bool)map.PropertyInfo.GetValue(@object, null)) ? "Y" : "N";
                        break;
                    case B1ValueType.NullableBoolean:
                        bool? booleanValue = ((bool?) map.PropertyInfo.GetValue(@object, null));
                        if (booleanValue != null)
                        {
                            valueAsString = booleanValue.Value ? "Y" : "N";
                        }

                        break;
                    case B1ValueType.NullableDateTime:
                        DateTime? nullableDateTime = ((DateTime?) map.PropertyInfo.GetValue(@object, null));
                        if (nullableDateTime != null)
                        {
                            valueAsString = nullableDateTime.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                        }

                        break;
                    case B1ValueType.NullableDecimal:
                        decimal? nullableDecimal = ((decimal?) map.PropertyInfo.GetValue(@object, null));
                        if (nullableDecimal != null)
                        {
                            valueAsString = nullableDecimal.Value.ToString(CultureInfo.InvariantCulture);
                        }

                        break;
                    case B1ValueType.NullableInt:
                        int? nullableInt = ((int?) map.PropertyInfo.GetValue(@object, null));
                        if (nullableInt != null)
                        {
                            valueAsString = nullableInt.Value.ToString(CultureInfo.InvariantCulture);
                        }

                        break;
                    case B1ValueType.NullableDouble:
                        double? nullableDouble = ((double?) map.PropertyInfo.GetValue(@object, null));
                        if (nullableDouble != null)
                        {
                            valueAsString = nullableDouble.Value.ToString(CultureInfo.InvariantCulture);
                        }

                        break;
                    case B1ValueType.Text:
                        valueAsString = ((string) map.PropertyInfo.GetValue(@object, null)) ?? string.Empty;
                        break;
                    default:
                        // A value type without a case throws, which aborts the write while the
                        // output file is already open.
                        throw new ArgumentOutOfRangeException("map");
                }
                writer.WriteElementString(map.PropertyIdentifier.Uid, valueAsString);
            }
        }


        /// <summary>
        /// Shared by every instance and used by both Encrypt and Decrypt, so encrypted fields in a
        /// file can only be read back by a helper holding this same value.
        /// </summary>
        private static string _encrytionPassword = "PLACEHOLDER_PASSWORD";

        /// <summary>
        /// Symmetric Rijndael encryption of UTF-16 text to Base64 and back. The key and IV are
        /// derived from the password and a fixed salt, so the same password always yields the same
        /// key and IV and the two directions are exact inverses.
        /// </summary>
        private static class Encryption
        {
            private static byte[] Decrypt(byte[] cipherData,
                                          byte[] key,
                                          byte[] iv)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Rijndael alg = Rijndael.Create())
                    {
                        alg.Key = key;
                        alg.IV = iv;

                        using(CryptoStream cs = new CryptoStream(
                            ms, alg.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(cipherData, 0, cipherData.Length);
                            // Closing the CryptoStream flushes the final block and removes its
                            // padding before ToArray; reading ms first would lose it. ToArray
                            // still works after the close has also closed ms.
                            cs.Close();
                            return ms.ToArray();
                        }
                    }
                }
            }

            public static string Decrypt(string cipherText,
                                    string password)
            {
                // Throws FormatException when the element text is not Base64, for example plain
                // text edited into the file by hand.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, 
                    Encoding.Default.GetBytes("PLACEHOLDER_SALT"));
                // The 32 key bytes are taken before the 16 IV bytes from the same generator, and
                // Encrypt takes them in the same order; swapping the calls would derive different
                // values and break decryption.
                byte[] decryptedData = Decrypt(cipherBytes, 
                    pdb.GetBytes(32), pdb.GetBytes(16));

                return Encoding.Unicode.GetString(decryptedData);
            }

            private static byte[] Encrypt(byte[] clearData,
                                          byte[] key,
                                          byte[] iv)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Rijndael alg = Rijndael.Create())
                    {
                        alg.Key = key;
                        alg.IV = iv;

                        using (CryptoStream cs = new CryptoStream(
                            ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(clearData, 0, clearData.Length);
                            // As in Decrypt, the close must come before ToArray so that the last
                            // padded block reaches ms.
                            cs.Close();
                            return ms.ToArray();
                        }
                    }
                }
            }

            public static string Encrypt(string clearText,
                                    string password)
            {
                // UTF-16 bytes here match the Encoding.Unicode decoding in Decrypt.
                byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, 
                    Encoding.Default.GetBytes("PLACEHOLDER_SALT"));
                byte[] encryptedData = 
                    Encrypt(clearBytes, 
                    pdb.GetBytes(32), pdb.GetBytes(16));

                return Convert.ToBase64String(encryptedData);
            }
        }

        /// <summary>
        /// Same as the overload below, with the root tag name discarded.
        /// </summary>
        public T ReadFile<T>(string path) where T : IB1Object, new()
        {
            string rootTagForFile;
            return this.ReadFile<T>(path, out rootTagForFile);
        }

        /// <summary>
        /// Starts from a new T with default metadata values and overwrites only the properties
        /// whose elements appear, so fields missing from the file keep their defaults. Returns
        /// default(T) when the document does not hold exactly one element named after the class uid
        /// without '@'. rootTagForFile is set before that check, so callers can still see which
        /// root the file has.
        /// </summary>
        public T ReadFile<T>(string path, out string rootTagForFile) where T : IB1Object, new()
        {
            var defaultObject = B1ObjectHelper.ObjectGenerator<T>.CreateWithDefaultMetadataValues();
            XmlDocument doc = new XmlDocument();
            // Load throws on a missing file or malformed XML; nothing is caught here.
            doc.Load(path);

            Type objectType = typeof (T);
            ObjectGeneratorHelper.B1ClassIdentiferInformation classInformation 
                = ObjectGeneratorHelper.GetInformationFromClassAttribute(objectType);
            List<ObjectGeneratorHelper.PropertyMap> propertyMap 
                = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectType);
            List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps
                = ObjectGeneratorHelper.GetB1PropertySubObjectMap(objectType);
            List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMaps
                = ObjectGeneratorHelper.GetB1PropertySubTableMap(objectType);

            rootTagForFile = doc?.DocumentElement?.Name;

            // GetElementsByTagName searches the whole tree, so a nested element with the class
            // name also counts and makes the count differ from 1.
            XmlNodeList roots = doc.GetElementsByTagName(classInformation.Uid.Replace("@", ""));
            if (roots.Count != 1)
            {
                return default(T);
            }
            //child nodes with fields
            foreach (XmlNode childNode in roots[0].ChildNodes)
            {
                string fieldName = childNode.Name;

                // Root fields win: an element whose name matches a root property uid is never
                // offered to sub-objects or sub-tables.
                var map = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid == fieldName);
                if (map != null)
                {
                    this.SetPropertyValueOnObject(childNode.InnerText, defaultObject, map);
                    continue;
                }

                // An unmatched element is offered to every sub-object, so two sub-objects with the
                // same field uid both receive it. It is then also tried against each sub-object's
                // sub-tables and the root's sub-tables. Each sub-object must already exist on the
                // default object, because GetType is called on it.
                foreach (var objectMap in subObjectMaps)
                {
                    IB1Object objectToApplyDataTo = (IB1Object)objectMap.PropertyInfo.GetValue(defaultObject, null);

                    var subMap 
                        = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectToApplyDataTo.GetType())
                        .FirstOrDefault(x => x.PropertyIdentifier.Uid == fieldName);
                    if (subMap != null)
                    {
                        this.SetPropertyValueOnObject(childNode.InnerText, objectToApplyDataTo, subMap);
                    }

                    var subTablePropertyMap
                        = ObjectGeneratorHelper.GetB1PropertySubTableMap(objectToApplyDataTo.GetType());
                    this.ReadListObject(subTablePropertyMap, fieldName, objectToApplyDataTo, childNode);
                }
                this.ReadListObject(subTableMaps, fieldName, defaultObject, childNode);
            }

            return defaultObject;
        }

        /// <summary>
        /// Fills the sub-table whose uid without '@' equals fieldName. Every child of childNode,
        /// whatever its name, becomes a new line made with the line type's parameterless
        /// constructor and is appended through Add, after any lines the list already holds.
        /// </summary>
        private void ReadListObject<T>(List<ObjectGeneratorHelper.SubTablePropertyMap> subTableMaps, 
            string fieldName, T defaultObject, XmlNode childNode) where T : IB1Object
        {
            foreach (var subTableMap in subTableMaps)
            {
                if (subTableMap.Uid.Replace("@", "") != fieldName)
                {
                    continue;
                }

                // Creates every null sub-table list on the object, not only this one, so GetValue
                // below never returns null.
                this.InstantiateSubLinesProperties(defaultObject, subTableMaps);

                object lineObjects = subTableMap.PropertyInfo.GetValue(defaultObject, null);

                Type typeOfLineObject = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                List<ObjectGeneratorHelper.PropertyMap> propertyMap
                    = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeOfLineObject);
                List<ObjectGeneratorHelper.SubObjectMap> lineSubObjectMaps
                    = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeOfLineObject);

                foreach (XmlNode linesObject in childNode.ChildNodes)
                {
                    IB1Object lineObjectToPutValuesOn = (IB1Object)Activator.CreateInstance(typeOfLineObject);

                    foreach (XmlNode objectFieldEntries in linesObject.ChildNodes)
                    {
                        // Line fields are matched first; only names that no line field claims are
                        // tried against the line's sub-objects.
                        var map = propertyMap.FirstOrDefault(
                            x => x.PropertyIdentifier.Uid == objectFieldEntries.Name);
                        if (map != null)
                        {
                            this.SetPropertyValueOnObject(objectFieldEntries.InnerText,
                                lineObjectToPutValuesOn, map);
                            continue;
                        }

                        foreach (var objectMap in lineSubObjectMaps)
                        {
                            // Sub-object maps come from the declared property type because the
                            // sub-object instance may still be null here.
                            var subMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(
                                    objectMap.PropertyInfo.PropertyType, default(B1PropertyIdentifierType), false)
                                .FirstOrDefault(x => x.PropertyIdentifier.Uid == objectFieldEntries.Name);
                            if (subMap == null)
                            {
                                continue;
                            }

                            IB1Object subObject = (IB1Object)objectMap.PropertyInfo.GetValue(lineObjectToPutValuesOn, null);
                            // A line's sub-object is created on first use, so a line whose Entry
                            // names none of its fields keeps that property null.
                            if (subObject == null)
                            {
                                subObject = (IB1Object)Activator.CreateInstance(objectMap.PropertyInfo.PropertyType);
                                objectMap.PropertyInfo.SetValue(lineObjectToPutValuesOn, subObject, null);
                            }
                            this.SetPropertyValueOnObject(objectFieldEntries.InnerText, subObject, subMap);
                        }
                    }

                    // Add is looked up by name on the declared list type and called by reflection
                    // because the line type is only known at run time.
                    subTableMap.PropertyInfo.PropertyType.GetMethod("Add")
                        .Invoke(lineObjects, new[] {lineObjectToPutValuesOn});
                }
            }
        }

        /// <summary>
        /// Fills only properties that are null, so lists that already hold lines are kept; each new
        /// list comes from the property type's parameterless constructor.
        /// </summary>
        private void InstantiateSubLinesProperties(object objectToApplyDataTo, 
            ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
        {
            if (subTablePropertyMap.Count == 0)
            {
                return;
            }

            foreach (var item in subTablePropertyMap)
            {
                if (item.PropertyInfo.GetValue(objectToApplyDataTo, null) == null)
                {
                    item.PropertyInfo.SetValue(objectToApplyDataTo, 
                        Activator.CreateInstance(item.PropertyInfo.PropertyType), null);
                }
            }
        }

        /// <summary>
        /// Parses the text written by WriteSimpleValue back into the property. Blank or whitespace
        /// text gives zero, MinValue, a 0:00 time, or null for the nullable types. Non-blank text
        /// that does not parse throws from Convert or ParseExact.
        /// </summary>
        private void SetPropertyValueOnObject(string valueAsString, IB1Object @object, ObjectGeneratorHelper.PropertyMap map)
        {

            B1ValueType mapValueType = map.ValueType;
            switch (mapValueType)
            {
                case B1ValueType.String:
                    string toSave = valueAsString;

                    // An encrypted value is decrypted and stored directly and never passed to the
                    // extended store, which mirrors the write side.
                    if (map.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.Encrypted))
                    {
                        toSave = Encryption.Decrypt(toSave, _encrytionPassword);
                    }
                    else if (map.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.ExtendedStorage) 
                        && !string.IsNullOrEmpty(toSave))
                    {
                        // The file text is saved in the extended store under a fresh GUID and the
                        // property keeps only that key, so every read adds a new store entry, even
                        // for identical text.
                        ExtendedDataStore extendedDataStore = new ExtendedDataStore(_connectionContext);
                        string uid = Guid.NewGuid().ToString();
                        extendedDataStore.AddOrUpdateData(uid, toSave);
                        toSave = uid;
                    }

                    map.PropertyInfo.SetValue(@object, toSave, null);
                    break;
                case B1ValueType.Text:
                    map.PropertyInfo.SetValue(@object, valueAsString, null);
                    break;
                case B1ValueType.Int:
                // SByte is parsed to an int exactly like Int.
                case B1ValueType.SByte:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? 0
                            : Convert.ToInt32(valueAsString, CultureInfo.InvariantCulture), null);
                    break;
                case B1ValueType.Double:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? 0d
                            : Convert.ToDouble(valueAsString, CultureInfo.InvariantCulture), null);
                    break;
                case B1ValueType.Decimal:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? decimal.Zero
                            : Convert.ToDecimal(valueAsString, CultureInfo.InvariantCulture), null);
                    break;
                case B1ValueType.DateTime:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? DateTime.MinValue
                            : DateTime.ParseExact(valueAsString, "yyyyMMdd", CultureInfo.InvariantCulture), null);
                    break;
                case B1ValueType.Time:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                        ? new B1Time(0, 0)
                            : new B1Time(valueAsString), null);
                    break;
                case B1ValueType.Boolean:
                    // Only an exact "Y" gives true; "N", "y", blank or any other text gives false.
                    map.PropertyInfo.SetValue(@object, valueAsString == "Y", null);
                    break;
                case B1ValueType.NullableInt:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? (int?)null
                            : Convert.ToInt32(valueAsString, CultureInfo.InvariantCulture),
                        null);
                    break;
                case B1ValueType.NullableBoolean:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? (bool?)null
                            : valueAsString == "Y",
                        null);
                    break;
                case B1ValueType.NullableDateTime:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? (DateTime?)null
                            : DateTime.ParseExact(valueAsString, "yyyyMMdd", CultureInfo.InvariantCulture),
                        null);
                    break;
                case B1ValueType.NullableDecimal:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? (decimal?)null
                            : Convert.ToDecimal(valueAsString, CultureInfo.InvariantCulture),
                        null);
                    break;
                case B1ValueType.NullableDouble:
                    map.PropertyInfo.SetValue(@object,
                        string.IsNullOrWhiteSpace(valueAsString)
                            ? (double?)null
                            : Convert.ToDouble(valueAsString, CultureInfo.InvariantCulture), null);
                    break;
                default:
                    // An unknown value type throws, which stops the whole read.
                    throw new ArgumentOutOfRangeException("mapValueType");
            }
        }
    }
}
