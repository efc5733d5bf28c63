/*
 * Collects FeedbackModule instances and renders them as a modules element in which each module
 * lists its identifier, name and entries. Each entry value is turned into text according to its
 * value type, and identifiers, names and keys pass through an entity replacement first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using SBO.Feedback.Model;
using ValueType = SBO.Feedback.Model.ValueType;

namespace SBO.Feedback.Control
{
    class ModuleController
    {
        private const string ModulesRoot = "modules";
        private const string EntriesRoot = "entries";
        private const string SingleEntry = "entry";
        private const string SingleModule = "module";

        private const string ModuleIdentifier = "moduleIdentifier";
        private const string ModuleName = "moduleName";
        private const string EntryKey = "key";
        private const string Operation = "operation";
        private const string EntryValueType = "valueType";

        /// <summary>
        /// Order of addition is the order of module elements in the output; duplicates are not
        /// filtered.
        /// </summary>
        private readonly List<FeedbackModule> _moduleData;
        public ModuleController()
        {
            _moduleData = new List<FeedbackModule>();
        }

        public void AddModule(FeedbackModule moduleData)
        {
            _moduleData.Add(moduleData);
        }

        internal XElement GetAsXElement()
        {
            var moduleRootElement = new XElement(ModulesRoot);
            foreach (FeedbackModule module in _moduleData)
            {
                // Null modules are skipped rather than written as empty elements.
                if (module != null)
                {
                    var entryRootElement = new XElement(EntriesRoot);

                    foreach (var item in module.EntryCollection)
                    {
                       
                        // Operation and value type are written as their integer values in
                        // attributes, the converted value as element text.
                        entryRootElement.Add(new XElement(SingleEntry, TransformValue(item.Value.Value, item.Value.ValueType),
                            new XAttribute(EntryKey, TransformIligalData(item.Key)),
                            new XAttribute(Operation,Convert.ToInt32(item.Value.Operation)),
                            new XAttribute(EntryValueType,Convert.ToInt32(item.Value.ValueType))));
                    }

                    moduleRootElement.Add(
                        new XElement(SingleModule,
                            new XElement(ModuleIdentifier, TransformIligalData(module.ModuleIdentifier)),
                            new XElement(ModuleName, TransformIligalData(module.ModuleName)),
                            entryRootElement));

                }
            }

            return moduleRootElement;
        }

        /// <summary>
        /// Replaces markup characters with entity text; the ampersand goes through the $AND$
        /// placeholder so entities made by earlier steps are not escaped again: a&lt;b&amp;c
        /// becomes a$AND$lt;b&amp;c, then a$AND$lt;b$AND$amp;c, then a&amp;lt;b&amp;amp;c. XElement
        /// escapes again on serialization, so a parser of the sent XML reads the text &amp;lt;
        /// rather than &lt;. A null argument throws, which SendData catches.
        /// </summary>
        private static string TransformIligalData(string checkString)
        {
            return
                checkString.Replace("<", "$AND$lt;")
                    .Replace(">", "$AND$gt;")
                    .Replace("\'", "$AND$apos;")
                    .Replace("\"", "$AND$quot;")
                    .Replace("&", "$AND$amp;")                
                    .Replace("$AND$", "&");
        }

        /// <summary>
        /// Casts the boxed value to the type its ValueType declares; a mismatch such as a long
        /// under Integer throws InvalidCastException, and a null value throws for every listed
        /// type. Unlisted value types give an empty string.
        /// </summary>
        private static string TransformValue(object value, ValueType valueType)
        {
            switch (valueType)
            {
                case ValueType.String:
                    return value.ToString();
                case ValueType.Integer:
                    return ((int)value).ToString(CultureInfo.InvariantCulture);
                case ValueType.Boolean:
                    return ((bool)value ? "Y" : "N");
                case ValueType.Double:
                    return ((double)value).ToString(CultureInfo.InvariantCulture);
                case ValueType.DateTime:
                    // Fixed 24-hour format with the invariant culture, independent of the user's
                    // regional settings.
                    return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                default:
                    return string.Empty;
            }
        }
    }
}
