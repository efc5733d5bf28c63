/*
 * Keeps feature flags in one FeatureFlags.txt file per folder, one flag per line as ID or
 * ID:value, with ids stored in upper case. Reads merge the files of every folder given, in order,
 * into one list, and lookups take the first match. Writes load one folder's file, change the list
 * and rewrite the whole file, either through the UAC file writer or with File.WriteAllText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace SBO.AddonLogic.Control
{
    public class FeatureFlagController
    {
        private readonly UserAccountControlFileController _userAccountControlFileController;

        public FeatureFlagController()
        {
            _userAccountControlFileController = new UserAccountControlFileController();
        }

        public void AddFeatureFlag(string id, string folderPath)
        {
            AddUpdateFeatureFlag(id, null, folderPath);
        }

        public void AddUpdateFeatureFlagWithoutUsingUacWriter(string id, string newValue, string folderPath)
        {
            AddUpdateFeatureFlag(id, newValue, folderPath, false);
        }

        public void AddUpdateFeatureFlag(string id, string newValue, string folderPath, bool useUacController = true)
        {            
            // The colon separates id from value in the file, so an id containing one could not be
            // read back.
            if (id.Contains(":"))
            {
                throw new Exception("The Id of a Feature Flag can't contain a ':' (colon)");
            }

            // Ids are compared upper-cased, so "beta" updates an existing BETA line.
            var idUpperInvariant = id.ToUpperInvariant();            
            var allFeatureFlags = GetAllFeatureFlags(folderPath);

            var featureFlagToUpdate = allFeatureFlags.FirstOrDefault(x => x.Id == idUpperInvariant);

            if (featureFlagToUpdate != null)
            {                
                // Only the first matching line changes; duplicates of the same id are written back
                // as they were.
                featureFlagToUpdate.Value = newValue;
            }
            else
            {                
                allFeatureFlags.Add(new FeatureFlag(idUpperInvariant, newValue));
            }
            
            var filePath = GetFeatureFlagPath(folderPath);
            var content = GenerateFeatureFlagContent(allFeatureFlags);
            if (useUacController)
            {
                _userAccountControlFileController.CreateFile(filePath, content);
            }
            else
            {
                File.WriteAllText(filePath, content);
            }
        }

        /// <summary>
        /// Writes the file directly with File.WriteAllText rather than through the UAC writer.
        /// </summary>
        public void RemoveFeatureFlagWithoutUsingUacWriter(string id, string folderPath, bool useUacController = true)
        {
            RemoveFeatureFlag(id, folderPath, false);
        }

        public void RemoveFeatureFlag(string id, string folderPath, bool useUacController = true)
        {
            var idUpperInvariant = id.ToUpperInvariant();            
            var allFeatureFlags = GetAllFeatureFlags(folderPath);

            var flagToRemove = allFeatureFlags.FirstOrDefault(x => x.Id == idUpperInvariant);
            if (flagToRemove != null)
            {
                // Removes only the first line with this id, so a duplicate keeps the flag present.
                // Nothing is written when no flag matches.
                allFeatureFlags.Remove(flagToRemove);

                var filePath = GetFeatureFlagPath(folderPath);
                var content = GenerateFeatureFlagContent(allFeatureFlags);
                if (useUacController)
                {
                    _userAccountControlFileController.CreateFile(filePath, content);
                }
                else
                {
                    File.WriteAllText(filePath, content);
                }
            }
        }

        private string GenerateFeatureFlagContent(List<FeatureFlag> allFeatureFlags)
        {
            var content = new StringBuilder();
            foreach (var flag in allFeatureFlags)
            {
                // A null or whitespace value writes a bare id, so setting a value to "" turns ID:x
                // into just ID when the file is saved.
                if (string.IsNullOrWhiteSpace(flag.Value))
                {
                    content.AppendLine(flag.Id);
                }
                else
                {
                    content.AppendLine(flag.Id + ":" + flag.Value);
                }
            }

            return content.ToString();
        }

        /// <summary>
        /// True when the file of any given folder lists the id, with or without a value.
        /// </summary>
        public bool IsFeatureFlagPresent(string id, params string[] folderPathsToLookForFeatureFlags)
        {                                    
            return GetFeatureFlag(id, folderPathsToLookForFeatureFlags) != null;
        }
        
        /// <summary>
        /// Folders whose file is missing are skipped, so no folders, or no files, give an empty
        /// list.
        /// </summary>
        private List<FeatureFlag> GetAllFeatureFlags(params string[] folderPathsToLookForFeatureFlags)
        {
            var featureFlags = new List<FeatureFlag>();
            
            foreach (var filePath in GetFeatureFlagsPaths(folderPathsToLookForFeatureFlags))
            {
                if (File.Exists(filePath))
                {
                    foreach (var line in File.ReadAllLines(filePath))
                    {
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            FeatureFlag flag;
                            if (line.Contains(":"))
                            {
                                // Split at the first colon only, so "ID:" gives an empty value and
                                // later colons stay in the value.
                                var parts = line.Split(new[] { ':' }, 2);
                                // Only the id is trimmed: "BETA: on" keeps the value " on" with
                                // its leading space.
                                flag = new FeatureFlag(parts[0].Trim().ToUpperInvariant(), parts[1]);
                            }
                            else
                            {
                                // A line without a colon is a flag with a null value.
                                flag = new FeatureFlag(line.Trim().ToUpperInvariant(), null);
                            }

                            featureFlags.Add(flag);    
                        }                        
                    }
                }
            }

            return featureFlags;
        }

        private List<string> GetFeatureFlagsPaths(params string[] folderPathsToLookForFeatureFlags)
        {
            return folderPathsToLookForFeatureFlags.Select(GetFeatureFlagPath).ToList();
        }

        /// <summary>
        /// The folder path is concatenated with the file name, not combined.
        /// </summary>
        private static string GetFeatureFlagPath(string folderPath)
        {
            return folderPath + @"\FeatureFlags.txt";
        }

        public FeatureFlag GetFeatureFlag(string id, params string[] folderPathsToLookForFeatureFlags)
        {            
            // The list follows the order of the folders given, so a flag in the first folder hides
            // the same id in later ones.
            return GetAllFeatureFlags(folderPathsToLookForFeatureFlags).FirstOrDefault(x => x.Id == id.ToUpperInvariant() || x.Id.StartsWith(id.ToUpperInvariant() + ":"));
        }
    }

    /// <summary>
    /// Value is null when the line had no colon, and empty for a line that ends in a colon.
    /// </summary>
    public class FeatureFlag
    {
        public string Id { get; set; }
        public string Value { get; set; }

        public FeatureFlag(string id, string value)
        {
            Id = id;
            Value = value;
        }
    }
}
