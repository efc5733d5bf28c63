/*
 * Stores database connection settings as XML files and reads them back. Every .xml file in the
 * StoredConnections folder is one StoredConnection. Connect finds a stored connection by name,
 * converts its server code, decrypts its password and opens a session in English. The last-login
 * file uses the same format, and when it is missing a default entry is built instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SBO.DI.External.Model;

namespace SBO.DI.External.Control
{
	public static class StoredConnectionController
	{
		public static void Connect(string connectionName)
		{
			if (String.IsNullOrWhiteSpace(connectionName)) throw new ArgumentException("Argument is null or whitespace", "connectionName");

			// SingleOrDefault throws if two stored files share the same Name. Names match
			// case-sensitively.
			var storedConnection = GetStoredConnections().SingleOrDefault(x => x.Name == connectionName);

			if (storedConnection == null)
			{
				throw new InvalidOperationException(String.Format("Stored connection '{0}' was not found", connectionName));
			}

			// Throws for a server code that ServerTypeController does not list, so the connection
			// is never attempted.
			var serverType = ServerTypeController.GetSapValueFromCode(storedConnection.ServerType);
			var password = EncryptionController.Decrypt(storedConnection.Password, EncryptionController.EncryptPassword);

			Connection.Connect(storedConnection.Server, storedConnection.Username, password, storedConnection.Database, null, SAPbobsCOM.BoSuppLangs.ln_English, serverType);
		}

		public static List<StoredConnection> GetStoredConnections()
		{
			var connectionFolder = MyAddonsFolderController.GetStoredConnectionFolder();
			var storedConnections = new List<StoredConnection>();
			if (!Directory.Exists(connectionFolder))
			{
				return storedConnections;
			}

			// Deserializes each file in turn. One unreadable file throws and no list is returned.
			storedConnections.AddRange(Directory.GetFiles(connectionFolder, "*.xml")
				.Select(GetStoredConnection));

			return storedConnections;
		}

		private static StoredConnection GetStoredConnection(string path)
		{
			// Returns null for a missing file. GetLastLoginConnection relies on this check having
			// been made first.
			if (!File.Exists(path))
			{
				return null;
			}

			var serializer = new XmlSerializer(typeof(StoredConnection));
			using (TextReader reader = new StreamReader(path))
			{
				return (StoredConnection)serializer.Deserialize(reader);
			}
		}

		public static void SaveStoredConnection(StoredConnection storedConnection)
		{
			// The object carries its own target path, and only the object is written into the
			// file.
			if (string.IsNullOrEmpty(storedConnection.Path))
			{
				throw new ApplicationException("Path not defined");
			}

			var serializer = new XmlSerializer(typeof(StoredConnection));
			using (TextWriter writer = new StreamWriter(storedConnection.Path))
			{
				serializer.Serialize(writer, storedConnection);
			}
		}

		private static StoredConnection GetEmptyStoredConnection()
		{
			var database = string.Empty;

			var server = Environment.MachineName;
			var serverType = ServerTypeController.GetCodeFromSapValue(SAPbobsCOM.BoDataServerTypes.dst_MSSQL2012);
			var username = "manager";
			var password = string.Empty;

			var language = string.Empty;

			// Defaults are this machine as server, the code "2012", the user "manager" and empty
			// database, password and language. The first argument is the last-login file path.
			return new StoredConnection(MyAddonsFolderController.GetLastLoginFile(), database, server, serverType, username, password, language, false);
		}

		public static StoredConnection GetLastLoginConnection()
		{
			var filePath = MyAddonsFolderController.GetLastLoginFile();

			// When the file is missing, defaults are built instead, so this never returns null for
			// that case.
			return File.Exists(filePath) == false
					   ? GetEmptyStoredConnection()
					   : GetStoredConnection(filePath);
		}
	}
}
