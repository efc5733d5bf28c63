/*
 * Holds one key-value entry whose Value is boxed as object and tagged with a ValueType member
 * chosen by whichever constructor overload the argument type selects, so the tag records what
 * Value holds. Only the int and double overloads accept an Operation, defaulting to Overwrite; the
 * string, bool and DateTime overloads always set Overwrite.
 */
using System;

namespace SBO.Feedback.Model
{
    public class ModuleEntry
    {
        public string Key { get; set; }

        public object Value { get; set; }

        public ValueType ValueType { get; set; }

        public Operation Operation { get; set; }

        public ModuleEntry(string key, string value)
        {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = ValueType.String;
        }

        /// <summary>
        /// Overload resolution picks by argument type: new ModuleEntry(OftenUsedKeys.Count, 3)
        /// lands here tagged Integer, while 3.0 goes to the double overload.
        /// </summary>
        public ModuleEntry(string key, int value, Operation operation = Operation.Overwrite)
        {
            Operation = operation;
            Key = key;
            Value = value;
            ValueType = ValueType.Integer;
        }

        public ModuleEntry(string key, double value, Operation operation = Operation.Overwrite)
        {
            Operation = operation;
            Key = key;
            Value = value;
            ValueType = ValueType.Double;
        }

        public ModuleEntry(string key, bool value)
        {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = ValueType.Boolean;
        }

        public ModuleEntry(string key, DateTime value)
        {
            Operation = Operation.Overwrite;
            Key = key;
            Value = value;
            ValueType = ValueType.DateTime;
        }

        /// <summary>
        /// Shared key texts; the strings themselves are the keys.
        /// </summary>
        public struct OftenUsedKeys
        {
            public const string NonSystemFormCount = "Number of configurations on add-on windows";
            public const string Count = "Number of configurations";
            public const string RightClicks = "RightClicks";
        }
    }
}
