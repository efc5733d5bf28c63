using System;
using SBO.AddonLogic.Control;
using SBOLicense;

namespace SBO.AddonLogic
{
	// This has not move to the lib since it also need to load the License object associated with the currently running addon
	public static class FormTitleWithEnvironmentInformationGenerator
	{
		/// <summary>
		/// Any failure leaves the extra title text empty or partial, so building a title never
		/// throws.
		/// </summary>
		public static string GetEnvironmentInformation()
		{
			var retVal = string.Empty;

			try
			{
				var databaseType = Addon.IsHanaConnection ? "HANA" : "MSSQL";
				var currentSAPVersionAsHumanText = new SapVersionInformationFormatter().GetCurrentSapVersionInformationInHumanReadableLanguage();
				var addonVersion = UI.B1Form.GetAddOnVersion();

                // We use special characters to mark this part, so we can remove it from the title and not show it to the users via the UI automation functions
                retVal += " (v." + addonVersion + ") [" + currentSAPVersionAsHumanText + " " + databaseType + " | " + Addon.CurrentInstallationId + "]";

                try
                {
					// Only a valid licence whose maintenance has ended gets the warning prefix.
					if (Addon.License.Status == SboLicenseStatus.Valid 
					    && Addon.License.AdditionalData.MaintenanceTo < DateTime.Today)
					{
						retVal = "[Out of maintenance] " + retVal;
					}
                }
                catch
                {
                }
			}
			catch
			{
			}

			return retVal;
		}

	    public static string GetFormTitleWithEnvironmentInformation(string titlePrefix)
	    {
		    return titlePrefix + GetEnvironmentInformation();
		}
	}
}
