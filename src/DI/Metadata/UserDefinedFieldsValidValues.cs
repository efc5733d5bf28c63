/*
 * A dictionary from each allowed value of a user field to its description. Add, Remove and the
 * indexer go straight to the base Dictionary, so Add throws on a duplicate value while the indexer
 * setter overwrites it. CreateValidValuesCollection copies any string dictionary into this type.
 * Common.YesNo builds a new collection from ValidValuesHelper.Common.YesNo on every get, so a
 * caller can change its copy without affecting others.
 */
using System.Collections.Generic;

namespace SBO.DI.Metadata
{
    public class UserDefinedFieldsValidValues : Dictionary<string, string>
    {
        public new string this[string val]
        {
            get { return base[val]; }
            set { base[val] = value; }
        }

        public void Add(string value, string description)
        {
            base.Add(value, description);
        }

        public void Remove(string value)
        {
            base.Remove(value);
        }

        public static UserDefinedFieldsValidValues CreateValidValuesCollection(Dictionary<string, string> validValues)
        {
            var udfsValidValues = new UserDefinedFieldsValidValues();
            foreach (var item in validValues)
            {
                udfsValidValues.Add(item.Key, item.Value);
            }
            return udfsValidValues;
        }

        public struct Common
        {
            public static UserDefinedFieldsValidValues YesNo
            {
                get
                {
                    var yesNoValues = SBO.Businesslogic.ValidValuesHelper.Common.YesNo;
                    UserDefinedFieldsValidValues vv = new UserDefinedFieldsValidValues();
                    foreach (var item in yesNoValues)
                    {
                        vv.Add(item.Key, item.Value);
                    }
                    return vv;
                }
            }
        }
    }
}
