/*
 * Names the operation a progress report concerns; NotSpecified is the default value 0.
 */
using System;

namespace SBO
{
    public enum ProgressEventArgsType
    {
        NotSpecified,
        Add,
        Update,
        Remove,
        Export,
        Import,
        Upload,
        Download,
        Cancel,
        Close,
        Reverse,
        Convert,
        Transfer,
    }
}
