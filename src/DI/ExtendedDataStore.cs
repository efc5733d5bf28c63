/*
 * Stores arbitrary strings in a user table under a text key and spreads values too large for one
 * column across the ten part columns of a single row. Writes check the key and the size, look the
 * key up, and then either add a new row or overwrite the parts of the existing one. Reads join the
 * parts back. Each operation fetches the data layer from the connection context again instead of
 * holding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.DI
{
    public class ExtendedDataStore
    {
        public const int ExtendedDataStorageParts = 10;
        private const int Partsize = 256000;
        private const int KeyLength = 100;
        /// <summary>
        /// 10 × 256000 = 2,560,000 characters in total.
        /// </summary>
        private const int MaxLength = Partsize * ExtendedDataStorageParts;

        private readonly IConnectionContext _connectionContext;

        public ExtendedDataStore(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public void AddOrUpdateData(string key, string data)
        {
            // A null or empty key is rejected with ArgumentNullException in both cases.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Key not provided");
            }
            if (key.Length > KeyLength)
            {
                throw new ArgumentOutOfRangeException("key", @"Key too long (Max " + KeyLength + " chars) ");
            }

            CheckDataSize(data);

            // Finds the first row whose key column equals the key, and whether it exists decides
            // between adding and updating.
            var storage = ((SqlRepository<ExtendedDataStorage>)_connectionContext.GetDataLayerInstance().ObjectGenerator<ExtendedDataStorage>()).FirstOrDefault(x => x.Key == key);
            if (storage == null)
            {
                Add(key, data);
            }
            else
            {
                Update(data, storage);
            }
        }

        public void RemoveData(string key)
        {
            var storage = ((SqlRepository<ExtendedDataStorage>)_connectionContext.GetDataLayerInstance().ObjectGenerator<ExtendedDataStorage>()).FirstOrDefault(x => x.Key == key);
            // A key with no row is ignored.
            if (storage != null)
                _connectionContext.GetDataLayerInstance().UserTable.RemoveRecord(storage);
        }

        public string GetData(string key)
        {
            var storage = ((SqlRepository<ExtendedDataStorage>)_connectionContext.GetDataLayerInstance().ObjectGenerator<ExtendedDataStorage>()).FirstOrDefault(x => x.Key == key);
            // A missing key reads as an empty string, the same as a key stored with empty data.
            if (storage == null)
                return string.Empty;
            return storage.Value;
        }

        private void Update(string data, ExtendedDataStorage storage)
        {
            CheckDataSize(data);
            FillDataParts(data, storage);
            _connectionContext.GetDataLayerInstance().UserTable.UpdateRecord(storage);
        }

        private void Add(string key, string data)
        {
            CheckDataSize(data);
            var extendedDataStorage = new ExtendedDataStorage(key);
            FillDataParts(data, extendedDataStorage);
            _connectionContext.GetDataLayerInstance().UserTable.AddRecord(extendedDataStorage, UserTableAddOption.ThrowErrorIfCodeIsTaken);
        }

        private void CheckDataSize(string data)
        {
            if (data.Length > MaxLength)
            {
                // For example, 2,560,001 characters throw, and 2,560,000 fit exactly in ten full
                // parts.
                throw new Exception($"Data to big to be stored (Max: {MaxLength} - Was {data.Length})");
            }
        }

        /// <summary>
        /// Cuts data into chunks of 256000 characters. For 600000 characters the parts are 256000,
        /// 256000 and 88000, and parts 3 to 9 are set to empty so that a shorter update clears text
        /// left over from a longer earlier value. Exactly 256000 characters make one part, and
        /// empty data clears all ten.
        /// </summary>
        private void FillDataParts(string data, ExtendedDataStorage storage)
        {
            var parts = new List<string>();
            while (data.Length > Partsize)
            {
                var part = data.Substring(0, Partsize);

                parts.Add(part);
                data = data.Remove(0, Partsize);
            }
            if (data.Length > 0)
            {
                parts.Add(data);
            }
            // Limits the parts written to ten, the number of part columns. With the size check in
            // place, no more than ten parts can exist.
            for (int i = 0; i < parts.Count && i < ExtendedDataStorageParts; i++)
            {
                var part = parts[i];
                SetPartData(storage, i, part);
            }
            for (int i = parts.Count; i < ExtendedDataStorageParts; i++)
            {
                SetPartData(storage, i, string.Empty);
            }
        }

        /// <summary>
        /// Maps a part index to its property, and indexes outside 0 to 9 are ignored.
        /// </summary>
        private static void SetPartData(ExtendedDataStorage storage, int i, string part)
        {
            switch (i)
            {
                case 0:
                    storage.Part0 = part;

                    break;
                case 1:
                    storage.Part1 = part;
                    break;

                case 2:
                    storage.Part2 = part;
                    break;

                case 3:
                    storage.Part3 = part;
                    break;

                case 4:
                    storage.Part4 = part;
                    break;

                case 5:
                    storage.Part5 = part;
                    break;

                case 6:
                    storage.Part6 = part;
                    break;

                case 7:
                    storage.Part7 = part;
                    break;

                case 8:
                    storage.Part8 = part;
                    break;

                case 9:
                    storage.Part9 = part;
                    break;

                default:
                    break;
            }
        }
    }
}
