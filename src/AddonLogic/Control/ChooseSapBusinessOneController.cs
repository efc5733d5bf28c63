/*
 * Persists the last choice made by a client process in a small text file in the temp folder, named
 * per product identifier, and reads it back; Reset deletes the file.
 */
using System;
using System.Globalization;
using System.IO;
using SBO.AddonLogic.Model;

namespace SBO.AddonLogic.Control
{
	internal static class ChooseSapBusinessOneController
	{
		private const string DateTimeFormat = "yyyyMMdd_HHmmss";

		public static ChooseSapBusinessOneModel GetLastChooseSapBusinessOneModel()
		{
		    try
		    {
		        var path = GetPath();
		        if (!File.Exists(path))
		        {
		            return null;
		        }

		        var data = File.ReadAllText(path);
		        // The file holds the process id, the valid-until time and the minutes, separated
		        // by |. A missing file, a short line, or a bad number or time all give null.
		        var splittedData = data.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
		        return new ChooseSapBusinessOneModel(Convert.ToInt32(splittedData[0]), DateTime.ParseExact(splittedData[1], DateTimeFormat, CultureInfo.InvariantCulture), Convert.ToInt32(splittedData[2]));
		    }
		    catch 
		    {
		        return null;
		    }
		}

		public static void SetLastSapBusinessOneModel(ChooseSapBusinessOneModel model)
		{
			// A null model throws here, unlike the reader, which swallows errors.
			File.WriteAllText(GetPath(), $"{model.ProcessId}|{model.ValidUntil.ToString(DateTimeFormat, CultureInfo.InvariantCulture)}|{model.LastSelectedNumberOfMinutes}");
		}

		private static string GetPath()
		{
			var folderName = Addon.AddonData.ProductIdentifier;
			return Path.GetTempPath() + "\\LastChooseSapBusinessOne_" + folderName;
		}

		public static void Reset()
		{
			File.Delete(GetPath());
		}
	}
}
