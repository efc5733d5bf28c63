namespace SBO.DI.Metadata
{
    using System.Collections.Generic;
    using System.Linq;

    internal static class MetaDataHelper
    {
        /// <summary>
        /// Remove U_ if present. We don't support editing of fields without U_ (ie adding U_ at a later time)
        /// </summary>
        /// <param name="fieldUid"></param>
        /// <returns></returns>
        internal static string RemoveFieldPrefix(string fieldUid)
        {
            // The match ignores case, so "u_Qty" becomes "Qty"; a name without the prefix is
            // returned unchanged.
            if (!string.IsNullOrWhiteSpace(fieldUid) && fieldUid.ToUpperInvariant().StartsWith("U_"))
                fieldUid = fieldUid.Substring(2); //Remove U_
            return fieldUid;
        }

        /// <summary>
        /// Remove @ or A@ for tables or A@AUTO to AUTO
        /// </summary>
        /// <param name="tableName">Strip the @ or A@ from the start of the metadata</param>
        /// <returns></returns>
        internal static string RemoveTablePrefix(string tableName)
        {
            if (!string.IsNullOrWhiteSpace(tableName))
            {
                // "@" is checked first; "@ABC" becomes "ABC".
                if (tableName.ToUpperInvariant().StartsWith("@"))
                {
                    tableName = tableName.Substring(1);
                }
                else if (tableName.ToUpperInvariant().StartsWith("A@"))
                {
                    // Removes only the "@" from position 1, so "A@AUTO" becomes "AAUTO", keeping
                    // the leading "A".
                    tableName = tableName.Remove(1, 1);
                }
            }
            return tableName;
        }
        
        /// <summary>
        /// Remove U_ if present. We don't support editing of fields without U_ (ie adding U_ at a later time)
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<string> RemoveFieldPrefix(List<string> fields)
        {
            // Null passes through as null, not as an empty list.
            if (fields == null) return null;
            return fields.ConvertAll(RemoveFieldPrefix);
        }

        /// <summary>
        /// Remove @ or A@ for tables or A@AUTO to AUTO
        /// </summary>
        /// <param name="udoLines">Array to modify</param>
        /// <returns></returns>
        internal static UserDefinedObjectsLines RemoveTablePrefix(UserDefinedObjectsLines udoLines)
        {
            // Null passes through as null; otherwise a new collection is returned and the input is
            // left untouched.
            if (udoLines == null) return null;

            var allLines = new UserDefinedObjectsLines();
            foreach (KeyValuePair<string, string> line in udoLines)
            {
                // Both the table name and its log table are stripped; two keys that end up the
                // same make Add throw.
                allLines.Add(RemoveTablePrefix(line.Key), RemoveTablePrefix(line.Value));
            }

            return allLines;
        }
    }
}
