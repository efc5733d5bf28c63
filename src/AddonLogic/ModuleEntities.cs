/*
 * Declares (sender, args) delegates for debug events: one public for add-on debug events and four
 * internal ones for menu, item, dynamic syntax and data events. It also defines internal enums for
 * user control placement and shutdown kind.
 */
using SBO.Feedback.Control;
using SBO.UI.Events;
using SBO.UI.XmlMenu;

namespace SBO.AddonLogic
{
    #region Framework-Delegates

    public delegate void AddOnDebugDelegate(object sender, AddOnDebugEventArgs args);
    internal delegate void MenuEventDelegate(object sender, MenuDebugEventArgs args);
    internal delegate void ItemEventDelegate(object sender, ItemDebugEventArgs args);
    internal delegate void DynamicSyntaxReplaceEventDelegate(object sender, DynamicSyntaxReplaceEventArgs args);
    internal delegate void DataEventDelegate(object sender, DataDebugEventArgs args);
    /// <summary>
    /// Values start at 1, so default 0 is neither placement.
    /// </summary>
    internal enum DotNetUserControlPlacementType
    {
        Docked = 1,
        FreePlacement = 2
    }

    #endregion

    #region Global

    /// <summary>
    /// !!Not implemented fully in 8.8x
    /// </summary>
    internal enum ShutdownType
    {
        ShutdownClient = 0,
        StopInAddonManger = 1,
        ChangeInCompany = 2,
    }

    #endregion
}
