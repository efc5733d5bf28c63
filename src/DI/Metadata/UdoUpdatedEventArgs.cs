/*
 * Event data for an updated user-defined object, carrying its identifier and description, which
 * only the constructor sets.
 */
using System;

namespace SBO.DI.Metadata
{
    class UdoUpdatedEventArgs : EventArgs
    {
        public string Udo { get; private set; }
        public string Description { get; private set; }

        public UdoUpdatedEventArgs(string udo, string description)
        {
            Udo = udo;
            Description = description;
        }
    }
}
