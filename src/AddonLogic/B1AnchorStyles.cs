using System;

namespace SBO.AddonLogic
{
    /// <summary>
    /// Values are single bits so anchors can be combined, for example Top | Left = 5.
    /// </summary>
    [Flags]
    public enum B1AnchorStyles
    {
        /// <summary>
        /// No bound
        /// </summary>
        None = 0,

        /// <summary>
        /// Top bound
        /// </summary>
		Top = 1 << 0,

        /// <summary>
        /// Bottom bound
        /// </summary>
		Bottom = 1 << 1,

        /// <summary>
        /// Left bound
        /// </summary>
		Left = 1 << 2,

        /// <summary>
        /// Right bound
        /// </summary>
		Right = 1 << 3
    }
}
