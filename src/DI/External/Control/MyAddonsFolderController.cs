/*
 * Builds paths under "My Add-ons" in the user's Personal folder, creating folders as needed.
 */
using System;
using System.IO;

namespace SBO.DI.External.Control
{
	internal static class MyAddonsFolderController
	{
		public static string GetFolderPath()
		{
			// Every caller goes through this method, so the base folder exists after any call.
			var folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Add-ons");

			if (!Directory.Exists(folderPath))
			{
				Directory.CreateDirectory(folderPath);
			}

			return folderPath;
		}

		public static string GetLastLoginFile()
		{
			// Only the folder is created here. The XML file itself may not exist yet.
			return Path.Combine(GetFolderPath(), "Shared Login Information.xml");
		}

		public static string GetStoredConnectionFolder()
		{
			var connectionFolderPath = Path.Combine(GetFolderPath(), "StoredConnections");

			if (!Directory.Exists(connectionFolderPath))
			{
				Directory.CreateDirectory(connectionFolderPath);
			}

			return connectionFolderPath;
		}
	}
}
