/*
 * Wraps a ValidValues collection. Removal by value, description or index, series loading, the
 * indexers and enumeration go straight through to it. Add and each indexer wrap their result in a
 * new B1ValidValue. Add checks lengths before the inner call: a value over 30 characters is
 * refused, and a description over 100 characters is cut.
 */
using SAPbouiCOM;
using System;
using System.Collections;

namespace SBO.UI.FormItems
{
    public class B1ValidValues : IEnumerable
    {
        public B1ValidValues(ValidValues innerValidValues)
        {
            InnerValidValues = innerValidValues;
        }

        public ValidValues InnerValidValues { get; private set; }

        public void RemoveByValue(string value)
        {
            InnerValidValues.Remove(value, BoSearchKey.psk_ByValue);
        }

        public void RemoveByDescription(string description)
        {
            InnerValidValues.Remove(description, BoSearchKey.psk_ByDescription);
        }

        public void RemoveByIndex(int index)
        {
            InnerValidValues.Remove(index, BoSearchKey.psk_Index);
        }

        public void Remove(object index, BoSearchKey searchKey)
        {
            InnerValidValues.Remove(index, searchKey);
        }

        public void LoadSeries(string objectType, BoSeriesMode mode)
        {
            InnerValidValues.LoadSeries(objectType, mode);
        }

        public int Count
        {
            get { return InnerValidValues.Count; }
        }

        public B1ValidValue Add(string value, string description)
        {
            // 30 characters are allowed and 31 throw ArgumentException naming the value parameter;
            // a null value throws NullReferenceException here.
            if (value.Length > 30)
            {
                throw new ArgumentException("Value of a valid value can max be 30 chars", "value");
            }
            if (description.Length > 100)
            {
                // A 150-character description keeps only its first 100 characters.
                description = description.Substring(0, 100);
            }
            return new B1ValidValue(InnerValidValues.Add(value, description));
        }

        public B1ValidValue this[string value]
        {
            get
            {
                return new B1ValidValue(InnerValidValues.Item(value));
            }
        }

        public B1ValidValue this[int index]
        {
            get
            {
                return new B1ValidValue(InnerValidValues.Item(index));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator yields the inner collection's own items, not B1ValidValue
            // wrappers.
            return InnerValidValues.GetEnumerator();
        }

        public void Clear()
        {
            // Count is read once and index 0 is removed that many times; with 3 entries, index 0
            // is removed three times.
            for (int i = Count; i > 0; i--)
            {
                Remove(0, BoSearchKey.psk_Index);
            }
        }
    }
}
