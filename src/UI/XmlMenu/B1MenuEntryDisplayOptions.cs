/*
 * Bit flags that can be combined, for example Desktop | BrowserAccess gives 6; Default is bit 1,
 * not zero.
 */
using System;

namespace SBO.UI.XmlMenu
{
    [Flags]
    public enum B1MenuEntryDisplayOptions
    {
        Default = 0x00000001,
        Desktop = 0x00000002,
        BrowserAccess = 0x00000004
    }
}
