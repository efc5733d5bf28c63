/*
 * Gathers facts about the current user and workstation when constructed: user code, cockpit and
 * superuser flags from the database user, the highest installed .NET Framework version, OS
 * version, primary screen size and UI language. GetAsXElement writes them as a user element with
 * booleans as Y or N.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using SBO.AddonLogic;
using SBO.Enviroment;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    internal class UserController
    {
        #region Constants

        private const string UserRoot = "user";

        private const string UserCode = "userCode";
        private const string DotNetVersionNumber = "dotNetVersionNumber";
        private const string OsVersionNumber = "osVersionNumber";
        private const string CockPit = "cockPit";
        private const string Resolution = "resolution";
        private const string Language = "language";
        private const string SuperUser = "superUser";

        #endregion

        private readonly User _user;

        public UserController()
        {
            var dbUserInformation = UserInformation.CurrentUser;

            // collect .NET Versions
            var netFrameworkVersionString = "v0.0";

            // The default v0.0 stays when the lookup throws or returns null.
            try
            {
                var frameworkVersion = DotNetFrameworkVersion.GetHighestInstalledVersion();
                if (frameworkVersion != null)
                {
                    netFrameworkVersionString = frameworkVersion;
                }
            }
            catch
            {
            }

            // Only a UI connection provides a running language; otherwise Unknown is reported.
            var language = "Unknown";
            if (Addon.AddonData.ConnectedToUi)
            {
                language = Addon.CurrentRunningLanguage.ToString();
            }

            // Width and height of the primary monitor joined with x, e.g. 1920x1080.
            var resolution = SystemInformation.PrimaryMonitorSize.Width + "x" + SystemInformation.PrimaryMonitorSize.Height;

            // Argument order must match the User constructor; the OS version is the four-part
            // Version string of Environment.OSVersion.
            _user = new User(
                dbUserInformation.Username,
                netFrameworkVersionString,
                Environment.OSVersion.Version.ToString(), 
                dbUserInformation.HasCockpitEnabled, 
                resolution,
                language,
                dbUserInformation.IsSuperUser);
        }

        public XElement GetAsXElement()
        {
            var userRoot = new XElement(UserRoot);

            userRoot.Add(new XElement(UserCode, _user.UserCode));
            userRoot.Add(new XElement(DotNetVersionNumber, _user.DotNetVersionNumber));
            userRoot.Add(new XElement(OsVersionNumber, _user.OsVersionNumber));
            userRoot.Add(new XElement(CockPit, (_user.CockPit ? "Y" : "N")));
            userRoot.Add(new XElement(Resolution, _user.Resolution));
            userRoot.Add(new XElement(Language, _user.Language));
            userRoot.Add(new XElement(SuperUser, (_user.SuperUser ? "Y" : "N")));

            return userRoot;
        }
    }
}
