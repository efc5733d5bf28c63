/*
 * Declares enums shared by the add-on logic: settings that exist as files, file locations,
 * connection capability flags, UI class kinds, employee remote roles and license Status codes.
 */
using System;
using SBO.AddonLogic.Model;
using SBO.UI;

namespace SBO.AddonLogic.Control
{
    #region Documental classes

    #region FileTypeObject

    public enum FileType
    {
        UseAdoNet,
        OverrideProcessMonitor,
        DiApiConnectMethod,
        ExtendedLogStartup,
        ExtendedLogBusinessLogic,
        DisableFontScaling,
        DisableLazyDiApiConnection,
        PerformanceProfileOnStartup,
        UseLegacySapCockpit,
        LockDuringDashboardRefresh,
    }

    /// <summary>
    /// Starts at 1, so the default value 0 matches no action.
    /// </summary>
    internal enum UacFileWriterAction
    {
        CreateFile = 1,
        RemoveFile = 2,
    }

    #endregion

    #region B1Vitality

    [Flags]
    public enum DatabaseInformationCanConnectOptions
    {
        None = 0,
        CanDoSelectSelectInsertUpdateDelete = 1,
    }

    /// <summary>
    /// Matrix (0x1008) and Grid (0x1010) each contain the Container bit 0x1000, so (value &amp;
    /// Container) != 0 holds for both. Form, Column and Item are single low bits.
    /// </summary>
    [Flags]
    internal enum ClassType
    {
        Unknown = 0,
        Container = 0x1000,
        Form = 2,
        Column = 4,          // containers that can contain a column : grid or matrix
        Matrix = 0x1008,          // matrix and its component
        Grid = 0x1010,          // grid and its component
        Item = 32             // all items
    }

    public enum FileLocation
    {
        UserFolder,
        AddOnFolder,
        UserEventlogFolder,
        UserCachedDataFolder,
        AddonDocumentationFolder,
        AddonResourceFolder,

        ProgramDataFolder,
    }
    #endregion

    #endregion
}

namespace SBO.AddonLogic.Model
{
    #region EmployeeMasterData

    /// <summary>
    /// Administrator is 999 rather than 1, so a stored role must be compared by value, not by
    /// ordinal position.
    /// </summary>
    internal enum EmployeeRemoterAccessRole
    {
        Normal = 0,
        Administrator = 999,
    }
    #endregion
}

namespace SBO.AddonLogic
{
    #region Global Status Codes

    /// <summary>
    /// Members have no explicit numbers, so InvalidStructure is 0 and Valid is 7; inserting a
    /// member in the middle changes every later value.
    /// </summary>
    public enum Status
    {
        InvalidStructure,
        UserNotAssignedLicense,
        InvalidNumberOfAssignedUsers,
        InvalidProductId,
        InvalidCustomerIdentifier,
        LicenseExpired,
        NotValid,
        Valid,
        LicenseDoesNotExist,
        Timeout,
        InvalidData,
    }

    #endregion
}
