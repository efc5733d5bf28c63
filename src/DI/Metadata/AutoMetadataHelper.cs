/*
 * Scans the assembly that defines a given module for types that implement IB1Object and carry a
 * valid B1Table attribute, then registers a user table for each through UserDefinedTables.Add and
 * a user field for each suitable property through UserDefinedFields.Add. The scan result is cached
 * per assembly in a static dictionary, so SetupTables and SetupFields on any instance share one
 * reflection pass. Both methods take metadataChanges by reference so the callees can update the
 * caller's flag. Attribute values are turned into BoFieldTypes, BoFldSubTypes and BoUTBTableType
 * values by fixed switch mappings, and unmapped values throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SAPbobsCOM;
using SBO.AddonLogic;
// ReSharper disable LoopCanBePartlyConvertedToQuery

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Automatically adds tables, fields and user defined objects based on the types you have defined in your assembly
    /// NOTE: This functionality should only really be used in development as it does not remove attribute change, etc
    /// </summary>
    public class AutoMetadataHelper
    {
        /// <summary>
        /// Shared by all instances and keyed by assembly; once an assembly is stored, its list is
        /// reused for the life of the process.
        /// </summary>
        private static readonly Dictionary<Assembly, List<Type>> CachedMetadata = new Dictionary<Assembly, List<Type>>();

        private readonly Assembly _assembly;
        public AutoMetadataHelper(IModule assembly)
        {
            // Uses the runtime type of the module, so the scanned assembly is the one that defines
            // the concrete module class.
            _assembly = Assembly.GetAssembly(assembly.GetType());
        }

        public void SetupTables(ref bool metadataChanges)
        {
            // Each call reuses the cached list after the first scan.
            var b1ObjectsForMetadata = GetAllB1ObjectForMetadata(_assembly);
            foreach (Type b1Class in b1ObjectsForMetadata)
            {
                // First cannot fail here because GetAllB1ObjectForMetadata kept only types with at
                // least one B1Table attribute.
                var b1Attribute = (B1Table)b1Class.GetCustomAttributes(typeof(B1Table), true).First();

                UserDefinedTables.Add(
                    b1Attribute.Uid,
                    b1Attribute.Description,
                    this.GetTableType(b1Attribute.Type),
                    ref metadataChanges,
                    true,
                    b1Attribute.DisplayInMenu);
            }
        }

        public void SetupFields(ref bool metadataChanges)
        {
            var b1ObjectsForMetadata = GetAllB1ObjectForMetadata(_assembly);
            foreach (Type b1Class in b1ObjectsForMetadata)
            {
                var classAttribute = (B1Table)b1Class.GetCustomAttributes(typeof(B1Table), true).First();
                // Both public and non-public instance properties are scanned; static properties
                // are ignored.
                PropertyInfo[] properties = b1Class.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (PropertyInfo property in properties)
                {
                    var propertyAttribute = (B1Field)property.GetCustomAttributes(typeof(B1Field), true).FirstOrDefault();
                    // Properties without a B1Field attribute, or whose FieldType is None, are
                    // skipped, so None never reaches the switch below, where it would throw.
                    if (propertyAttribute != null && propertyAttribute.FieldType != B1FieldType.None)
                    {
                        //Type mappings (E.g. combobox, fx:) BoFieldTypes / BoFldSubTypes http://help.sap.com/saphelp_sbo90/helpdata/en/ed/d603b23b7f4b45bbb341971a5ba280/frameset.htm
                        BoFieldTypes fieldType;
                        BoFldSubTypes dataSubType;
                        // The attribute's size is passed on as is for every type except B1Integer,
                        // so other types keep a -1 unchanged.
                        int size = propertyAttribute.Size;
                        switch (propertyAttribute.FieldType)
                        {
                            // Several field kinds share one database type and differ only in sub
                            // type; for example, Alpha, Address, Phone and Bitmap are all
                            // db_Alpha, and Rate, Currency, Price, Qty, Percent and Measurement
                            // are all db_Float.
                            case B1FieldType.B1Alpha:
                                fieldType = BoFieldTypes.db_Alpha;
                                dataSubType = BoFldSubTypes.st_None;
                                break;
                            case B1FieldType.B1Address:
                                fieldType = BoFieldTypes.db_Alpha;
                                dataSubType = BoFldSubTypes.st_Address;
                                break;
                            case B1FieldType.B1Phone:
                                fieldType = BoFieldTypes.db_Alpha;
                                dataSubType = BoFldSubTypes.st_Phone;
                                break;
                            case B1FieldType.B1Memo:
                                fieldType = BoFieldTypes.db_Memo;
                                dataSubType = BoFldSubTypes.st_None;
                                break;
                            case B1FieldType.B1Integer:
                                fieldType = BoFieldTypes.db_Numeric;
                                dataSubType = BoFldSubTypes.st_None;
                                // A B1Integer declared with Size -1 is created with size 11, while
                                // one declared with Size 5 keeps 5.
                                if (size == -1)
                                {
                                    size = 11;
                                }
                                break;
                            case B1FieldType.B1Date:
                                fieldType = BoFieldTypes.db_Date;
                                dataSubType = BoFldSubTypes.st_None;
                                break;
                            case B1FieldType.B1Time:
                                fieldType = BoFieldTypes.db_Date;
                                dataSubType = BoFldSubTypes.st_Time;
                                break;
                            case B1FieldType.B1Rate:
                                fieldType = BoFieldTypes.db_Float;
                                dataSubType = BoFldSubTypes.st_Rate;
                                break;
                            case B1FieldType.B1Currency:
                                fieldType = BoFieldTypes.db_Float;
                                dataSubType = BoFldSubTypes.st_Sum;
                                break;
                            case B1FieldType.B1Price:
                                fieldType = BoFieldTypes.db_Float;
                                dataSubType = BoFldSubTypes.st_Price;
                                break;
                            case B1FieldType.B1Qty:
                                fieldType = BoFieldTypes.db_Float;
                                dataSubType = BoFldSubTypes.st_Quantity;
                                break;
                            case B1FieldType.B1Percent:
                                fieldType = BoFieldTypes.db_Float;
                                dataSubType = BoFldSubTypes.st_Percentage;
                                break;
                            case B1FieldType.B1Measurement:
                                fieldType = BoFieldTypes.db_Float;
                                dataSubType = BoFldSubTypes.st_Measurement;
                                break;
                            case B1FieldType.B1Link:
                                fieldType = BoFieldTypes.db_Memo;
                                dataSubType = BoFldSubTypes.st_Link;
                                break;
                            case B1FieldType.B1Bitmap:
                                fieldType = BoFieldTypes.db_Alpha;
                                dataSubType = BoFldSubTypes.st_Image;
                                break;
                            default:
                                // Any other FieldType throws, so the exception leaves SetupFields
                                // and the fields of all later properties and classes are not
                                // added.
                                throw new ArgumentOutOfRangeException("fieldType");
                        }

                        // Stays null when the field has no valid-values list; YesNo gets a freshly
                        // built collection each time.
                        UserDefinedFieldsValidValues validValuesCollection = null;
                        switch (propertyAttribute.ValidValues)
                        {
                            case B1FieldValidValues.None:
                                break;
                            case B1FieldValidValues.YesNo:
                                validValuesCollection = UserDefinedFieldsValidValues.Common.YesNo;
                                break;
                            default:
                                // Any ValidValues value other than None or YesNo throws, just as
                                // an unmapped FieldType does.
                                throw new ArgumentOutOfRangeException();
                        }

                        // The field is added under the table's Uid from the class attribute, so
                        // every property's field lands in the table declared on its class.
                        UserDefinedFields.Add(
                            classAttribute.Uid,
                            propertyAttribute.Uid,
                            propertyAttribute.Description,
                            size,
                            fieldType,
                            dataSubType,
                            propertyAttribute.DefaultValue,
                            propertyAttribute.Mandatory,
                            propertyAttribute.LinkedTable,
                            validValuesCollection,
                            ref metadataChanges,
                            true);
                    }
                }
            }
        }

        /// <summary>
        /// Maps each B1TableType to the BoUTBTableType of the same name and throws for anything
        /// else. B1TableType.None never arrives from SetupTables because the scan filter drops it.
        /// </summary>
        private BoUTBTableType GetTableType(B1TableType type)
        {
            switch (type)
            {
                case B1TableType.NoObject:
                    return BoUTBTableType.bott_NoObject;
                case B1TableType.MasterData:
                    return BoUTBTableType.bott_MasterData;
                case B1TableType.MasterDataLines:
                    return BoUTBTableType.bott_MasterDataLines;
                case B1TableType.Document:
                    return BoUTBTableType.bott_Document;
                case B1TableType.DocumentLines:
                    return BoUTBTableType.bott_DocumentLines;
                case B1TableType.NoObjectAutoIncrement:
                    return BoUTBTableType.bott_NoObjectAutoIncrement;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Returns the cached list when present; otherwise it scans, filters and caches, and a
        /// failed scan caches nothing, so the next call tries again.
        /// </summary>
        private static List<Type> GetAllB1ObjectForMetadata(Assembly assembly)
        {
            try
            {
                //Look in cache, else query assembly
                {
                    if (CachedMetadata.ContainsKey(assembly))
                        return CachedMetadata[assembly];
                    // The query is deferred and runs in the foreach below, where GetTypes can
                    // throw ReflectionTypeLoadException if some types cannot be loaded.
                    var type = (from t in assembly.GetTypes()
                        where typeof(IB1Object).IsAssignableFrom(t)
                        select t);
                    var s = new List<Type>();
                    foreach (Type tObject in type)
                    {
                        object[] b1ObjAttributes = tObject.GetCustomAttributes(typeof(B1Table), true);
                        if (b1ObjAttributes.Length == 0) continue;
                        // Only the first B1Table attribute is checked. It must have a Uid starting
                        // with "@", a non-blank Description and a Type other than None, so a Uid
                        // such as "MYTBL" is skipped without any error.
                        var b1ObjectClass = b1ObjAttributes[0] as B1Table;
                        // Check for valid table naming
                        if (b1ObjectClass?.Uid.StartsWith("@") == true && !string.IsNullOrWhiteSpace(b1ObjectClass.Description) && b1ObjectClass.Type != B1TableType.None)
                        {
                            s.Add(tObject);
                        }
                    }
                    // An assembly with no qualifying types caches an empty list, so later calls
                    // skip the scan entirely.
                    CachedMetadata.Add(assembly, s);
                    return s;
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Collects each loader exception's message, plus the FusionLog of any
                // FileNotFoundException that has one, separated by blank lines, and rethrows the
                // result with the original exception as the inner exception.
                var sb = new StringBuilder();
                foreach (Exception exSub in ex.LoaderExceptions)
                {
                    sb.AppendLine(exSub.Message);
                    var exFileNotFound = exSub as FileNotFoundException;
                    if (!string.IsNullOrEmpty(exFileNotFound?.FusionLog))
                    {
                        sb.AppendLine("Fusion Log:");
                        sb.AppendLine(exFileNotFound.FusionLog);
                    }
                    sb.AppendLine();
                }
                throw new Exception(sb.ToString(), ex);
            }
        }
    }
}
