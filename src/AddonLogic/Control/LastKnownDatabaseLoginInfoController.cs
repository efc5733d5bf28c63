/*
 * Stores and restores the login details last used for a server and database pair, in one Unicode
 * text file per pair in the add-on's user folder. SaveLastKnownDatabaseLoginInfo writes four lines
 * in a fixed order: username, encrypted password, data server type as an integer, then Y or N for
 * integrated security. GetLastKnownDatabaseLoginInfo reads the lines back by position, so the two
 * methods must change together. A missing, malformed or undecryptable file gives null rather than
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SAPbobsCOM;
using SBO.AddonLogic.Model;

namespace SBO.AddonLogic.Control
{
    class LastKnownDatabaseLoginInfoController
    {
        private const string LastKnownDatabaseLoginInfoFileName = "LastKnownDatabaseLoginInfo.txt";

        /// <summary>
        /// Returns null when the file is missing, has any line count other than four, or when
        /// decryption or the integer parse throws. The result keeps the encrypted password
        /// alongside the decrypted one.
        /// </summary>
        internal LastKnowDatabaseLoginInfo GetLastKnownDatabaseLoginInfo(string server, string database)
        {
            string path = GetPath(server, database);
            if (!File.Exists(path))
            {
                return null;
            }

            string[] userData = File.ReadAllLines(path, Encoding.Unicode);
            if (userData.Length != 4)
            {
                return null;
            }

            try
            {
                string username = userData[0];
                var encryptedPassword = userData[1];
                string password = DatabaseInformationController.DatabasePasswordDecrypt(encryptedPassword);
                var dataServerType = (BoDataServerTypes)Convert.ToInt32(userData[2]);
                // Any value other than exactly "Y" reads as false.
                var useIntegratedSecurity = userData[3] == "Y";

                var lastKnowDatabaseLoginInfo = new LastKnowDatabaseLoginInfo(server, database, username, password, encryptedPassword, useIntegratedSecurity, dataServerType);
                return lastKnowDatabaseLoginInfo;
            }
            catch
            {
                return null;
            }
        }

        private static string GetPath(string server, string database)
        {
            string fileName = GetFileName(server, database);
            return Addon.AddonData.GetUserFolder() + "\\" + fileName;
        }

        private static string GetFileName(string server, string database)
        {
            // Example: server "SRV\SQL" and database "DB1" give
            // "SRV_SQL_BOY_DB1_BOY_LastKnownDatabaseLoginInfo.txt", because the backslash is an
            // invalid file name character.
            return MakeNameFileSafe(server + "_BOY_" + database + "_BOY_" + LastKnownDatabaseLoginInfoFileName);
        }

        private static string MakeNameFileSafe(string filename)
        {
            // Each character that Path.GetInvalidFileNameChars reports is replaced by an
            // underscore, one character after another.
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        internal void SaveLastKnownDatabaseLoginInfo(DatabaseInformation databaseInformation)
        {
            string path = GetPath(databaseInformation.Server, databaseInformation.Database);
            var encryptedPassword = DatabaseInformationController.DatabasePasswordEncrypt(databaseInformation.DatabasePassword); 
            // WriteAllLines overwrites any existing file for the same server and database.
            File.WriteAllLines(path,
                               new List<string>
                                        {
                                            databaseInformation.DatabaseUsername,
                                            encryptedPassword,
                                            Convert.ToInt32(databaseInformation.DataServerType).ToString(),
                                            databaseInformation.UseIntegratedSecurity ? "Y" : "N"
                                        },
                               Encoding.Unicode);
        }

        public void DeleteLastKnowDatabaseInformation(string server, string database)
        {
            string path = GetPath(server, database);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
