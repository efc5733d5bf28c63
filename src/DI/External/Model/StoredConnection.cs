/*
 * Holds one set of login details, which XmlSerializer writes under a LoginSettings root with
 * element names such as DbName for Database. XmlSerializer needs the parameterless constructor to
 * read a file back, while the other constructor fills every field at once. The login control
 * stores Password as encrypted Base64 or as an empty string, and ToString returns Name for display
 * in its favorites list.
 */
using System.Xml.Serialization;

namespace SBO.DI.External.Model
{
    [XmlRoot("LoginSettings")]
    public class StoredConnection
    {
        public StoredConnection(string path, string name, string server, string serverType, string username, string password, string database, bool logonWithWindowsAccount)
        {
            Path = path;
            Name = name;
            Server = server;
            ServerType = serverType;
            Username = username;
            Password = password;
            Database = database;
            LogonWithWindowsAccount = logonWithWindowsAccount;
        }

        public StoredConnection()
        {
        }

        /// <summary>
        /// The file the record is saved to or was read from; the login control reuses it to
        /// overwrite a favorite and deletes it to remove one.
        /// </summary>
        public string Path { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Server")]
        public string Server { get; set; }

        [XmlElement("ServerType")]        
        public string ServerType { get; set; }

        [XmlElement("Username")]
        public string Username { get; set; }

        [XmlElement("Password")]
        public string Password { get; set; }

        [XmlElement("DbName")]
        public string Database { get; set; }

        [XmlElement("LogonWithWindowsAccount")]
        public bool LogonWithWindowsAccount { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
