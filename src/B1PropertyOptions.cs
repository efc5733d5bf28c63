/*
 * Combinable flags for a property's options; None is zero, the rest are distinct bits.
 */
using System;

namespace SBO
{
    [Flags]
    public enum B1PropertyOptions
    {
        None = 0,
        PrimaryKey = 1,
        Computed = 2,
        Encrypted = 4,
        ExtendedStorage = 8,
        ContentIsDataStore = 16
    }
}
