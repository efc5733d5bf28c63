/*
 * Declares how strictly add-on versions are compared and where windows open by default.
 */
using System.Security.Cryptography;

namespace SBO.AddonLogic.Model
{
    public enum AddonVersionCheckStrategyEnum
    {
        Default = 0,
        CheckMajorMinor = 1,
        CheckMajorMinorBuild = 2,
        CheckMajorMinorBuildRevision = 3
    }

    public enum DefaultWindowPosition
    {
        Normal = 0,
        Centered = 1
    }
}
