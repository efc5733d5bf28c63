/*
 * Event data holding a user-defined object identifier and its description, both set once by the
 * constructor.
 */
using System;

namespace SBO.DI.Metadata
{
    class UdoAddedEventArgs : EventArgs
    {
        public string Udo { get; private set; }
        public string Description { get; private set; }

        public UdoAddedEventArgs(string udo, string description)
        {
            Udo = udo;
            Description = description;
        }
    }
}
