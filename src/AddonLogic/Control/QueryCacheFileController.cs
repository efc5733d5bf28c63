/*
 * Caches T-SQL to HANA translations in a QueryCache.xml file in the application's startup folder
 * instead of the database. GetHanaFromTsql turns line breaks into spaces and trims. On its first
 * call it removes entries older than the current cache version, then returns a cached translation
 * or converts and appends a new one. The nested SerializationController owns the in-memory list,
 * loads it lazily from the file, and rewrites the whole file after each change under a shared
 * lock.
 */
using Elderix.TSQLToHANA;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SBO.AddonLogic.Control
{
    static class QueryCacheFileController
    {
        /// <summary>
        /// Separate from the database cache's version. Entries with a lower Version are dropped on
        /// the first lookup and the file is rewritten.
        /// </summary>
        private const int QueryCacheVersion = 9;
        private static bool _didRemoveOldVersions;

        private static IEnumerable<FileQueryCacheHana> GetConfigurations()
        {
            return SerializationController.GetQueryCache();
        }

        internal static string GetHanaFromTsql(string tsql)
        {
            tsql = tsql
                .Replace("\r", " ")
                .Replace("\n", " ")
                .Trim();

            RemoveOldVersions();

            var fileQueryCache = GetConfigurations().FirstOrDefault(x => x.Tsql == tsql);
            // On a miss the translation is converted and saved at once; it is returned even if
            // writing the file fails.
            if (fileQueryCache == null)
            {
                var hana = Converter.ConvertToHANA(tsql);
                fileQueryCache = new FileQueryCacheHana(tsql, hana, QueryCacheVersion);
                SerializationController.AddToQueryCache(fileQueryCache);
            }
            return fileQueryCache.Hana;
        }

        /// <summary>
        /// The flag is set whether or not the file could be saved, so the cleanup runs once per
        /// process.
        /// </summary>
        private static void RemoveOldVersions()
        {
            if (!_didRemoveOldVersions)
            {
                SerializationController.ClearAllQueryCache(QueryCacheVersion);
            }
            _didRemoveOldVersions = true;
        }

        private static class SerializationController
        {
            /// <summary>
            /// Appended directly to Application.StartupPath, so the leading backslash supplies the
            /// separator.
            /// </summary>
            private const string QueryCacheXml = @"\QueryCache.xml";
            private static List<FileQueryCacheHana> _caches;
            private static readonly object _lockObject = new object();

            /// <summary>
            /// Loads the file once. An unreadable or invalid file is deleted and replaced by an
            /// empty list, and a missing file also gives an empty list.
            /// </summary>
            internal static List<FileQueryCacheHana> GetQueryCache()
            {
                if (_caches == null)
                {
                    lock (_lockObject)
                    {
                        string xmlPath = GetxmlPath();
                        if (File.Exists(xmlPath))
                        {
                            try
                            {
                                var serializer = new XmlSerializer(typeof(List<FileQueryCacheHana>));
                                using (TextReader streamReader = new StreamReader(xmlPath))
                                {
                                    _caches = (List<FileQueryCacheHana>)serializer.Deserialize(streamReader);
                                }
                            }
                            catch
                            {
                                File.Delete(xmlPath);
                                _caches = new List<FileQueryCacheHana>();
                            }
                        }
                        else
                        {
                            _caches = new List<FileQueryCacheHana>();
                        }
                    }
                }

                return _caches;
            }

            private static string GetxmlPath()
            {
                return Application.StartupPath + QueryCacheXml;
            }

            internal static void AddToQueryCache(FileQueryCacheHana query)
            {
                lock (_lockObject)
                {
                    // Replaces the list with a copy plus the new entry, so lists already returned
                    // by GetQueryCache do not change.
                    _caches = new List<FileQueryCacheHana>(_caches) { query };
                    SaveCaches();
                }
            }

            private static void SaveCaches()
            {
                try
                {
                    var xmlTextWriter = new XmlSerializer(typeof(List<FileQueryCacheHana>));
                    // StreamWriter overwrites the file, so after a successful save it holds the
                    // full current list.
                    using (TextWriter streamWriter = new StreamWriter(GetxmlPath()))
                    {
                        xmlTextWriter.Serialize(streamWriter, _caches);
                        streamWriter.Close();
                    }
                }
                catch
                {
                    //Eats exception som you wont get multiple instances working with the xml at the same time (shared data?)
                    return;
                }
            }

            /// <summary>
            /// Calls GetQueryCache while holding the lock; a C# lock is reentrant, so a first load
            /// here does not deadlock. Entries whose Version is at least currentVersion are kept.
            /// </summary>
            internal static void ClearAllQueryCache(int currentVersion)
            {
                lock (_lockObject)
                {
                    _caches = GetQueryCache().Where(x => x.Version >= currentVersion).ToList();
                    SaveCaches();
                }
            }
        }
    }

    /// <summary>
    /// One cached translation. XmlSerializer needs the public parameterless constructor and the
    /// public read-write properties.
    /// </summary>
    [System.Serializable]
    public class FileQueryCacheHana
    {
        public string Tsql { get; set; }
        public string Hana { get; set; }
        public int Version { get; set; }

        public FileQueryCacheHana()
        {
        }

        public FileQueryCacheHana(string tsql, string hana, int version)
        {
            Tsql = tsql;
            Hana = hana;
            Version = version;
        }
    }
}
